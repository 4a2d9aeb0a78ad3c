using System;
using UnityEngine;

namespace Bratavo.Solvebex.Definitto
{
    /// <summary>
    /// A single build type, for example "desktop" or "android".
    /// </summary>
    /// <sa><see cref="BuildCategory"/></sa>
    [Serializable]
    public sealed class BuildType
    {
        [SerializeField]
        private string _Title;

        [SerializeField]
        private BuildCategoryId _CategoryId;

        [SerializeField]
        private BuildTypeId _Id;

        /// <summary>
        /// Gets the build category identifier.
        /// </summary>
        public BuildCategoryId CategoryId { get { return _CategoryId; } }

        /// <summary>
        /// Gets the build category.
        /// </summary>
        public BuildCategory Category
        {
            get
            {
                // Zero and negative identifiers never name a category, so they are rejected before
                // the settings lookup.
                if (_CategoryId <= 0)
                {
                    Logger.Error("Invalid category identifier: {0}", _CategoryId);
                    return null;
                }

                // Both failure paths log and return null, so callers must handle a null category.
                var settings = DefinittoSettings.Instance;
                if (!settings)
                {
                    Logger.Error("System settings are not available.");
                    return null;
                }

                // The category is looked up by identifier each time, not stored, so renaming it in
                // the settings is seen at once.
                return settings[_CategoryId];
            }
        }

        /// <summary>
        /// Gets the build type identifier.
        /// </summary>
        public BuildTypeId Id { get { return _Id; } }
    }
}
