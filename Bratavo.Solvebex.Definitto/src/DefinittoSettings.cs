using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Bratavo.Solvebex.Definitto
{
    /// <summary>
    /// Definitto project settings. There should be exactly 1 instance
    /// in a project.
    /// </summary>
    public sealed class DefinittoSettings : ScriptableObject
    {
		/// <summary>
		/// Asset filename.
		/// </summary>
		public const string Filename = "Settings.asset";

		/// <summary>
		/// Asset path in a project, without the file extension.
		/// </summary>
		public const string ResourcePath = "Definitto/Settings";

		[SerializeField]
		private BuildCategory[] _BuildCategories;
		[SerializeField]
		private BuildType[] _BuildTypes;
		[SerializeField]
		private PlatformCategory[] _PlatformCategories;
		[SerializeField]
		private Platform[] _Platforms;
		[SerializeField]
		private Defines _BuiltInDefines;

		/// <summary>
		/// This field is not serialized, so it starts false on every load and only OnEnable sets
		/// it.
		/// </summary>
		private bool _IsFullyLoaded;

		/// <summary>
		/// Event raised when a new or an existing instance has loaded.
		/// </summary>
		public static DefinittoSettingsEvent InstanceLoaded = new DefinittoSettingsEvent();

		/// <summary>
		/// Event raised when an existing instance is going to be unloaded.
		/// </summary>
		public static DefinittoSettingsEvent InstanceUnloading = new DefinittoSettingsEvent();

		[NonSerialized]
		private static DefinittoSettings _Instance = null;

		/// <summary>
		/// List of build categories.
		/// </summary>
		public IEnumerable<BuildCategory> BuildCategories
		{
			// This never returns null, so callers can enumerate it without a check.
			get { return (_BuildCategories == null) ? Enumerable.Empty<BuildCategory>() : _BuildCategories; }
		}

		/// <summary>
		/// List of build types.
		/// </summary>
		public IEnumerable<BuildType> BuildTypes
		{
			get { return (_BuildTypes == null) ? Enumerable.Empty<BuildType>() : _BuildTypes; }
		}

		/// <summary>
		/// List of platform categories.
		/// </summary>
		public IEnumerable<PlatformCategory> PlatformCategories
		{
			get { return (_PlatformCategories == null) ? Enumerable.Empty<PlatformCategory>() : _PlatformCategories; }
		}

		/// <summary>
		/// List of platforms.
		/// </summary>
		public IEnumerable<Platform> Platforms
		{
			get { return (_Platforms == null) ? Enumerable.Empty<Platform>() : _Platforms; }
		}

		/// <summary>
		/// List of build type Ids.
		/// </summary>
		public IEnumerable<BuildTypeId> BuildTypesIds
		{
			get { return BuildTypes.Select(b => b.Id); }
		}

		/// <summary>
		/// List of platform Ids.
		/// </summary>
		public IEnumerable<PlatformId> PlatformIds
		{
			get { return Platforms.Select(p => p.Id); }
		}

		/// <summary>
		/// Built-in defines.
		/// </summary>
		public Defines BuiltInDefines
		{
			get { return _BuiltInDefines; }
		}

		/// <summary>
		/// Determines whether this instance has fully loaded. It means that it
		/// was loaded and its <see cref="OnEnable"/> was called.
		/// </summary>
		public bool IsFullyLoaded
		{
			get { return _IsFullyLoaded; }
		}

		/// <summary>
		/// Should be used instead of a <c>null</c> comparison.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance exists and has loaded.
		/// </returns>
		public static bool HasInstance
		{
			// Unity's bool conversion is false for a destroyed object as well as for null, and an
			// instance whose OnEnable has not finished also counts as absent.
			get { return _Instance && _Instance._IsFullyLoaded; }
		}

		/// <summary>
		/// The active instance of <see cref="DefinittoSettings"/> that Definitto
		/// is built upon. You can set it to <c>null</c> to drop it, so the next
		/// access loads it again out of the 'Settings.asset'.
		/// </summary>
		public static DefinittoSettings Instance
		{
			get
			{
				// This uses Unity's overloaded equality, so a destroyed asset also counts as
				// missing and gets loaded again.
				if (_Instance == null)
				{
					// Load from Resources. If the settings asset exists, Unity calls its OnEnable.
					_Instance = Resources.Load<DefinittoSettings>(ResourcePath);
					
					// Still not loaded?
					if (_Instance == null)
					{
						Logger.Error("Failed to load the settings. The installation may be corrupted. " +
						             "Try reloading Unity and reinstall Definitto if the issue persists.");
					}
					else if (_Instance._IsFullyLoaded)
					{
						// Resources.Load runs OnEnable before _Instance is assigned, so OnEnable
						// cannot raise InstanceLoaded for the first load; the getter raises it
						// here instead, only when OnEnable has already finished.
						InstanceLoaded.Invoke(_Instance);
					}

					return _Instance;
				}
				
				// Already the current one
				return _Instance;
			}
			set
			{
				// Makes sense?
				if (_Instance == value)
					return;
				
				// Can be used only to drop the instance!
				if (value != null)
				{
					// Only null is accepted, and any other value leaves the current instance
					// unchanged.
					Logger.Error("The setter can only be used to drop the instance.");
					return;
				}
				
				if (_Instance != null)
				{
					// Handlers run while _Instance still refers to the old object. Clearing
					// afterwards means the next get loads the asset again.
					InstanceUnloading.Invoke(_Instance);
					_Instance = null;
				}
			}
		}

		/// <summary>
		/// Unity internal method, called each time the settings are loaded.
		/// </summary>
		private void OnEnable()
		{
			// Used to warn developer about multiple settings in a project
			if (_Instance != null && _Instance != this)
			{
				// A second asset returns early and stays not fully loaded. The first asset remains
				// the active instance.
				Logger.Error(this,
					"Multiple settings detected. Please, delete one of the following " +
					"in your project assets: '{0}', '{1}'.", _Instance.name, name);
				return;
			}
			
			// Initialized
			_IsFullyLoaded = true;
			
			// Raise the event only when this is already the active instance
			if (_Instance == this)
			{
				InstanceLoaded.Invoke(this);
			}
		}

		/// <summary>
		/// Event called each time instance is disposed (e.g. new scene loaded).
		/// </summary>
		private void OnDisable()
		{
			// Reset right now
			if (_Instance == this)
			{
				// The event fires before the field is cleared, so handlers still see this object
				// as Instance.
				InstanceUnloading.Invoke(this);
				_Instance = null;
			}

			// This is reset for non-active instances too, so a later OnEnable is needed before
			// HasInstance can be true again.
			_IsFullyLoaded = false;
		}

		/// <summary>
		/// The build category indexed by its ID.
		/// </summary>
		/// <param name="id">A build category ID to look for.</param>
		/// <returns>A build category or <c>null</c> if no such found.</returns>
		public BuildCategory this[BuildCategoryId id]
		{
			get
			{
				// None is probably a dummy and can't be found specifically
				if (id == BuildCategoryId.None)
					return null;
				
				if (_BuildCategories == null || _BuildCategories.Length == 0)
					return null;
				
				// Array.Find returns the first match, so with duplicate IDs the earlier entry
				// wins, and it returns null when nothing matches.
				return Array.Find(_BuildCategories,
					bc => bc.Id == id);
			}
		}

		/// <summary>
		/// The build type indexed by its ID.
		/// </summary>
		/// <param name="id">A build type ID to look for.</param>
		/// <returns>A build type or <c>null</c> if no such found.</returns>
		public BuildType this[BuildTypeId id]
		{
			get
			{
				// None is probably a dummy and can't be found specifically
				if (id == BuildTypeId.None)
					return null;
				
				if (_BuildTypes == null || _BuildTypes.Length == 0)
					return null;
				
				return Array.Find(_BuildTypes,
					bt => bt.Id == id);
			}
		}

		/// <summary>
		/// Returns build types under a specified category.
		/// </summary>
		/// <param name="categoryId">A build category ID.</param>
		/// <returns>Build types.</returns>
		public IEnumerable<BuildType> GetBuildTypes(BuildCategoryId categoryId)
		{
			if (_BuildTypes == null || _BuildTypes.Length == 0)
				return Enumerable.Empty<BuildType>();
			
			// The query is lazy, so it filters whatever the array holds at the time it is
			// enumerated.
			return _BuildTypes.Where(
				bt => bt.CategoryId == categoryId);
		}

		/// <summary>
		/// Returns build type Ids under a specified category.
		/// </summary>
		/// <param name="categoryId">A build category ID.</param>
		/// <returns>Build type IDs.</returns>
		public IEnumerable<BuildTypeId> GetBuildTypeIds(BuildCategoryId categoryId)
		{
			if (_BuildTypes == null || _BuildTypes.Length == 0)
				return Enumerable.Empty<BuildTypeId>();
			
			return _BuildTypes.Where(
				bt => bt.CategoryId == categoryId)
				.Select(bt => bt.Id);
		}

		/// <summary>
		/// The platform category indexed by its ID.
		/// </summary>
		/// <param name="id">A platform category ID to look for.</param>
		/// <returns>A platform category or <c>null</c> if no such found.</returns>
		public PlatformCategory this[PlatformCategoryId id]
		{
			get
			{
				// None is probably a dummy and can't be found specifically
				if (id == PlatformCategoryId.None)
					return null;
				
				if (_PlatformCategories == null || _PlatformCategories.Length == 0)
					return null;
				
				return Array.Find(_PlatformCategories,
					p => p.Id == id);
			}
		}

		/// <summary>
		/// Returns platforms under a specified category.
		/// </summary>
		/// <param name="categoryId">A platform category ID.</param>
		/// <returns>Platforms.</returns>
		public IEnumerable<Platform> GetPlatforms(PlatformCategoryId categoryId)
		{
			if (_Platforms == null || _Platforms.Length == 0)
				return Enumerable.Empty<Platform>();
			
			return _Platforms.Where(
				p => p.CategoryId == categoryId);
		}

		/// <summary>
		/// Returns platform Ids under a specified category.
		/// </summary>
		/// <param name="categoryId">A platform category ID.</param>
		/// <returns>Platform IDs.</returns>
		public IEnumerable<PlatformId> GetPlatformIds(PlatformCategoryId categoryId)
		{
			if (_Platforms == null || _Platforms.Length == 0)
				return Enumerable.Empty<PlatformId>();

			return _Platforms.Where(
				p => p.CategoryId == categoryId)
				.Select(p => p.Id);
		}

		/// <summary>
		/// The platform indexed by its ID.
		/// </summary>
		/// <param name="id">A platform ID to look for.</param>
		/// <returns>A platform or <c>null</c> if no such found.</returns>
		public Platform this[PlatformId id]
		{
			get
			{
				// None is probably a dummy and can't be found specifically
				if (id == PlatformId.None)
					return null;
				
				if (_Platforms == null || _Platforms.Length == 0)
					return null;
				
				return Array.Find(_Platforms,
					p => p.Id == id);
			}
		}

		/// <summary>
		/// The platform indexed by its Unity's runtime platform value.
		/// </summary>
		/// <param name="runtimePlatform">
		/// A platform's Unity's runtime platform to look for.
		/// </param>
		/// <returns>A platform or <c>null</c> if no such found.</returns>
		public Platform this[RuntimePlatform runtimePlatform]
		{
			get
			{
				if (_Platforms == null || _Platforms.Length == 0)
					return null;

				// This returns the first platform whose list contains the value. A platform with a
				// null RuntimePlatforms list makes Any throw.
				return Array.Find(_Platforms,
					p => p.RuntimePlatforms.Any(rp => rp == runtimePlatform));
			}
		}

		/// <summary>
		/// Returns a build type Id at the given index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>A build type Id.</returns>
		public BuildTypeId GetBuildTypeIdAt(int index)
		{
			// There is no null or range check, so a bad index or a missing array throws.
			return _BuildTypes[index].Id;
		}

		/// <summary>
		/// Returns the index of a build type.
		/// </summary>
		/// <param name="type">The build type Id.</param>
		/// <returns>The index.</returns>
		public int GetBuildTypeIndex(BuildTypeId type)
		{
			// When the id is not found or is None this gives -1. When _BuildTypes is null, IndexOf
			// throws ArgumentNullException.
			return Array.IndexOf(_BuildTypes, this[type]);
		}
    }
}
