/*
 * Serializable description of one platform: its ID, its category ID and the Unity runtime
 * platforms it covers, read through getters only. Category resolves the category ID against the
 * shared settings on every access instead of storing a reference.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Bratavo.Solvebex.Definitto
{
    /// <summary>
    /// A platform.
    /// </summary>
    [Serializable]
    public sealed class Platform
    {
		[SerializeField]
		private string _Title;
		[SerializeField]
		private PlatformId _Id;
		[SerializeField]
		private PlatformCategoryId _CategoryId;
		[SerializeField]
		[Tooltip("The Unity class is: 'RuntimePlatform'")]
		private RuntimePlatform[] _RuntimePlatforms;

		/// <summary>
		/// Platform ID.
		/// </summary>
		public PlatformId Id
		{
			get { return _Id; }
		}

		/// <summary>
		/// Category ID.
		/// </summary>
		public PlatformCategoryId CategoryId
		{
			get { return _CategoryId; }
		}

		/// <summary>
		/// The category.
		/// </summary>
		public PlatformCategory Category
		{
			get
			{
				// The first access loads the settings asset from Resources, so this getter can
				// trigger that load.
				var settings = DefinittoSettings.Instance;
				if (!settings)
				{
					Logger.Error("System settings are not available. The installation may be corrupted. " +
					             "Try reloading Unity and reinstall Definitto if the issue persists.");
					return null;
				}
				
				// Returns null for None or for an ID with no matching category.
				return settings[_CategoryId];
			}
		}

		/// <summary>
		/// Runtime platforms.
		/// </summary>
		public IEnumerable<RuntimePlatform> RuntimePlatforms
		{
			get { return _RuntimePlatforms; }
		}
    }
}
