using System;
using UnityEngine.Events;

namespace Bratavo.Solvebex.Definitto
{
    /// <summary>
    /// Unity event for events sending a defines instance.
    /// </summary>
    [Serializable]
    public sealed class DefinesEvent : UnityEvent<Defines>
    {
		// Empty
    }
}
