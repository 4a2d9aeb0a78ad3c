using ZENDATRADebug;
using MoreMountains.Tools;
using UnityEngine;

public enum AgeChangeResponses
{
	AgeChangeSuccess,
	SameAgeNoChanges,
	AgeChangeError
}

public enum AgeSwitchMode
{
	Toggle      = 0,
	Chronological = 10,
	EnumDeclaration = 50
}

/// <summary>
/// Unity serializes enums by integer value, so inserting an age before the end shifts stored
/// choices.
/// </summary>
[System.Serializable]
public enum Ages
{
	Present,
	Bourbon,
	Pompeii,
	Egypt
}

/// <summary>
/// Whether the age may be switched, and the sound of the current floor type.
/// </summary>
public class AgeManager : MonoBehaviour
{
	public bool canSwitchAge;
	public string currentFloorTypeSoundName;
	public float currentFloorTypeSoundVolume = 1f;

	public static string CurrentFloorTypeSoundName()
	{
		return PersistentSingleton<AgeManager>.Instance.currentFloorTypeSoundName;
	}

	public static float CurrentFloorTypeSoundVolume()
	{
		return PersistentSingleton<AgeManager>.Instance.currentFloorTypeSoundVolume;
	}
}
