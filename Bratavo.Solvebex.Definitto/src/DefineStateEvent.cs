using System;
using UnityEngine.Events;

namespace Bratavo.Solvebex.Definitto
{
    /// <summary>
    /// Unity event for events sending a define, a build type and a platform.
    /// </summary>
    [Serializable]
    public sealed class DefineStateEvent : UnityEvent<Define,BuildTypeId,PlatformId>
    {
		// Empty
    }
}
