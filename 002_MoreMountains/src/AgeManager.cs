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
