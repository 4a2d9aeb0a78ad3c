using System;
using UnityEngine;

namespace Bratavo.Solvebex.Definitto
{
    /// <summary>
    /// Serializable-only structure that pairs a define and state filters.
    /// </summary>
    [Serializable]
    public sealed class DefineState
    {
		[SerializeField]
		private BuildTypeId _BuildTypeId;
		[SerializeField]
		private PlatformId _PlatformId;

		/// <summary>
		/// The owner is not serialized, so after loading it stays null until Owner is set, and
		/// until then an Active filter never matches.
		/// </summary>
		[NonSerialized]
		private Define _Owner;

		/// <summary>
		/// Initializes a new instance of <see cref="DefineState"/>.
		/// </summary>
		/// <param name="owner">An owner of this instance.</param>
		/// <param name="buildType">A build type.</param>
		/// <param name="platform">A platform.</param>
		/// <exception cref="Exception">
		/// <paramref name="owner"/> is '<c>null</c>'.
		/// - or -
		/// <paramref name="buildType"/> is not defined.
		/// - or -
		/// <paramref name="platform"/> is not defined.
		/// </exception>
		internal DefineState(Define owner, BuildTypeId buildType, PlatformId platform)
		{
			// Checking arguments
			if (owner == null)
				Logger.ThrowException("The owner must not be a 'null'.");
			// Rejecting values of zero or below excludes None (0) and the filter values All (-2)
			// and Active (-1), so a state built here always names one concrete build type.
			// Deserialized states can still hold All or Active, which Matches handles.
			if (buildType <= 0)
				Logger.ThrowException("Invalid build type: {0}", buildType);
			if (platform <= 0)
				Logger.ThrowException("Invalid platform: {0}", platform);
			
			// Settings
			_Owner = owner;
			_BuildTypeId = buildType;
			_PlatformId = platform;
		}

		/// <summary>
		/// Internal access to the owner setter.
		/// </summary>
		internal Define Owner
		{
			// The owner may only go from null to an owner or back to null. Moving straight to a
			// different owner logs an error and keeps the current one, so detach first by
			// assigning null.
			set
			{
				// Assigned yet or no changes?
				if (value == _Owner)
					return;
				
				// Already assigned to another owner?
				if (value != null && _Owner != null)
				{
					Logger.Error("The owner is already set to '{0}'.", _Owner.Name);
					return;
				}
				
				// It's ok to assign the owner
				_Owner = value;
			}
		}

		/// <summary>
		/// Determines whether a specified build type matches filter.
		/// </summary>
		/// <param name="buildTypeId">The build type to test against.</param>
		/// <returns>
		/// <c>true</c> if <paramref name="buildTypeId"/> passes valid filter.
		/// </returns>
		public bool Matches(BuildTypeId buildTypeId)
		{
			// Same build type?
			if (buildTypeId == _BuildTypeId)
				return true;
			
			// Pass all build types?
			if (_BuildTypeId == BuildTypeId.All)
				return true;
			
			// Filter on active build type and the given build type matches active build type?
			if (_BuildTypeId == BuildTypeId.Active &&
				_Owner != null &&
				_Owner.Owner != null &&
				_Owner.Owner.ActiveBuildTypeId == buildTypeId)
				return true;
			
			// The build type does not match the filter
			return false;
		}

		/// <summary>
		/// Determines whether a specified platform matches filter.
		/// </summary>
		/// <param name="platform">The platform to test against.</param>
		/// <returns>
		/// <c>true</c> if <paramref name="platform"/> passes valid filter.
		/// </returns>
		public bool Matches(PlatformId platform)
		{
			// Same platform?
			if (platform == _PlatformId)
				return true;
			
			// Pass all platforms?
			if (_PlatformId == PlatformId.All)
				return true;
			
			// Filter on active platform and the given platform matches active platform?
			if (_PlatformId == PlatformId.Active &&
				_Owner != null &&
				_Owner.Owner != null &&
				_Owner.Owner.ActivePlatformId == platform)
				return true;
			
			// The platform does not match the filter
			return false;
		}

		/// <summary>
		/// Determines whether the given build type and platform match this state.
		/// </summary>
		/// <param name="buildTypeId">The build type.</param>
		/// <param name="platformId">The platform.</param>
		/// <returns>
		/// <c>true</c> if both <paramref name="buildTypeId"/> and
		/// <paramref name="platformId"/> match this state.
		/// </returns>
		public bool Matches(BuildTypeId buildTypeId, PlatformId platformId)
		{
			// Both filters must pass. For example, a state with All build types and the Windows
			// platform matches (Release, Windows) but not (Release, Linux).
			return Matches(buildTypeId) && Matches(platformId);
		}
    }
}
