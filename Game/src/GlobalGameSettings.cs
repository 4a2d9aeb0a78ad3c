using PixelCrushers.DialogueSystem;
using UnityEngine;

/// <summary>
/// Game-wide settings, loaded once from Resources: the localized text table and the prefabs of the
/// global game objects.
/// </summary>
public class GlobalGameSettings : ScriptableObject
{
	public const string ResourcePath = "GlobalGameSettings";

	private static GlobalGameSettings instance;

	public LocalizationTable globalLocalizedTextTable;
	public GameObject globalGameManagers;
	public GameObject globalCamera;
	public GameObject globalUICamera;

	public static GlobalGameSettings Instance
	{
		get
		{
			if (instance == null)
				instance = Resources.Load<GlobalGameSettings>(ResourcePath);
			return instance;
		}
	}
}
