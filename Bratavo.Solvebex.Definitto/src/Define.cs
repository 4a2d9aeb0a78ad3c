using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Bratavo.Solvebex.Definitto
{
    /// <summary>
    /// Event fired whenever state of a build definition changes.
    /// </summary>
    [Serializable]
    public sealed class DefineEvent : UnityEvent<Define> { }

    /// <summary>
    /// Event fired whenever name of a build definition changes.
    /// </summary>
    [Serializable]
    public sealed class DefineNameEvent : UnityEvent<Define, string> { }

    /// <summary>
    /// Entry that describes the architecture and organization of C# build definitions.
    /// </summary>
    [Serializable]
    public sealed class Define : ISerializationCallbackReceiver
    {
		/// <summary>
		/// Scripting define symbol name.
		/// </summary>
		public const string NameProp = "_Name";

        #region Serialized

        [SerializeField]
        private string _Name;

        [SerializeField]
        private List<DefineState> _States;

        [SerializeField]
        private bool _IsMuted;

        #endregion

        #region Non-serialized

        /// <summary>
        /// Events are not serialized, so after deserialization these fields can be null; the lazy
        /// getters below rebuild them.
        /// </summary>
        [NonSerialized]
        private DefineStateEvent _StateChanged = new DefineStateEvent();

        [NonSerialized]
        private DefineNameEvent _NameChanged = new DefineNameEvent();

        [NonSerialized]
        private DefineEvent _IsMutedChanged = new DefineEvent();
        #endregion

        /// <summary>
        /// Creates a new instance of the define, owned by the given owner, with the given name.
        /// </summary>
        /// <param name="owner">Optional owner.</param>
        /// <param name="name">Optional name.</param>
        public Define(Defines owner, string name)
        {
            _Owner = owner;
            _Name = name;
        }

        /// <summary>
        /// Gets name of this build definition.
        /// </summary>
        public string Name { get { return _Name; } }

        /// <summary>
        /// Gets whether this build definition is muted.
        /// If muted, it may be displayed in grey color and is excluded from any queries.
        /// </summary>
        public bool IsMuted { get { return _IsMuted; } }

        /// <summary>
        /// Gets unity event invoked when state of the define changes.
        /// State of the default event, or event with no callbacks, is always an empty instance.
        /// </summary>
        public DefineStateEvent StateChanged
        {
            // Recreates the event when deserialization left the field null, so callers never get
            // null.
            get
            {
                if (_StateChanged != null)
                    return _StateChanged;
                return _StateChanged = new DefineStateEvent();
            }
        }

        /// <summary>
        /// Gets unity event invoked when name of the define changes.
        /// State of the default event, or event with no callbacks, is always an empty instance.
        /// </summary>
        public DefineNameEvent NameChanged
        {
            get
            {
                if (_NameChanged != null)
                    return _NameChanged;
                return _NameChanged = new DefineNameEvent();
            }
        }

        /// <summary>
        /// Gets unity event invoked when muted state of the define changes.
        /// State of the default event, or event with no callbacks, is always an empty instance.
        /// </summary>
        public DefineEvent IsMutedChanged
        {
            get
            {
                if (_IsMutedChanged != null)
                    return _IsMutedChanged;
                return _IsMutedChanged = new DefineEvent();
            }
        }

        /// <summary>
        /// Gets the owner of this build definition. Owner may be null.
        /// </summary>
        public Defines Owner
        {
            get { return _Owner; }
            // An owner can be set once and cleared, but not replaced by another owner without
            // clearing first.
            internal set
            {
                if (value == _Owner)
                    return;
                // Reassigning to a different non-null owner is refused with a logged error, and
                // the old owner is kept.
                if (value != null && _Owner != null)
                {
                    Logger.Error("The owner is already set to '{0}'.", _Owner.name);
                    return;
                }
                _Owner = value;
            }
        }

        /// <summary>
        /// Checks whether the given scripting define symbol name is valid according to
        /// <see href="http://docs.unity3d.com/ScriptReference/BuildTargetGroup.html">Unity conventions</see>.
        /// </summary>
        /// <param name="name">A string to be checked.</param>
        /// <returns>true if the name is a valid one, otherwise false.</returns>
        public static bool IsNameValid(string name)
        {
            return Validator.IsDefineNameValid(name);
        }

        /// <summary>
        /// Checks if this build definition symbol instance is valid within its owner. This operation is cached.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // The cache is filled only when an owner exists, so a define without an owner is
                // checked again on every call.
                if (_IsValidCache != null)
                    return (bool)_IsValidCache;

                if (_Owner == null)
                    return false;

                bool validName = IsNameValid(_Name);
                if (!validName)
                    return (bool)(_IsValidCache = false);

                // A name is valid only if it is unique in the owner; another define with the same
                // name makes both invalid.
                var found = _Owner.Find(_Name, false);
                if (found != null && found != this)
                    return (bool)(_IsValidCache = false);

                return (bool)(_IsValidCache = true);
            }
        }

        /// <summary>
        /// Gets whether this define is a built in define. This operation is cached.
        /// </summary>
        public bool IsBuiltIn
        {
            get
            {
                // The cache is not filled when settings or the built-in list are missing, so the
                // check runs again once they appear.
                if (_IsBuiltInCache != null)
                    return (bool)_IsBuiltInCache;

                var settings = DefinittoSettings.Instance;
                if (!settings)
                {
                    Logger.Error(_Owner, "System settings are not available. The installation may be corrupted. " +
                        "Try reloading Unity and reinstall Definitto if the issue persists.");
                    return false;
                }

                if (!settings.BuiltInDefines)
                    return false;

                // Defines owned by the built-in list itself are never counted as built in, which
                // keeps them from looking themselves up.
                if (_Owner.IsBuiltIn)
                    return false;

                return (bool)(_IsBuiltInCache = settings.BuiltInDefines.Contains(_Name, false));
            }
        }

        /// <summary>
        /// Clears cached <see cref="IsActive"/>, <see cref="IsValid"/> and <see cref="IsBuiltIn"/> properties.
        /// </summary>
        public void ClearCache()
        {
            // Must be called after a rename, an owner change or a change to the built-in list, or
            // stale results are returned.
            _IsValidCache = null;
            _IsBuiltInCache = null;
            if (_IsEnabledCache != null)
                _IsEnabledCache.Clear();
        }

        /// <summary>
        /// Check whether this build definition is currently enabled for the active <see cref="Defines.ActiveBuildTypeId"/>
        /// and <see cref="Defines.ActivePlatformId"/>. This is the equivalent of the following call:
        /// <code>
        /// var state = this.
        /// defines.IsEnabled(defines.ActiveBuildTypeId,
        ///                     defines.ActivePlatformId);
        /// </code>
        /// Here <em>defines</em> refer to bearer.
        /// </summary>
        public bool IsActive
        {
            get
            {
                // Without an owner the active build type and platform cannot be resolved.
                if (!_Owner)
                    return false;
                return IsEnabled(BuildTypeId.Active, PlatformId.Active);
            }
        }

        /// <summary>
        /// Works on lists already expanded to concrete identifiers. The "All" policy needs a state
        /// for every pair; "Any" needs at least one. An empty list makes "All" true and "Any"
        /// false.
        /// </summary>
        private bool _DoGetEnabled(
            IEnumerable<BuildTypeId> buildTypeIds,
            IEnumerable<PlatformId> platformTypes,
            AggregationPolicy policy = AggregationPolicy.All,
            bool raw = false)
        {
            var settings = DefinittoSettings.Instance;
			if (!settings)
			{
				Logger.Error(_Owner, "System settings are not available. The installation may be corrupted. " +
					"Try reloading Unity and reinstall Definitto if the issue persists.");
				return false;
			}

			if (!_Owner)
				return false;

            // Callers have usually checked this already; it is repeated because this method is
            // also reached directly from _DoSetEnabled.
            if (!raw)
            {
                if (IsMuted || !IsValid)
                    return false;
            }

            // A built-in define that is enabled in the built-in list counts as enabled even with
            // no local states.
            if (IsBuiltIn)
            {
                if (settings.BuiltInDefines[_Name].IsEnabled(buildTypeIds, platformTypes, policy, false))
                    return true;
            }

            if (_States == null || _States.Count == 0)
                return false;

            // Any other policy value returns false.
            if (policy == AggregationPolicy.All)
                return buildTypeIds.All((bti) => platformTypes.All((pt) => _States.Any((st) => st.Matches(bti, pt))));
            else if (policy == AggregationPolicy.Any)
                return buildTypeIds.Any((bti) => platformTypes.Any((pt) => _States.Any((st) => st.Matches(bti, pt))));

            return false;
        }


        /// <summary>
        /// Checks whether this build definition is enabled for the given platform type. 
        /// </summary>
        /// <param name="buildTypeIds">The build type identifiers.</param>
        /// <param name="platformTypes">The platform type or special platform type.</param>
        /// <param name="policy">Search policy.</param>
		///	<param name="raw">Whether to disregard validity and muted state.</param>
        /// <returns>
        /// <c>true</c> if this build definition is enabled; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEnabled(
            IEnumerable<BuildTypeId> buildTypeIds,
            IEnumerable<PlatformId> platformTypes,
            AggregationPolicy policy = AggregationPolicy.All,
			bool raw = false)
        {
            if (_Owner == null)
                return false;
            if (!raw) 
            {
                if (IsMuted || !IsValid)
                    return false;
            }
            // Build types and platforms are expanded through the owner, so special or category
            // identifiers become concrete lists first.
            return _DoGetEnabled(_Owner.ExpandToBuildTypeIds(buildTypeIds), _Owner.ExpandToPlatformIds(platformTypes), policy, raw);
        }

        /// <summary>
        /// Checks whether this build definition is enabled for the given platform type and specific build type. 
        /// </summary>
        /// <param name="buildTypeId">The identifier of the build type.</param>
        /// <param name="platformId">The platform type or special platform type.</param>
        /// <param name="policy">Search policy.</param>
		///	<param name="raw">Whether to disregard validity and muted state.</param>
        /// <returns>
        /// <c>true</c> if it is enabled; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEnabled(
            BuildTypeId buildTypeId,
            PlatformId platformId,
            AggregationPolicy policy = AggregationPolicy.All,
			bool raw = false)
        {
            if (_Owner == null)
                return false;

            if (!raw)
            {
                if (IsMuted || !IsValid)
                    return false;
            }

            // The special "Active" values become the owner's current build type and platform
            // before any range checks run.
            if (buildTypeId == BuildTypeId.Active)
                buildTypeId = _Owner.ActiveBuildTypeId;
            if (platformId == PlatformId.Active)
                platformId = _Owner.ActivePlatformId;

            if (buildTypeId == BuildTypeId.None || platformId == PlatformId.None)
                return false;

            // Only concrete positive pairs are cached. Special negative values go through
            // expansion instead.
            if (buildTypeId > 0 && platformId > 0)
            {
                if (_IsEnabledCache == null)
                    _IsEnabledCache = new Dictionary<int, bool>(32);

                bool value;
                // The key packs build type into the high 16 bits and platform into the low 16
                // bits; for example build type 3 and platform 5 give 0x30005. Identifiers above
                // 0xFFFF would overlap.
                if (_IsEnabledCache.TryGetValue(((int)buildTypeId << 0x10) | (int)platformId, out value))
                    return value;

                // In the cached path the policy and raw flag are ignored, since one pair needs no
                // aggregation.
                value = (_States != null && (_States.Any((st) => st.Matches(buildTypeId, platformId))))
                    || (IsBuiltIn && DefinittoSettings.Instance.BuiltInDefines.IsDefineEnabled(_Name, buildTypeId, platformId, AggregationPolicy.All, false, false));

                // Cached entries are dropped one by one when state changes, or all at once by
                // ClearCache.
                _IsEnabledCache[((int)buildTypeId << 0x10) | (int)platformId] = value;
                return value;
            }
            else
                return _DoGetEnabled(_Owner.ExpandToBuildTypeIds(buildTypeId), _Owner.ExpandToPlatformIds(platformId), policy, raw);
        }

        /// <summary>
        /// Checks whether this build definition is enabled for the given platform type and specific build type. 
        /// </summary>
        /// <param name="buildCategoryId">The identifier of the build category.</param>
        /// <param name="platformId">The platform type or special platform type.</param>
        /// <param name="policy">Search policy.</param>
		///	<param name="raw">Whether to disregard validity and muted state.</param>
        /// <returns>
        /// 	<c>true</c> if it is enabled; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEnabled(
            BuildCategoryId buildCategoryId,
            PlatformId platformId,
            AggregationPolicy policy = AggregationPolicy.All,
			bool raw = false)
        {
            // Unlike the build type overload, this one logs a missing owner, because category
            // queries should always have one.
            if (!DefinittoSettings.Instance)
            {
                Logger.Error(_Owner, "System settings are not available. The installation may be corrupted. " +
                    "Try reloading Unity and reinstall Definitto if the issue persists.");
                return false;
            }
            if (_Owner == null)
            {
                Logger.Error("Can't query define '{0}' without an owner.", _Name);
                return false;                
            }
            if (!raw)
            {
                if (IsMuted || !IsValid)
                    return false;
            }
            return _DoGetEnabled(_Owner.ExpandToBuildTypeIds(buildCategoryId), _Owner.ExpandToPlatformIds(platformId), policy, raw);
        }

        /// <summary>
        /// Checks whether this build definition is enabled for the given platform type category and specific build type.
        /// </summary>
        /// <param name="buildTypeId">The identifier of the build type.</param>
        /// <param name="platformCategoryId">The platform type category.</param>
        /// <param name="policy">Search policy.</param>
		///	<param name="raw">Whether to disregard validity and muted state.</param>
        /// <returns>
        /// 	<c>true</c> if it is enabled; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEnabled(
            BuildTypeId buildTypeId,
            PlatformCategoryId platformCategoryId,
            AggregationPolicy policy = AggregationPolicy.All,
			bool raw = false)
        {
            if (!DefinittoSettings.Instance)
            {
                Logger.Error(_Owner, "System settings are not available. The installation may be corrupted. " +
                    "Try reloading Unity and reinstall Definitto if the issue persists.");
                return false;
            }
            if (_Owner == null)
            {
                Logger.Error("Can't query define '{0}' without an owner.", _Name);
                return false;
            }
            if (!raw)
            {
                if (IsMuted || !IsValid)
                    return false;
            }
            return _DoGetEnabled(_Owner.ExpandToBuildTypeIds(buildTypeId), _Owner.ExpandToPlatformIds(platformCategoryId), policy, raw);
        }

        /// <summary>
        /// Checks whether this build definition is enabled for the given platform type category and build type category.
        /// </summary>
        /// <param name="buildCategoryId">The identifier of the build category.</param>
        /// <param name="platformCategoryId">The platform category.</param>
        /// <param name="policy">Search policy.</param>
		///	<param name="raw">Whether to disregard validity and muted state.</param>
        /// <returns>
        /// 	<c>true</c> if it is enabled; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEnabled(
            BuildCategoryId buildCategoryId,
            PlatformCategoryId platformCategoryId,
            AggregationPolicy policy = AggregationPolicy.All,
			bool raw = false)
        {
            if (!DefinittoSettings.Instance)
            {
                Logger.Error(_Owner, "System settings are not available. The installation may be corrupted. " +
                    "Try reloading Unity and reinstall Definitto if the issue persists.");
                return false;
            }
            if (_Owner == null)
            {
                Logger.Error("Can't query define '{0}' without an owner.", _Name);
                return false;
            }
            if (!raw)
            {
                if (IsMuted || !IsValid)
                    return false;
            }
            return _DoGetEnabled(
                _Owner.ExpandToBuildTypeIds(buildCategoryId), 
                _Owner.ExpandToPlatformIds(platformCategoryId), 
                policy,
                raw);
        }

        /// <summary>
        /// Not serialized; the owning container must set it again after loading, or every query
        /// returns false.
        /// </summary>
        [NonSerialized]
        private Defines _Owner;

        [NonSerialized]
        private bool? _IsValidCache = null;
        [NonSerialized]
        private bool? _IsBuiltInCache = null;
        [NonSerialized]
        private Dictionary<int, bool> _IsEnabledCache = null;

        /// <summary>
        /// Returns true if this build definition is enabled for the build type and platform specified.
        /// If that's the case, the define may be removed from the bearer instance.
        /// </summary>
        /// <param name="buildTypeId">Exact build type.</param>
        /// <param name="platformId">Exact platform type. Is allowed to be <see cref="PlatformId.Active"/>.</param>
		///	<param name="raw">Whether to disregard validity and muted state.</param>
        public bool CanBeDisabled(BuildTypeId buildTypeId, PlatformId platformId, bool raw = false)
        {
            var settings = DefinittoSettings.Instance;
            if (!settings)
            {
                Logger.Error(_Owner, "System settings are not available. The installation may be corrupted. " +
                    "Try reloading Unity and reinstall Definitto if the issue persists.");
                return false;
            }
            
            if (_Owner == null)
                return false;

            // Replace activeBuildTypeId/targetGroup with IDs.
            if (buildTypeId == BuildTypeId.Active)
                buildTypeId = _Owner.ActiveBuildTypeId;
            else if (buildTypeId == BuildTypeId.All)
            {
                Logger.Error(_Owner, "Unsupported build type: '{0}' " +
                    "Please, ask/vote for features at https://forum.example", buildTypeId);
                return false;
            }

            if (platformId == PlatformId.Active)
                platformId = _Owner.ActivePlatformId;
            else if (platformId == PlatformId.All)
            {
                Logger.Error(_Owner, "Unsupported platform: '{0}' " +
                    "Please, ask/vote for features at https://forum.example", platformId);
                return false;
            }

            if (buildTypeId == BuildTypeId.None || platformId == PlatformId.None)
                return false;

            // Check if the define is really active.
            if (!IsEnabled(buildTypeId, platformId, raw: raw))
                return false;

            // A state that comes from the built-in list cannot be removed locally, so such a pair
            // is reported as not removable.
            if (IsBuiltIn && settings.BuiltInDefines.IsDefineEnabled(_Name, buildTypeId, platformId, AggregationPolicy.All, false, false))
                return false;

            // Check if the define isn't muted or isn't invalid.
            if (!raw)
            {
                if (IsMuted || !IsValid)
                    return false;
            }

            return true;
        }

        private void _DoSetEnabled(
            IEnumerable<BuildTypeId> buildTypeIds,
            IEnumerable<PlatformId> platformIds,
            bool enabled = true,
            bool raw = false)
        {
            if (!raw)
            {
                if (IsMuted)
                    throw new InvalidOperationException(string.Format("[Definitto] Changing the states of muted define {0} is not allowed.", this.Name));
                if (!IsValid)
                    throw new InvalidOperationException(string.Format("[Definitto] Changing the states of invalid define {0} is not allowed.", this.Name));
            }

            // Returns early if every pair is already enabled, or when disabling and no pair is
            // enabled, so no events fire.
            if (enabled && _DoGetEnabled(buildTypeIds, platformIds, raw: raw))
                return;
            if (!enabled && !_DoGetEnabled(buildTypeIds, platformIds, AggregationPolicy.Any, raw))
                return;

            var settings = DefinittoSettings.Instance;
			if (!settings)
			{
				Logger.Error(_Owner, "System settings are not available. The installation may be corrupted. " +
					"Try reloading Unity and reinstall Definitto if the issue persists.");
				return;
			}

            // Compute new states
            foreach (var buildTypeId in buildTypeIds)
            {
                if (buildTypeId == BuildTypeId.None)
                    continue;

                foreach (var platformId in platformIds)
                {
                    if (platformId == PlatformId.None)
                        continue;

                    // This calls the cached single-pair IsEnabled, so the cache entry must be
                    // removed below after each change.
                    if (IsEnabled(buildTypeId, platformId, raw: raw) != enabled)
                    {
                        if (!enabled)
                        {
                            if (!CanBeDisabled(buildTypeId, platformId, raw) || _States == null || _States.Count == 0)
                                continue;

                            // The play mode check comes after the no-op checks, so requests that
                            // change nothing still work in play mode.
                            if (Application.isPlaying)
                                Logger.ThrowException(_Owner, "Changing the defines during Play mode is forbidden.");
                            // If no local state matched, nothing changed and no event is raised.
                            if (0 == _States.RemoveAll((s) => s.Matches(buildTypeId, platformId)))
                                continue;
                        }
                        else
                        {
                            // The list is created on demand. An existing matching state is skipped
                            // so no duplicate is added.
                            if (_States == null)
                                _States = new List<DefineState>(1);
                            else if (_States.Any((s) => s.Matches(buildTypeId, platformId)))
                                continue;

                            if (Application.isPlaying)
                                Logger.ThrowException(_Owner, "Changing the defines during Play mode is forbidden.");
                            // The new state gets this define as its owner, the same link
                            // OnAfterDeserialize sets up on load.
                            _States.Add(new DefineState(this, buildTypeId, platformId));
                        }
                        
                        // Only the changed pair's entry is removed, and it is removed before the
                        // event fires so handlers read the new value.
                        if (_IsEnabledCache != null)
                            _IsEnabledCache.Remove(((int)buildTypeId << 0x10) | (int)platformId);

                        StateChanged.Invoke(this, buildTypeId, platformId);
                    }
                }
            }
        }

        /// <summary>
        /// Sets enabled state of this build definition for the specified build type and platform.
        /// </summary>
        /// <param name="buildTypeId">Specific build type.</param>
        /// <param name="platformType">Specific platform type or special platform type.</param>
        /// <param name="enabled">Whether the define is enabled.</param>
		///	<param name="raw">Whether to disregard validity and muted state.</param>
        public void SetEnabled(BuildTypeId buildTypeId, PlatformId platformType, bool enabled = true, bool raw = false)
        {
            // With no owner the expansion below cannot run; this overload throws where the others
            // only log.
            if (_Owner == null)
                Logger.ThrowException("Can't enable or disable define '{0}' without an owner.", _Name);

            _DoSetEnabled(_Owner.ExpandToBuildTypeIds(buildTypeId), _Owner.ExpandToPlatformIds(platformType), enabled, raw);
        }

        /// <summary>
        /// Sets enabled state of this build definition for the specified build type category and platform.
        /// </summary>
        /// <param name="buildCategoryId">Specific build type category.</param>
        /// <param name="platformId">Specific platform type or special platform type.</param>
        /// <param name="enabled">Whether the define is enabled.</param>
		///	<param name="raw">Whether to disregard validity and muted state.</param>
        public void SetEnabled(BuildCategoryId buildCategoryId, PlatformId platformId, bool enabled = true, bool raw = false)
        {
            if (!DefinittoSettings.Instance)
            {
                Logger.Error(_Owner, "System settings are not available. The installation may be corrupted. " +
                    "Try reloading Unity and reinstall Definitto if the issue persists.");
                return;
            }

            if (_Owner == null)
            {
                Logger.Error("Can't enable or disable define '{0}' without an owner.", _Name);
                return;                
            }

            // Category "None" is rejected here; the build type overload passes "None" on, and the
            // loop then skips it.
            if (buildCategoryId == BuildCategoryId.None)
            {
                Logger.Error(_Owner, "Invalid build category: {0}", buildCategoryId);
                return;
            }

            _DoSetEnabled(_Owner.ExpandToBuildTypeIds(buildCategoryId), _Owner.ExpandToPlatformIds(platformId), enabled, raw);
        }

        /// <summary>
        /// Sets enabled state of this build definition for the specified build type and platform category.
        /// </summary>
        /// <param name="buildTypeId">Specific build type.</param>
        /// <param name="platformCategoryId">Specific platform type category.</param>
        /// <param name="enabled">Whether the define is enabled.</param>
		///	<param name="raw">Whether to disregard validity and muted state.</param>
        public void SetEnabled(BuildTypeId buildTypeId, PlatformCategoryId platformCategoryId, bool enabled = true, bool raw = false)
        {
            if (!DefinittoSettings.Instance)
            {
                Logger.Error(_Owner, "System settings are not available. The installation may be corrupted. " +
                    "Try reloading Unity and reinstall Definitto if the issue persists.");
                return;
            }

            if (_Owner == null)
            {
                Logger.Error("Can't enable or disable define '{0}' without an owner.", _Name);
                return;
            }

            if (platformCategoryId == PlatformCategoryId.None)
            {
                Logger.Error(_Owner, "Invalid platform category: {0}", platformCategoryId);
                return;
            }

            _DoSetEnabled(_Owner.ExpandToBuildTypeIds(buildTypeId), _Owner.ExpandToPlatformIds(platformCategoryId), enabled, raw);
        }

        /// <summary>
        /// Sets enabled state of this build definition for the specified build type and platform categories.
        /// </summary>
        /// <param name="buildCategoryId">Specific build type category.</param>
        /// <param name="platformCategoryId">Specific platform type category.</param>
        /// <param name="enabled">Whether the define is enabled.</param>
		///	<param name="raw">Whether to disregard validity and muted state.</param>
        public void SetEnabled(BuildCategoryId buildCategoryId, PlatformCategoryId platformCategoryId, bool enabled = true, bool raw = false)
        {
            if (!DefinittoSettings.Instance)
            {
                Logger.Error(_Owner, "System settings are not available. The installation may be corrupted. " +
                    "Try reloading Unity and reinstall Definitto if the issue persists.");
                return;
            }

            if (_Owner == null)
            {
                Logger.Error("Can't enable or disable define '{0}' without an owner.", _Name);
                return;
            }

            if (buildCategoryId == BuildCategoryId.None)
            {
                Logger.Error(_Owner, "Invalid build category: {0}", buildCategoryId);
                return;
            }

            if (platformCategoryId == PlatformCategoryId.None)
            {
                Logger.Error(_Owner, "Invalid platform category: {0}", platformCategoryId);
                return;
            }

            _DoSetEnabled(_Owner.ExpandToBuildTypeIds(buildCategoryId), _Owner.ExpandToPlatformIds(platformCategoryId), enabled, raw);
        }

        #region ISerializationCallbackReceiver implementation

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
        }

        /// <summary>
        /// Define states are serialized without a back-reference, so their owner is set again after
        /// each load.
        /// </summary>
        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            if (_States != null)
                foreach (var state in _States)
                    state.Owner = this;
        }

        #endregion
    }
}
