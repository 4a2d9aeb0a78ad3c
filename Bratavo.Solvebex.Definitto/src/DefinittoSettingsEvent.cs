using System;
using UnityEngine.Events;

namespace Bratavo.Solvebex.Definitto
{
    /// <summary>
    /// Unity event for events sending an instance of
    /// <see cref="DefinittoSettings"/>.
    /// </summary>
    [Serializable]
    public sealed class DefinittoSettingsEvent : UnityEvent<DefinittoSettings>
    {
		// Empty
    }
}
