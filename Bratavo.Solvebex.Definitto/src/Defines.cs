using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;

namespace Bratavo.Solvebex.Definitto
{
	/// <summary>
	/// A list of define symbols with the cross-platform support.
	/// </summary>
	[CreateAssetMenu(fileName = MainFilename, menuName = MenuName, order = 1000)]
	public sealed class Defines: ScriptableObject
	{
		public const string MenuName = "Definitto/" + nameof(Defines);
		public const int CountMax = 1024;
		[Obsolete("Deprecated. Pleasem use Defines." + nameof(CountMax) + " instead.")]
		public const int DefinesCountMax = CountMax;
		public const string MaximumCountReachedMessage = "A maximum number of defines ({0}) was already reached for list '{1}'.";
		const string DefineAlreadyExistsMessage = "Define '{0}' already exists in list '{1}'.";

		/// <summary>
		/// A file extension which is used for asset deined by the <see cref="Defines"/> class.
		/// </summary>
		public const string AssetExtension = "asset";

		/// <summary>
		/// A main name for the defines list.
		/// </summary>
		public const string MainName = nameof(Defines);

		/// <summary>
		/// A main file name for the defines list.
		/// </summary>
		public const string MainFilename = MainName + "." + AssetExtension;

		/// <summary>
		/// Available defines lists (including the built-in ones).
		/// </summary>
		[NonSerialized]
		static List<Defines>? _All;
		/// <summary>
		/// Available defines lists (including the built-in ones).
		/// </summary>
		public static IEnumerable<Defines> All => _All == null ? Enumerable.Empty<Defines>() : _All;

		/// <summary>
		/// Occurs on an instance of this class is loaded (even when stored as a file asset or created in the memory).
		/// </summary>
		[NonSerialized] public static readonly DefinesEvent Loaded = new DefinesEvent();
		/// <summary>
		/// Occurs on an instance of this class is deloaded (not when saved while loaded).
		/// </summary>
		[NonSerialized] public static readonly DefinesEvent Unloading = new DefinesEvent();
		/// <summary>
		/// Occurs when the main instance becomes availble.
		/// </summary>
		[NonSerialized] public static readonly DefinesEvent MainDefinesBecameAvailable = new DefinesEvent();
		/// <summary>
		/// Occurs when the main instance becomes unavailble.
		/// </summary>
		[NonSerialized] public static readonly DefinesEvent MainDefinesBecameUnavailable = new DefinesEvent();

		/// <summary>
		/// The path of the folder with the defines asset (without an asset filename nor directory separator at the end).
		/// </summary>
		public const string MainResourceSubfolderName = "Definitto";

		/// <summary>
		/// The path to the main resource asset file.
		/// </summary>
		public const string MainResourceFilePath = MainResourceSubfolderName + "/" + MainFilename;
		
		/// <summary>
		/// The path to the main resource asset for use as a subject of the <see cref="Resources.Load"/> method.
		/// </summary>
		public const string MainResourcePath = MainResourceSubfolderName + "/" + MainName;

		/// <summary>
		/// The main defines list which is used in most cases if not specified otherwise in build scripts or system settings.
		/// </summary>
		[NonSerialized] static Defines? _Main = null;
		/// <summary>
		/// The main defines list which is used in most cases if not specified otherwise in build scripts or system settings.
		/// </summary>
		public static Defines? Main {
			get {
				// Unity's overloaded bool conversion treats a destroyed asset as false, so a
				// cached reference to an unloaded list is reloaded here instead of being returned.
				if (_Main) return _Main;
				_Main = Resources.Load<Defines>(MainResourcePath);
				if (!_Main) {
					// The warning is logged once per domain, so repeated reads of Main while no
					// asset exists do not flood the console; the flag is never reset here.
					if (!_MissingMainWarningShown) {
						Logger.Warning($"Failed to load the main defines list. Make sure your project has one.");
						_MissingMainWarningShown = true;
					}
				} else if (_Main.IsFullyLoaded) {
					MainDefinesBecameAvailable.Invoke(_Main);
				}
				return _Main;
			}
			// Only null may be assigned: it drops the cached main list and raises the unavailable
			// event with the old value, so the next read of Main loads the resource again.
			set {
				// Assigning the current value, including null when nothing is cached, is a no-op
				// and raises no event.
				if (_Main == value) return;
				if (value) Logger.ThrowException(_Main, "It is only possible to invalidate the main defines, but not to set them manually.");
				var oldMain = _Main;
				_Main = null;
				MainDefinesBecameUnavailable.Invoke(oldMain);
			}
		}
		[NonSerialized] static bool _MissingMainWarningShown = false;

		/// <summary>
		/// A flag indicates whether the main defines list exists.
		/// </summary>
		public static bool HasMain => _Main && _Main._IsFullyLoaded;

		/// <summary>
		/// A flag indicates whether this instance is the system's main defines list (the one which returned by the property <see cref="Main"/>.
		/// </summary>
		public bool IsMain => _Main == this;

		/// <summary>
		/// A flag which indicates whether this defines is built-in (that means that it was initially created by Definitto for internal purposes).
		/// </summary>
		public bool IsBuiltIn {
			get {
				// When settings are missing, the list is reported as not built-in after logging,
				// so callers fall back to the ordinary-list behaviour.
				var settings = DefinittoSettings.Instance;
				if (!settings) { Logger.Error(this, "System settings are not available. The installation may be corrupted. Try reloading Unity and reinstall Definitto if the issue persists."); return false; }
				return settings.BuiltInDefines == this;
			}
		}

		/// <summary>
		/// The list of all defines.
		/// </summary>
		[SerializeField] List<Define>? _List;
		/// <summary>
		/// Serialized field name, exposed for editor code that finds the property by name; renaming
		/// the field must keep this in step.
		/// </summary>
		public const string ListProp = nameof(_List);

		/// <summary>
		/// A flag indicates whether the defines list is loaded completely on the initialization (<see cref="OnEnable"/>) method.
		/// </summary>
		[NonSerialized] bool _IsFullyLoaded = false;
		/// <summary>
		/// A flag indicates whether the defines list is loaded completely on the initialization (<see cref="OnEnable"/>) method.
		/// </summary>
		public bool IsFullyLoaded => _IsFullyLoaded;

		/// <summary>
		/// A flag indicates whether the defines list has no items.
		/// </summary>
		public bool IsEmpty => _List == null || _List.Count == 0;

		/// <summary>
		/// This event occurs when something changed here.
		/// </summary>
		[NonSerialized] DefinesEvent? _Changed = new DefinesEvent();
		/// <summary>
		/// This event occurs when something changed here.
		/// </summary>
		public DefinesEvent Changed => _Changed ??= new DefinesEvent();

		/// <summary>
		/// This event occurs when the state of any define in the list here changed to/from Enabled/Disabled.
		/// </summary>
		[NonSerialized] DefineStateEvent? _DefineStateChanged = new DefineStateEvent();
		/// <summary>
		/// This event occurs when the state of any define in the list here changed to/from Enabled/Disabled.
		/// </summary>
		public DefineStateEvent DefineStateChanged => _DefineStateChanged ??= new DefineStateEvent();
		
		/// <summary>
		/// This event occurs when the active build type ID here changes.
		/// </summary>
		[NonSerialized] DefinesEvent? _ActiveBuildTypeChanged = new DefinesEvent();
		/// <summary>
		/// This event occurs when the active build type ID here changes.
		/// </summary>
		public DefinesEvent ActiveBuildTypeChanged => _ActiveBuildTypeChanged ??= new DefinesEvent();
		
		/// <summary>
		/// This event occurs when the active platform ID here changes.
		/// </summary>
		[NonSerialized] DefinesEvent? _ActivePlatformChanged = new DefinesEvent();
		/// <summary>
		/// This event occurs when the active platform ID here changes.
		/// </summary>
		public DefinesEvent ActivePlatformChanged => _ActivePlatformChanged ??= new DefinesEvent();

		/// <summary>
		/// The persistent ID of a full development build type.
		/// This value is a last active development build type for this defines list.
		/// </summary>
		[SerializeField] BuildTypeId _DevelopmentBuildTypeId = BuildTypeId.Development;
		/// <summary>
		/// Remembers the last chosen development build type, so switching the category back to
		/// Development restores that exact type.
		/// </summary>
		BuildTypeId DevelopmentBuildTypeId {
			get => _DevelopmentBuildTypeId;
			set {
				if (_DevelopmentBuildTypeId == value) return;
				// Writes are refused in Play mode; the equality check above lets a write of the
				// same value pass even while playing.
				if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
				_DevelopmentBuildTypeId = value;
			}
		}

		/// <summary>
		/// The persistent ID of a full release build type.
		/// This value is a last active release build type for this defines list.
		/// </summary>
		[SerializeField] BuildTypeId _ReleaseBuildTypeId = BuildTypeId.Release;
		/// <summary>
		/// Counterpart of DevelopmentBuildTypeId for the Release category.
		/// </summary>
		BuildTypeId ReleaseBuildTypeId {
			get => _ReleaseBuildTypeId;
			set {
				if (_ReleaseBuildTypeId == value) return;
				if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
				_ReleaseBuildTypeId = value;
			}
		}

		/// <summary>
		/// The persistent ID of the active build type.
		/// This value is active build type of THIS defines list. It means that if this instance is not a <see cref="Main"/> (<see cref="IsMain"/>),
		/// the value may be different from an actual system-wide one.
		/// </summary>
		[SerializeField] BuildTypeId _ActiveBuildTypeId = BuildTypeId.Development;
		/// <summary>
		/// The persistent ID of the active build type.
		/// This value is active build type of THIS defines list. It means that if this instance is not a <see cref="Main"/> (<see cref="IsMain"/>),
		/// the value may be different from an actual system-wide one.
		/// </summary>
		public BuildTypeId ActiveBuildTypeId {
			// In Play mode a non-main list reports the main list's build type, so runtime queries
			// agree with the main list; in edit mode each list keeps its own value.
			get => Application.isPlaying && _Main && _Main != this ? _Main.ActiveBuildTypeId : _ActiveBuildTypeId;
			set {
				// Compares with the stored field rather than the getter, so in Play mode a
				// non-main list is compared with its own value, not the main one.
				if (value == _ActiveBuildTypeId) return;
				if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
				var settings = DefinittoSettings.Instance;
				if (!settings) Logger.ThrowException(this, "System settings are not available. The installation may be corrupted. Try reloading Unity and reinstall Definitto if the issue persists.");
				// The build type is looked up in settings to learn its category; the per-category
				// "last used" field is updated together with the active one.
				var bt = settings![value];
				if (bt == null) Logger.ThrowException(this, "Build type is not available: {0}", value);
				// The chained assignment sets the active ID and also the remembered ID of its
				// category, e.g. choosing a development type updates DevelopmentBuildTypeId too.
				if (bt.CategoryId == BuildCategoryId.Development) DevelopmentBuildTypeId = _ActiveBuildTypeId = value;
				else if (bt.CategoryId == BuildCategoryId.Release) ReleaseBuildTypeId = _ActiveBuildTypeId = value;
				else Logger.ThrowException(this, "Invalid build category: {0}", bt.CategoryId);
				// The new build type can change which defines are enabled, so the cached define
				// strings are dropped and the list is marked for re-application.
				NeedsApplication = true;
				ActiveBuildTypeChanged.Invoke(this);
				Changed.Invoke(this);
			}
		}
		/// <summary>
		/// An object of the active build type of THIS defines list.
		/// </summary>
		public BuildType? ActiveBuildType {
			get {
				var settings = DefinittoSettings.Instance;
				if (!settings) { Logger.Error(this, "System settings are not available. The installation may be corrupted. Try reloading Unity and reinstall Definitto if the issue persists."); return null; }
				// Uses the getter, so in Play mode a non-main list resolves the main list's build
				// type.
				return settings[ActiveBuildTypeId];
			}
		}
		/// <summary>
		/// An ID of the category which the active build type belongs to.
		/// </summary>
		public BuildCategoryId ActiveBuildCategoryId {
			get {
				var bt = ActiveBuildType;
				if (bt == null) { Logger.Error(this, "Failed to get the active build type."); return BuildCategoryId.None; }
				return bt.CategoryId;
			}
			// Switching category picks the build type last used in that category rather than a
			// default; pseudo categories such as None throw.
			set {
				if (value == BuildCategoryId.Development) ActiveBuildTypeId = DevelopmentBuildTypeId;
				else if (value == BuildCategoryId.Release) ActiveBuildTypeId = ReleaseBuildTypeId;
				else Logger.ThrowException(this, "Invalid build category: {0}", value);
			}
		}
		/// <summary>
		/// A object of the category which the active build type belongs to.
		/// </summary>
		public BuildCategory? ActiveBuildCategory {
			get {
				var bt = ActiveBuildType;
				if (bt == null) { Logger.Error(this, "Failed to get the active build type."); return null; }
				return bt.Category;
			}
		}

		/// <summary>
		/// The persistent ID of the active platform.
		/// This value is active platform of THIS defines list. It means that if this instance is not a <see cref="Main"/> (<see cref="IsMain"/>),
		/// the value may be different from an actual system-wide one.
		/// </summary>
		[SerializeField] PlatformId _ActivePlatformId;
		/// <summary>
		/// The persistent ID of the active platform.
		/// This value is active platform of THIS defines list. It means that if this instance is not a <see cref="Main"/> (<see cref="IsMain"/>),
		/// the value may be different from an actual system-wide one.
		/// </summary>
		public PlatformId ActivePlatformId {
			// Uses HasMain rather than a plain check on the cached main, so a main list that has
			// not finished loading is not consulted yet.
			get => Application.isPlaying && HasMain && _Main != this ? _Main._ActivePlatformId : _ActivePlatformId;
			set {
				// Compared with the stored field, the same way as ActiveBuildTypeId.
				if (_ActivePlatformId == value) return;
				if (Application.isPlaying) {
					Logger.Error(this, "Changing the defines during Play mode is forbidden.");
					throw new Exception("Changing the defines during Play mode is forbidden.");
				}
				_ActivePlatformId = value;
				// Only the string cache is cleared here; NeedsApplication is left unchanged by a
				// platform switch.
				_ActiveDefineStringsCache = null;
				Changed.Invoke(this);
				ActivePlatformChanged.Invoke(this);
			}
		}
		/// <summary>
		/// An object of the active platform of THIS defines list.
		/// </summary>
		public Platform? ActivePlatform {
			get {
				var platformId = ActivePlatformId;
				// None means no active platform; null is returned without logging so callers can
				// tell this apart from missing settings.
				if (platformId == PlatformId.None) return null;
				var settings = DefinittoSettings.Instance;
				if (!settings) { Logger.Error(this, "System settings are not available. The installation may be corrupted. Try reloading Unity and reinstall Definitto if the issue persists."); return null; }
				return settings[platformId];
			}
		}
		/// <summary>
		/// An ID of the category which the active platform belongs to.
		/// </summary>
		public PlatformCategoryId ActivePlatformCategoryId {
			get {
				var platform = ActivePlatform;
				if (platform == null) { Logger.Error(this, "Failed to get the active platform."); return PlatformCategoryId.None; }
				return platform.CategoryId;
			}
		}
		/// <summary>
		/// A object of the category which the active platform belongs to.
		/// </summary>
		public PlatformCategory? ActivePlatformCategory {
			get {
				var platform = ActivePlatform;
				if (platform == null) { Logger.Error(this, "Failed to get the active platform."); return null; }
				return platform.Category;
			}
		}

		/// <summary>
		/// A flag which indicates whether this defines list object applied the state since all of the related ones was changed.
		/// </summary>
		[SerializeField] bool _NeedsApplication = false;
		/// <summary>
		/// A flag which indicates whether this defines list object applied the state since all of the related ones was changed.
		/// </summary>
		public bool NeedsApplication {
			get {
				// Any list other than the main one always reports that it needs application; only
				// the main list tracks the stored flag.
				return !IsMain || _NeedsApplication;
			}
			set {
				_NeedsApplication = value;
				// Setting the flag to true also drops the cached active define strings, so the
				// next read of ActiveDefineStrings recomputes them; setting it false keeps the
				// cache.
				if (value) _ActiveDefineStringsCache = null;
			}
		}

		/// <summary>
		/// A list of the names of defines that was removed since the initial load.
		/// </summary>
		[SerializeField] List<string>? _RemovedDefines;
		/// <summary>
		/// A list of the names of defines that was removed since the initial load.
		/// </summary>
		public IEnumerable<string> RemovedDefines => _RemovedDefines == null || _RemovedDefines.Count <= 0 ? Enumerable.Empty<string>() : _RemovedDefines;
		
		/// <summary>
		/// Gets all define strings which are should be added to the code preprocessor definitions for the given build type and platform.
		/// </summary>
		/// <param name="buildTypeId">A target build type ID.</param>
		/// <param name="platformId">A target platform ID.</param>
		/// <returns>All define strings for the <paramref name="platformId"/> and <paramref name="buildTypeId"/>.</returns>
		public string[] GetEnabledDefineStrings(BuildTypeId buildTypeId, PlatformId platformId) {
			// Checked before the early returns, so missing settings throw even for an empty list
			// or a None target.
			var settings = DefinittoSettings.Instance;
			if (settings == null) Logger.ThrowException(this, "System settings are not available. The installation may be corrupted. Try reloading Unity and reinstall Definitto if the issue persists.");
			if (_List == null || _List.Count <= 0) return new string[0];
			// None yields an empty result; All cannot be answered as one set of strings and
			// throws; Active resolves to the current build type of this list.
			if (buildTypeId == BuildTypeId.None) return new string[0];
			else if (buildTypeId == BuildTypeId.All) Logger.ThrowException("Bad build type to get the enabled define strings: {0}", buildTypeId);
			else if (buildTypeId == BuildTypeId.Active) buildTypeId = ActiveBuildTypeId;
			// The same rules for platforms: None yields nothing, All throws, Active resolves to
			// the current platform.
			if (platformId == PlatformId.None) return new string[0];
			else if (platformId == PlatformId.All) Logger.ThrowException("Bad platform to get the enabled define strings: {0}", platformId);
			else if (platformId == PlatformId.Active) platformId = ActivePlatformId;
			// Only user lists are capped at CountMax; the built-in list is read in full.
			var isBuiltIn = IsBuiltIn;
			var result = new List<string>();
			var i = -1;
			foreach (var define in _List) {
				i++;
				// Entries past CountMax in a user list, for example ones written into the asset by
				// hand, are ignored, e.g. with 1030 entries only indexes 0 to 1023 are read.
				if (!isBuiltIn && i >= CountMax) break;
				if (!define.IsEnabled(buildTypeId, platformId, AggregationPolicy.All)) continue;
				// Built-in defines can be marked to be disabled but the state still can be inherited from the parent.
				// In this case the define must be considered as active, but system must not return a copy of its name.
				// In other cases, the IsEnabled() method will return false (and will not get here).
				// A tricky case with different behavior depending on state of the parent in the <Main> list.
				if (!define.IsBuiltIn || !settings!.BuiltInDefines!.IsDefineEnabled(define.Name, buildTypeId, platformId, AggregationPolicy.All)) result.Add(define.Name);
			}
			// Order of the result follows list order, so Move and the sort methods change the
			// output order.
			return result.ToArray();
		}

		/// <summary>
		/// A sync cache for the <see cref="ActiveDefineStrings"/> property getter.
		/// </summary>
		[NonSerialized] string[]? _ActiveDefineStringsCache = default;
		/// <summary>
		/// All define strings which must be added to the code preprocessor definitions according to the didines here using the active build type and platform.
		/// </summary>
		public string[] ActiveDefineStrings => _ActiveDefineStringsCache = _ActiveDefineStringsCache ?? GetEnabledDefineStrings(ActiveBuildTypeId, ActivePlatformId);

		/// <summary>
		/// A count of items in the defines list.
		/// </summary>
		public int Count => _List?.Count ?? 0;
		
		/// <summary>
		/// Provides access to defines list items.
		/// </summary>
		/// <exception cref="IndexOutOfRangeException"/>
		public Define this[int index] => _List![index];
		/// <summary>
		/// Provides access to defines list items.
		/// This is case-sensitive getter, so pass a name excatly as it is specified, without mute character if exists.
		/// </summary>
		/// <exception cref="KeyNotFoundException"/>
		public Define this[string name] {
			get {
				var result = Find(name, raw: false);
				// Unlike Find, a missing name throws, and muted defines are never matched because
				// the search is not raw.
				if (result == null) throw new KeyNotFoundException($"[Definitto] No '{name}' define in '{this.name}' list. Use the {nameof(Find)}() method for less strict behavior, please.");
				return result;
			}
		}

		/// <summary>
		/// A quick search table, which is updated any time something changed in the list.
		/// Each time the <see cref="Find"/> method called, the cache is used, so the speed is maximal.
		/// If a <c>raw</c> flag is set, the result may be different from the cached ones.
		/// </summary>
		[NonSerialized] IReadOnlyDictionary<string, Define>? _LookupCache = default;

		/// <summary>
		/// Finds define object in the list by it's name.
		/// </summary>
		/// <param name="name">Name of define to find. If a <c>raw</c> flag is <c>true</c>, this parameter can be a mute name as well.</param>
		/// <param name="raw">Driects the method to search by just name, including it's mute-character if specified.
		/// If set to <c>false</c> the method expects that the <paramref name="name"/> doesn't contain the mute-character,
		/// and contains only actual name.</param>
		/// <returns>Defines list object for the <paramref name="name"/> or <c>null</c>.</returns>
		public Define? Find(string name, bool raw = false) {
			Define? result = null;
			// Non-raw lookups use the cache, which holds only unmuted valid defines; the list scan
			// below is the fallback used before the cache is built and for raw lookups.
			if (!raw && _LookupCache != null) { _LookupCache.TryGetValue(name, out result); return result; }
			if (_List != null && _List.Count > 0) {
				// A raw search compares names exactly as stored, so a muted define is found only
				// by its stored name including the mute character.
				if (raw) result = _List.Find(d => d.Name == name);
				else result = _List.Find(d => !d.IsMuted && d.Name == name);
			}
			return result;
		}

		/// <summary>
		/// Determines whether an element is in the defines list.
		/// </summary>
		/// <param name="define">The define.</param>
		/// <param name="raw">If set to <c>true</c> the method will consider the mute-character for result,
		/// If the argument <paramref name="define"/> contains it, the result will be positive only of the mute-character is part of the define name,
		/// but not mean that it is really muted. So this arg is useful only for complex define-related code.
		/// For simple cases always pass <c>false</c> to the argument <paramref name="raw"/>, so the mute character just not considered.</param>
		/// <returns><c>true</c> if define is found in the defines list; otherwise, <c>false</c>.</returns>
		public bool Contains(string define, bool raw = false) {
			// Logger.ThrowException is relied on to throw here, since a null name would otherwise
			// reach the lookup.
			if (define == null) Logger.ThrowException(this, "The define must not be a 'null'.");
			return Find(define, raw) != null;
		}

		/// <summary>
		/// Searches for the specified defines and returns the zero-based index of the first occurrence.
		/// </summary>
		/// <param name="define">The define.</param>
		/// <returns>
		/// The zero-based index of the first occurrence of the item in the defines list, if found; otherwise, –1.
		/// </returns>
		public int IndexOf(Define define) {
			if (define == null) Logger.ThrowException(this, "The define must not be a 'null'.");
			// Reference equality from List.IndexOf unless Define overrides Equals; a missing list
			// gives -1.
			return _List == null || _List.Count <= 0 ? -1 : _List.IndexOf(define);
		}

		/// <summary>
		/// Handles defines list activation for this module.
		/// </summary>
		void OnEnable() {
			// Serialized defines are restored without owner or listeners, so both are rebuilt on
			// every load before anything else reads the list.
			if (_List != null && _List.Count > 0) {
				foreach (var d in _List) {
					d.Owner = this;
					AttachEventHandlers(d);
				}
			}
			// Each enabled instance is added once per OnEnable; OnDisable removes it, so the two
			// must stay paired.
			if (_All == null) _All = new List<Defines>(1);
			_All.Add(this);
			// The lookup cache must exist before the list is marked loaded, otherwise early Find
			// calls fall back to the slower list scan.
			_UpdateLookupCache();
			_IsFullyLoaded = true;
			Loaded.Invoke(this);
			// Covers the case where Main was resolved before this asset finished loading, in which
			// the Main getter skipped the event.
			if (_Main == this) MainDefinesBecameAvailable.Invoke(this);
		}

		/// <summary>
		/// Handles defines list deactivation for this module.
		/// </summary>
		void OnDisable() {
			// Listeners see the list while it is still fully loaded and still registered in All.
			Unloading.Invoke(this);
			_IsFullyLoaded = false;
			var wasMain = _Main == this;
			// The main reference is cleared before the event, so handlers reading Main trigger a
			// fresh load instead of getting this unloading instance.
			if (wasMain) _Main = null; // Avoid infinite loop (the <Main> getter must not cause <OnEnable()> this way.
			if (_All != null) _All.Remove(this);
			if (wasMain) MainDefinesBecameUnavailable.Invoke(this);
		}

		/// <summary>
		/// Handles defines state changes (enabled/disabled).
		/// </summary>
		/// <param name="define">A define state of which was changed.</param>
		/// <param name="buildTypeId">A target build type ID (can be a pseudo-ID).</param>
		/// <param name="platformId">A target plateform ID (can be a pseudo-ID).</param>
		void HandleDefineStateChanged(Define define, BuildTypeId buildTypeId, PlatformId platformId) {
			// Pseudo IDs are resolved before comparison, so a change to Active always counts as a
			// change to the current target.
			if (buildTypeId == BuildTypeId.Active) buildTypeId = ActiveBuildTypeId;
			if (platformId == PlatformId.Active) platformId = ActivePlatformId;
			// Only changes that touch the active build type and platform, directly or through All,
			// mark the list for re-application.
			if ((buildTypeId == ActiveBuildTypeId || buildTypeId == BuildTypeId.All) && (platformId == ActivePlatformId || platformId == PlatformId.All)) NeedsApplication = true;
			DefineStateChanged.Invoke(define, buildTypeId, platformId);
			Changed.Invoke(this);
		}

		/// <summary>
		/// Handles defines name changes (Important: enabled/disabled flag is not a name, use the corresponding method instead).
		/// </summary>
		/// <param name="define">A define the name changed for.</param>
		/// <param name="oldName">An old name (before the change).</param>
		void HandleDefineNameChanged(Define define, string oldName) {
			// The define cache is cleared only when the renamed define was active, since only then
			// can the cached strings contain its old name.
			if (_ActiveDefineStringsCache != null && define.IsActive) _ActiveDefineStringsCache = null;
			// Every define cache is cleared, because defines may cache state that depends on other
			// names in the list.
			_ClearAllDefinesCache();
			_UpdateLookupCache();
			if (define.IsEnabled(ActiveBuildTypeId, ActivePlatformId, AggregationPolicy.All)) NeedsApplication = true;
			Changed.Invoke(this);
		}

		void HandleDefineIsMutedChanged(Define define) {
			// Checked with raw lookup so a define that was just muted or unmuted is still found by
			// its stored name.
			if (define.IsEnabled(ActiveBuildTypeId, ActivePlatformId, AggregationPolicy.All, raw: true)) NeedsApplication = true;
			_ClearAllDefinesCache();
			_UpdateLookupCache();
			Changed.Invoke(this);
		}

		void AttachEventHandlers(Define define) {
			// Handlers must be attached once per owned define and detached on removal, or a
			// removed define keeps changing this list.
			define.StateChanged.AddListener(HandleDefineStateChanged);
			define.NameChanged.AddListener(HandleDefineNameChanged);
			define.IsMutedChanged.AddListener(HandleDefineIsMutedChanged);
		}
		void DetachEventHandlers(Define? define) {
			// A null define is only logged and ignored, so callers need not check for null before
			// detaching.
			if (define == null) { Logger.Error(this, "The define must not be a null."); return; }
			define.StateChanged.RemoveListener(HandleDefineStateChanged);
			define.NameChanged.RemoveListener(HandleDefineNameChanged);
			define.IsMutedChanged.RemoveListener(HandleDefineIsMutedChanged);
		}

		/// <summary>
		/// Updates a lookup hashtable for fast search.
		/// </summary>
		void _UpdateLookupCache() {
			_LookupCache = null;
			if (_List == null) return;
			var table = new Dictionary<string, Define>(_List.Count);
			// Muted and invalid defines are left out, so non-raw Find never returns them; a
			// duplicate unmuted name would make Dictionary.Add throw.
			foreach (var define in _List) if (!define.IsMuted && define.IsValid) table.Add(define.Name, define);
			_LookupCache = table;
		}

		/// <summary>
		/// Clears caches in each define in the list.
		/// </summary>
		void _ClearAllDefinesCache() {
			if (_List == null) return;
			foreach (var define in _List) define.ClearCache();
		}

		/// <summary>
		/// Creates a new defines list object instance.
		/// </summary>
		/// <returns>An instance of the new asset.</returns>
		public static Defines New() => CreateInstance<Defines>();

		/// <summary>
		/// Check whether a define with the given name is enabled. Enabled define means that
		/// it will appear in code preprocessor directives on compilation (active only)
		/// for the speciified platform and build type.
		/// </summary>
		/// <param name="defineName">Name of define to find. If a <c>raw</c> flag is <c>true</c>, this parameter can be a mute name as well.</param>
		/// <param name="buildTypeId">A type of build.</param>
		/// <param name="platformId">A platform.</param>
		/// <param name="policy">A policy of aggregation when the build type or platform is specified as a pseudo-value like <see cref="PlatformId.All"/>.</param>
		/// <param name="raw">Driects the method to search by just name, including it's mute-character if specified.
		/// If set to <c>false</c> the method expects that the <paramref name="defineName"/> doesn't contain the mute-character,
		/// and contains only actual name.</param>
		/// <param name="ignoreBuiltIns">A flag that indicates whether the method should ignore built-in defines</param>
		/// <returns><c>true</c> if the definition exists locally in this defines list object and enabled.</returns>
		public bool IsDefineEnabled(string defineName, BuildTypeId buildTypeId, PlatformId platformId, AggregationPolicy policy = AggregationPolicy.All, bool raw = false, bool ignoreBuiltIns = false) {
			// A define that is not listed here falls back to the built-in list, unless
			// ignoreBuiltIns is set or this is the built-in list itself.
			var define = Find(defineName, raw);
			if (define == null) {
				if (ignoreBuiltIns) return false;
				var settings = DefinittoSettings.Instance;
				if (!settings) Logger.ThrowException(this, "System settings are not available. The installation may be corrupted. Try reloading Unity and reinstall Definitto if the issue persists.");
				// Stops the built-in list from recursing into itself.
				if (IsBuiltIn) return false;
				// The raw flag is not passed on; the built-in list is always searched by unmuted
				// name.
				return settings!.BuiltInDefines!.IsDefineEnabled(defineName, buildTypeId, platformId, policy);
			}
			return define.IsEnabled(buildTypeId, platformId, policy, raw);
		}

		/// <summary>
		/// Check whether a define with the given name enabled and applied for the current environment
		/// (build type and platform).
		/// </summary>
		/// <param name="defineName">Name of define to find. If a <c>raw</c> flag is <c>true</c>, this parameter can be a mute name as well.</param>
		/// <param name="raw">Driects the method to search by just name, including it's mute-character if specified.
		/// If set to <c>false</c> the method expects that the <paramref name="defineName"/> doesn't contain the mute-character,
		/// and contains only actual name.</param>
		/// <param name="ignoreBuiltIns">A flag that indicates whether the method should ignore built-in defines</param>
		/// <returns><c>true</c> if the definition exists locally in this defines list object and enabled.</returns>
		public bool IsDefineActive(string defineName, bool raw = false, bool ignoreBuiltIns = false) {
			return IsDefineEnabled(defineName, ActiveBuildTypeId, ActivePlatformId, AggregationPolicy.All, raw, ignoreBuiltIns);
		}

		/// <summary>
		/// Sets state of a define.
		/// </summary>
		/// <remarks>In Play mode this method only changes defines in the main list (<see cref="Defines.Main"/>),
		/// if the instance of this class is different from the main one.</remarks>
		/// <param name="defineName">Name of define to find. If a <c>raw</c> flag is <c>true</c>, this parameter can be a mute name as well.</param>
		/// <param name="buildType">A type of target build.</param>
		/// <param name="platform">A target platform.</param>
		/// <param name="enabled">A target state of define. Typically only "enabled" state needed to be set,
		/// and the "disabled" state will be set by different libraries (ex.: PlatformProvider or third-party resources).
		/// Always set this parameter only according to the instructions.</param>
		/// <param name="raw">Driects the method to search by just name, including it's mute-character if specified.
		/// If set to <c>false</c> the method expects that the <paramref name="defineName"/> doesn't contain the mute-character,
		/// and contains only actual name.</param>
		public void SetDefineEnabled(string defineName, BuildTypeId buildType, PlatformId platform, bool enabled = true, bool raw = false) {
			// Implicit reference to the main defines list in Play mode. Due to many build-specific defines usually are stored in one list,
			// it is possible to reference the main defines list reference implicitly if the defines list is not a <Main>.
			// This way it will not be necessaryinjected into the related assemblies explicitly, so the code becomes simpler.
			// But this behavior is undesirable during non-Play mode for some reason. It can cause non-obvious errors which is not exists during Play mode.
			var entry = Find(defineName, raw);
			// Disabling a define that is not listed is a no-op, so no empty entry is created.
			if (entry == null) {
				if (!enabled) return;
				else {
					// If a built-in define already gives the requested state, no local copy is
					// added to this list.
					if (!IsBuiltIn) {
						var settings = DefinittoSettings.Instance;
						// Without settings the call is dropped silently, unlike the other
						// overloads, which dereference the settings directly.
						if (!settings) return;
						entry = settings!.BuiltInDefines!.Find(defineName);
						// The built-in check is a plain non-raw lookup with the default IsEnabled
						// arguments.
						if (entry != null && entry.IsEnabled(buildType, platform)) return; // Built-ins are processed internally, so no needs to change the state.
					}
					// The Play mode check comes after the early returns, so calls that would
					// change nothing do not throw while playing.
					if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
					// The new define is created with this list as owner and added through Add, so
					// name validation, the count limit and cache updates still apply.
					entry = new Define(this, defineName);
					Add(entry);
				}
			}
			// Checked again, because an entry found on the first lookup skips the inner branch.
			if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
			entry.SetEnabled(buildType, platform, enabled, raw);
		}
		
		/// <summary>
		/// Sets state of a define specified by a name and a build type specified by the build category, but without any restrictions for platform.
		/// Last means that the define will be applied on build for any available platform.
		/// </summary>
		/// <remarks>In Play mode this method only changes defines in the main list (<see cref="Defines.Main"/>),
		/// if the instance of this class is different from the main one.</remarks>
		/// <param name="defineName">Name of define to find.</param>
		/// <param name="buildCategoryId">A category of target build.</param>
		/// <param name="platformId">A target platform.</param>
		/// <param name="enabled">A target state of define. Typically only "enabled" state needed to be set,
		/// and the "disabled" state will be set by different libraries (ex.: PlatformProvider or third-party resources).
		/// Always set this parameter only according to the instructions.</param>
		/// <param name="raw">Driects the method to search by just name, including it's mute-character if specified.
		/// If set to <c>false</c> the method expects that the <paramref name="defineName"/> doesn't contain the mute-character,
		/// and contains only actual name.</param>
		public void SetDefineEnabled(string defineName, BuildCategoryId buildCategoryId, PlatformId platformId, bool enabled = true, bool raw = false) {
			// Implicit reference to the main defines list in Play mode. Due to many build-specific defines usually are stored in one list,
			// it is possible to reference the main defines list reference implicitly if the defines list is not a <Main>.
			// This way it will not be necessaryinjected into the related assemblies explicitly, so the code becomes simpler.
			// But this behavior is undesirable during non-Play mode for some reason. It can cause non-obvious errors which is not exists during Play mode.
			var entry = Find(defineName, raw);
			// Same flow as the build type and platform overload, but keyed by build category.
			if (entry == null) {
				if (!enabled) return;
				else {
					if (!IsBuiltIn) {
						// Settings are read without a null check here, so this overload needs
						// settings to be available.
						entry = DefinittoSettings.Instance.BuiltInDefines!.Find(defineName);
						if (entry != null && entry.IsEnabled(buildCategoryId, platformId)) return; // Built-ins are processed internally, so no needs to change the state.
					}
					if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
					entry = new Define(this, defineName);
					Add(entry);
				}
			}
			if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
			entry.SetEnabled(buildCategoryId, platformId, enabled, raw);
		}
		
		/// <summary>
		/// Sets state of a define specified by a name and applied to a target platform type specified by a platform category.
		/// </summary>
		/// <remarks>In Play mode this method only changes defines in the main list (<see cref="Defines.Main"/>),
		/// if the instance of this class is different from the main one.</remarks>
		/// <param name="defineName">Name of define to find.</param>
		/// <param name="buildTypeId">A category of target build.</param>
		/// <param name="platformCategoryId">A target platform.</param>
		/// <param name="enabled">A target state of define. Typically only "enabled" state needed to be set,
		/// and the "disabled" state will be set by different libraries (ex.: PlatformProvider or third-party resources).
		/// Always set this parameter only according to the instructions.</param>
		/// <param name="raw">Driects the method to search by just name, including it's mute-character if specified.
		/// If set to <c>false</c> the method expects that the <paramref name="defineName"/> doesn't contain the mute-character,
		/// and contains only actual name.</param>
		public void SetDefineEnabled(string defineName, BuildTypeId buildTypeId, PlatformCategoryId platformCategoryId, bool enabled = true, bool raw = false) {
			// Implicit reference to the main defines list in Play mode. Due to many build-specific defines usually are stored in one list,
			// it is possible to reference the main defines list reference implicitly if the defines list is not a <Main>.
			// This way it will not be necessaryinjected into the related assemblies explicitly, so the code becomes simpler.
			// But this behavior is undesirable during non-Play mode for some reason. It can cause non-obvious errors which is not exists during Play mode.
			var entry = Find(defineName, raw);
			// Same flow, but the target is a build type and a platform category.
			if (entry == null) {
				if (!enabled) return;
				else {
					if (!IsBuiltIn) {
						entry = DefinittoSettings.Instance.BuiltInDefines!.Find(defineName);
						if (entry != null && entry.IsEnabled(buildTypeId, platformCategoryId)) return; // Built-ins are processed internally, so no needs to change the state.
					}
					if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
					entry = new Define(this, defineName);
					Add(entry);
				}
			}
			if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
			entry.SetEnabled(buildTypeId, platformCategoryId, enabled, raw);
		}
		
		/// <summary>
		/// Sets state of a define specified by a name, specified by a build type AND a platform category.
		/// </summary>
		/// <remarks>In Play mode this method only changes defines in the main list (<see cref="Defines.Main"/>),
		/// if the instance of this class is different from the main one.</remarks>
		/// <param name="defineName">Name of define to find.</param>
		/// <param name="buildCategoryId">A category of target build.</param>
		/// <param name="platformCategoryId">A target platform.</param>
		/// <param name="enabled">A target state of define. Typically only "enabled" state needed to be set,
		/// and the "disabled" state will be set by different libraries (ex.: PlatformProvider or third-party resources).
		/// Always set this parameter only according to the instructions.</param>
		/// <param name="raw">Driects the method to search by just name, including it's mute-character if specified.
		/// If set to <c>false</c> the method expects that the <paramref name="defineName"/> doesn't contain the mute-character,
		/// and contains only actual name.</param>
		public void SetDefineEnabled(string defineName, BuildCategoryId buildCategoryId, PlatformCategoryId platformCategoryId, bool enabled = true, bool raw = false) {
			// Implicit reference to the main defines list in Play mode. Due to many build-specific defines usually are stored in one list,
			// it is possible to reference the main defines list reference implicitly if the defines list is not a <Main>.
			// This way it will not be necessaryinjected into the related assemblies explicitly, so the code becomes simpler.
			// But this behavior is undesirable during non-Play mode for some reason. It can cause non-obvious errors which is not exists during Play mode.
			var entry = Find(defineName, raw);
			// Same flow, but the target is a build category and a platform category.
			if (entry == null) {
				if (!enabled) return;
				else {
					if (!IsBuiltIn) {
						entry = DefinittoSettings.Instance.BuiltInDefines!.Find(defineName);
						if (entry != null && entry.IsEnabled(buildCategoryId, platformCategoryId)) return; // Built-ins are processed internally, so no needs to change the state.
					}
					if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
					entry = new Define(this, defineName);
					Add(entry);
				}
			}
			if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
			entry.SetEnabled(buildCategoryId, platformCategoryId, enabled, raw);
		}

		/// <summary>
		/// Sets active active state for the define specified with the name and the current build type and platform.
		/// </summary>
		/// <remarks>In Play mode this method only changes defines in the main list (<see cref="Defines.Main"/>),
		/// if the instance of this class is different from the main one.</remarks>
		/// <param name="defineName">Name of define to find.</param>
		/// <param name="active">A target state of define. Typically only "enabled" state needed to be set,
		/// and the "disabled" state will be set by different libraries (ex.: PlatformProvider or third-party resources).
		/// Always set this parameter only according to the instructions.</param>
		/// <param name="raw">Driects the method to search by just name, including it's mute-character if specified.
		/// If set to <c>false</c> the method expects that the <paramref name="defineName"/> doesn't contain the mute-character,
		/// and contains only actual name.</param>
		public void SetDefineActive(string defineName, bool active = true, bool raw = false) {
			// Both the build type and platform are read through the getters, so in Play mode they
			// follow the main list; changes still throw while playing.
			SetDefineEnabled(defineName, ActiveBuildTypeId, ActivePlatformId, enabled: active, raw: raw);
		}

		/// <summary>
		/// Removes by index; an invalid index throws from the list indexer before any check here.
		/// </summary>
		public void Remove (int index) {
			var def = this[index];
			if (def == null) Logger.ThrowException(this, "Failed to get a define at index #{0}.", index);
			if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
			// The state is taken before removal so it can be compared with the state the name has
			// afterwards, when it may be supplied by the built-in list.
			var wasActive = def!.IsActive;
			this._List!.RemoveAt(index);
			def.Owner = null;
			DetachEventHandlers(def);
			_ClearAllDefinesCache();
			_UpdateLookupCache();
			if (_RemovedDefines == null) _RemovedDefines = new List<string>(1);
			// The name is recorded as removed so code comparing with the previous state can
			// undefine it; Add and Insert remove it again from this record.
			_RemovedDefines.Add(def.Name);
			// After removal IsDefineActive looks up the name in the built-in list, so the state
			// counts as unchanged when a built-in define gives the same result.
			var isActive = IsDefineActive(def.Name); // The def object already not added to the list so can't use the method.
			if (wasActive != isActive) NeedsApplication = true;
			Changed.Invoke(this);
		}

		/// <summary>
		/// Removes a define from the defines list.
		/// </summary>
		/// <remarks>In Play mode this method only changes defines in the main list (<see cref="Defines.Main"/>),
		/// if the instance of this class is different from the main one.</remarks>
		/// <param name="defineName">Name of define to find.</param>
		/// <param name="raw">Driects the method to search by just name, including it's mute-character if specified.
		/// If set to <c>false</c> the method expects that the <paramref name="defineName"/> doesn't contain the mute-character,
		/// and contains only actual name.</param>
		public bool Remove(string defineName, bool raw = false) {
			// A missing name returns false without the Play mode check, so a no-op removal never
			// throws.
			var def = Find(defineName, raw);
			if (def == null) return false;
			if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
			var wasActive = def!.IsActive;
			// Returns false without side effects if the define is found but not in the list, for
			// example because of a stale lookup cache.
			if (!this._List!.Remove(def)) return false;
			_ClearAllDefinesCache();
			_UpdateLookupCache();
			def.Owner = null;
			DetachEventHandlers(def);
			if (_RemovedDefines == null) _RemovedDefines = new List<string>(1);
			_RemovedDefines.Add(def.Name);
			// The state is compared by name after removal, so re-application is needed only when
			// the effective state changes.
			var isActive = IsDefineActive(defineName);
			if (wasActive != isActive) NeedsApplication = true;
			Changed.Invoke(this);
			return true;
		}

		/// <summary>
		/// Moves a define object between the specified indicies in the list.
		/// </summary>
		/// <remarks>In Play mode this method only changes defines in the main list (<see cref="Defines.Main"/>),
		/// if the instance of this class is different from the main one.</remarks>
		/// <param name="srcIndex">A source index.</param>
		/// <param name="dstIndex">A destination index.</param>
		public void Move(int srcIndex, int dstIndex) {
			var item = this[srcIndex];
			if (item == null) Logger.ThrowException(this, "No define at #{0} to move in the list '{1}'.", srcIndex, name);
			// Moving onto the same index is a no-op and does not throw in Play mode.
			if (srcIndex == dstIndex) return;
			if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
			var wasActive = IsDefineActive(item!.Name);
			this._List!.RemoveAt(srcIndex);
			// The destination is treated as an index in the list before removal; after removing an
			// earlier item later indexes shift down by one, e.g. moving 1 to 4 inserts at 3.
			if (dstIndex > srcIndex) dstIndex--;
			this._List.Insert(dstIndex, item);
			_ClearAllDefinesCache();
			_UpdateLookupCache();
			// The active state is normally unchanged by a move unless two entries share a name and
			// the order decides which one is used.
			var isActive = IsDefineActive(item.Name);
			if (wasActive != isActive) NeedsApplication = true;
			Changed.Invoke(this);
		}

		/// <summary>
		/// Adds an object of state to this defines list.
		/// </summary>
		/// <remarks>In Play mode this method only changes defines in the main list (<see cref="Defines.Main"/>),
		/// if the instance of this class is different from the main one.</remarks>
		/// <param name="define">An object of define to add.</param>
		/// <param name="raw">Driects the method to search by just name, including it's mute-character if specified.
		/// If set to <c>false</c> the method expects that the <paramref name="define"/> doesn't contain the mute-character,
		/// and contains only actual name.</param>
		public void Add(Define? define, bool raw = false) {
			// Play mode is checked first, so even invalid arguments throw the Play mode error
			// while playing.
			if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
			if (define == null) Logger.ThrowException(this, "A define to add must not be a 'null'.");
			if (!Define.IsNameValid(define!.Name)) Logger.ThrowException(this, "Invalid define name to add: {0}", define.Name);
			if (_List == null) _List = new List<Define>(1);
			// The limit is checked before duplicates; with 1024 entries the list-full error is
			// raised even for a duplicate name.
			if (_List.Count >= CountMax) Logger.ThrowException(this, MaximumCountReachedMessage, CountMax, name);
			// The duplicate check follows raw: a non-raw check ignores muted entries, so an
			// unmuted define may be added beside a muted one of the same name.
			if (Contains(define.Name, raw)) Logger.ThrowException(this, DefineAlreadyExistsMessage, define.Name, name);
			// Taken before adding, when the name may still be supplied by the built-in list, so a
			// define already active through a built-in does not mark re-application.
			var wasActive = IsDefineActive(define.Name);
			_List.Add(define);
			_ClearAllDefinesCache();
			_UpdateLookupCache();
			// Owner and handlers are set only after the caches are rebuilt, so events raised by
			// the define find an up-to-date lookup.
			define.Owner = this;
			AttachEventHandlers(define);
			// Re-adding a name cancels its earlier removal record.
			if (_RemovedDefines != null) _RemovedDefines.RemoveAll(rd => rd == define.Name);
			var isActive = IsDefineActive(define.Name);
			if (wasActive != isActive) NeedsApplication = true;
			Changed.Invoke(this);
		}

		/// <summary>
		/// Adds a new <see cref="Define"/> object by the specified name to this defines list. If a define with the specified name
		/// already exists the method will just return it w/o any changes.
		/// </summary>
		/// <remarks>In Play mode this method only changes defines in the main list (<see cref="Defines.Main"/>),
		/// if the instance of this class is different from the main one.</remarks>
		/// <param name="defineName">Name for a new define.</param>
		/// <param name="raw">Driects the method to search by just name, including it's mute-character if specified.
		/// If set to <c>false</c> the method expects that the <paramref name="defineName"/> doesn't contain the mute-character,
		/// and contains only actual name.</param>
		public Define Add(string defineName, bool raw = false) {
			if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
			if (!Define.IsNameValid(defineName)) Logger.ThrowException(this, "Invalid define name to add: {0}", defineName);
			var result = Find(defineName, raw);
			// An existing define is returned unchanged, so this call never throws a duplicate
			// error for an already listed name.
			if (result != null) return result;
			result = new Define(this, defineName);
			Add(result);
			return result;
		}
		
		/// <summary>
		/// Inserts an object of define to this defines list.
		/// </summary>
		/// <remarks>In Play mode this method only changes defines in the main list (<see cref="Defines.Main"/>),
		/// if the instance of this class is different from the main one.</remarks>
		/// <param name="index">A target index.</param>
		/// <param name="define">A define to insert.</param>
		public void Insert(int index, Define define) {
			// Unlike Add, the null check runs before the Play mode check, and duplicates are found
			// by exact stored name, muted or not.
			if (define == null) Logger.ThrowException(this, "A define to add must not be a 'null'.");
			if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
			if (_List == null) _List = new List<Define>(1);
			if (_List.Count >= CountMax) Logger.ThrowException(this, MaximumCountReachedMessage, CountMax, name);
			if (_List.Any(d => d.Name == define.Name)) Logger.ThrowException(this, DefineAlreadyExistsMessage, define.Name, name);
			if (!Define.IsNameValid(define.Name)) Logger.ThrowException(this, "Invalid define name to insert: {0}", define.Name);
			var wasActive = IsDefineActive(define.Name);
			// Any index from 0 to Count is allowed; others throw from List.Insert after the
			// validation checks.
			_List.Insert(index, define);
			_ClearAllDefinesCache();
			_UpdateLookupCache();
			define.Owner = this;
			AttachEventHandlers(define);
			if (_RemovedDefines != null) _RemovedDefines.RemoveAll(rd => rd == define.Name);
			var isActive = IsDefineActive(define.Name);
			if (wasActive != isActive) NeedsApplication = true;
			Changed.Invoke(this);
		}
		
		/// <summary>
		/// Removes all items from this defines list.
		/// </summary>
		/// <remarks>In Play mode this method only changes defines in the main list (<see cref="Defines.Main"/>),
		/// if the instance of this class is different from the main one.</remarks>
		/// <returns>Count of removed items from the defines list.</returns>
		public int Clear() {
			// Clearing an empty list returns 0 and does not throw in Play mode.
			if (_List == null || _List.Count <= 0) return 0;
			if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
			int count = this._List.Count;
			if (_RemovedDefines == null) _RemovedDefines = new List<string>(count);
			else _RemovedDefines.Capacity = _RemovedDefines.Count + count;
			var clearActive = false;
			foreach (var def in this._List) {
				// Re-application is needed if any removed define was active; built-in fallbacks
				// are not compared here.
				clearActive |= def.IsActive;
				def.Owner = null;
				_RemovedDefines.Add(def.Name);
				DetachEventHandlers(def);
			}
			// The list is cleared after the loop, since removing items inside the foreach would
			// invalidate the enumerator.
			this._List.Clear();
			_ClearAllDefinesCache();
			_UpdateLookupCache();
			if (clearActive) NeedsApplication = true;
			Changed.Invoke(this);
			return count;
		}
		
		/// <summary>
		/// Sorts the defines list alphabetically referencing their names.
		/// </summary>
		/// <remarks>In Play mode this method only changes defines in the main list (<see cref="Defines.Main"/>),
		/// if the instance of this class is different from the main one.</remarks>
		public void SortAlphabetically() {
			if (_List == null || _List.Count <= 0) return;
			if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
			// A new list instance replaces the old one; the order is stable for equal names and
			// uses the current culture's string comparison.
			_List = _List.OrderBy(d => d.Name).ToList();
			// Sorting always marks re-application, because the order of generated define strings
			// follows list order.
			NeedsApplication = true;
			_ClearAllDefinesCache();
			_UpdateLookupCache();
			Changed.Invoke(this);
		}

		/// <summary>
		/// Sorts the defines list by platform-specific defines in the current platform c nstant scope.
		/// </summary>
		/// <remarks>In Play mode this method only changes defines in the main list (<see cref="Defines.Main"/>),
		/// if the instance of this class is different from the main one.</remarks>
		public void SortByPlatformState(PlatformId platformId) {
			if (_List == null || _List.Count == 0) return;
			if (Application.isPlaying) Logger.ThrowException(this, "Changing the defines during Play mode is forbidden.");
			// Pseudo platforms are assumed to compare at or below None, so only real platforms are
			// accepted.
			if (platformId <= PlatformId.None) Logger.ThrowException(this, "Unsupported platform to sort by: {0}", platformId);
			// Enabled defines come first; OrderByDescending is stable, so the original order is
			// kept within each group.
			_List = _List.OrderByDescending(d => d.IsEnabled(BuildTypeId.Active, platformId)).ToList();
			NeedsApplication = true;
			_ClearAllDefinesCache();
			_UpdateLookupCache();
			Changed.Invoke(this);
		}
		
		/// <summary>
		/// Expands a pseudo build type ID (like <see cref="BuildTypeId.All"/>) to list of the actual build type IDs.
		/// </summary>
		/// <param name="buildTypeId">A target build type ID to expand. If a real build type id passed as a <paramref name="buildTypeId"/>,
		/// this method will return an array with that ID.</param>
		/// <returns>IDs of the actual build types that was filtered by the pseudo-ID.</returns>
		public IEnumerable<BuildTypeId> ExpandToBuildTypeIds(BuildTypeId buildTypeId) {
			var settings = DefinittoSettings.Instance;
			if (!settings) Logger.ThrowException(this, "System settings are not available. The installation may be corrupted. Try reloading Unity and reinstall Definitto if the issue persists.");
			if (buildTypeId == BuildTypeId.None) return Enumerable.Empty<BuildTypeId>();
			// All expands to every configured build type; Active becomes a single current ID, and
			// any real ID is returned as is.
			if (buildTypeId == BuildTypeId.All) return settings!.BuildTypesIds;
			if (buildTypeId == BuildTypeId.Active) return new[] { ActiveBuildTypeId };
			return new[] { buildTypeId };
		}

		/// <summary>
		/// Expands a pseudo build type ID (like <see cref="BuildTypeId.All"/>) to list of the actual build type IDs in the specified enumerable collection.
		/// </summary>
		/// <param name="buildTypeIds">A target build type IDs to expand.</param>
		/// <returns>IDs of the actual build types that was expanded from the source ones.</returns>
		public IEnumerable<BuildTypeId> ExpandToBuildTypeIds(IEnumerable<BuildTypeId> buildTypeIds) {
			var settings = DefinittoSettings.Instance;
			if (!settings) Logger.ThrowException(this, "System settings are not available. The installation may be corrupted. Try reloading Unity and reinstall Definitto if the issue persists.");
			// All anywhere in the input wins and returns every configured type; other entries are
			// dropped.
			if (buildTypeIds.Contains(BuildTypeId.All)) return settings!.BuildTypesIds;
			// The mapping is lazy, so ActiveBuildTypeId is read when the result is enumerated, not
			// when this method is called.
			if (buildTypeIds.Contains(BuildTypeId.Active)) return buildTypeIds.Select(b => b == BuildTypeId.Active ? ActiveBuildTypeId : b);
			return buildTypeIds;
		}

		/// <summary>
		/// Expands a pseudo build type ID (like <see cref="BuildTypeId.All"/>) to list of the actual build type IDs.
		/// </summary>
		/// <param name="buildCategoryId">A target build type Category ID to expand.</param>
		/// <returns>IDs of the actual build types that was expanded from the source Category ID.</returns>
		public IEnumerable<BuildTypeId> ExpandToBuildTypeIds(BuildCategoryId buildCategoryId) {
			var settings = DefinittoSettings.Instance;
			if (!settings) Logger.ThrowException(this, "System settings are not available. The installation may be corrupted. Try reloading Unity and reinstall Definitto if the issue persists.");
			if (buildCategoryId == BuildCategoryId.None) return Enumerable.Empty<BuildTypeId>();
			if (buildCategoryId == BuildCategoryId.All) return settings!.BuildTypesIds;
			// Active resolves to the category of the current build type, then expands to all build
			// types in that category.
			if (buildCategoryId == BuildCategoryId.Active) return settings!.GetBuildTypeIds(ActiveBuildCategoryId);
			return settings!.GetBuildTypeIds(buildCategoryId);
		}

		/// <summary>
		/// Expands a pseudo platform ID to list of the actual platform IDs.
		/// </summary>
		/// <param name="platformId">A target platform ID to expand. If a real platform id passed as a <paramref name="platformId"/>,
		/// this method will return an array with that ID.</param>
		/// <returns>IDs of the actual platforms that was expanded from the source one.</returns>
		public IEnumerable<PlatformId> ExpandToPlatformIds(PlatformId platformId) {
			var settings = DefinittoSettings.Instance;
			if (!settings) Logger.ThrowException(this, "System settings are not available. The installation may be corrupted. Try reloading Unity and reinstall Definitto if the issue persists.");
			if (platformId == PlatformId.None) return Enumerable.Empty<PlatformId>();
			// The same rules as for build types: None is empty, All is every configured platform,
			// and Active is the current platform.
			if (platformId == PlatformId.All) return settings!.PlatformIds;
			if (platformId == PlatformId.Active) return new[] { ActivePlatformId };
			return new[] { platformId };
		}

		/// <summary>
		/// Expands a pseudo platform ID to list of the actual platform IDs.
		/// </summary>
		/// <param name="platformTypes">A target platform IDs to expand.</param>
		/// <returns>IDs of the actual platforms that was expanded from the source ones.</returns>
		public IEnumerable<PlatformId> ExpandToPlatformIds(IEnumerable<PlatformId> platformTypes) {
			var settings = DefinittoSettings.Instance;
			if (!settings) Logger.ThrowException(this, "System settings are not available. The installation may be corrupted. Try reloading Unity and reinstall Definitto if the issue persists.");
			// All in the input returns every configured platform and drops the other entries.
			if (platformTypes.Contains(PlatformId.All)) return settings!.PlatformIds;
			// Lazy like the build type overload; the active platform is read when the result is
			// enumerated.
			if (platformTypes.Contains(PlatformId.Active)) return platformTypes.Select(p => p == PlatformId.Active ? ActivePlatformId : p);
			return platformTypes;
		}

		/// <summary>
		/// Expands a pseudo platform ID to list of the actual platform IDs.
		/// </summary>
		/// <param name="platformCategoryId">A target platform Category ID to expand.</param>
		/// <returns>IDs of the actual platforms that was expanded from the source Category ID.</returns>
		public IEnumerable<PlatformId> ExpandToPlatformIds(PlatformCategoryId platformCategoryId) {
			var settings = DefinittoSettings.Instance;
			if (!settings) Logger.ThrowException(this, "System settings are not available. The installation may be corrupted. Try reloading Unity and reinstall Definitto if the issue persists.");
			if (platformCategoryId == PlatformCategoryId.None) return Enumerable.Empty<PlatformId>();
			if (platformCategoryId == PlatformCategoryId.All) return settings!.PlatformIds;
			// Active resolves to the category of the current platform; if no active platform is
			// set, this resolves a None category after logging an error.
			if (platformCategoryId == PlatformCategoryId.Active) return settings!.GetPlatformIds(ActivePlatformCategoryId);
			return settings!.GetPlatformIds(platformCategoryId);
		}
	}
}
