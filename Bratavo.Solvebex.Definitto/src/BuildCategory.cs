using System;
using UnityEngine;

namespace Bratavo.Solvebex.Definitto
{
    /// <summary>
    /// A group of build types, for example grouping mobile device build types into a single group.
    /// </summary>
    /// <sa><see cref="BuildType"/></sa>
    [Serializable]
    public sealed class BuildCategory
    {
        #region Serialized

        /// <summary>
        /// Serialized so the title survives editor reloads; the identifier below is what other code
        /// matches on, not this title.
        /// </summary>
        [SerializeField]
        private string _Title;

        [SerializeField]
        private BuildCategoryId _Id;

        /// <summary>
        /// Gets the build category identifier.
        /// </summary>
        public BuildCategoryId Id { get { return _Id; } }

        #endregion
    }
}
