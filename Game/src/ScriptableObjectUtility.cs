/*
 * Static helper with a generic CreateAsset restricted to ScriptableObject types.
 */
using UnityEngine;

public static class ScriptableObjectUtility
{
	public static void CreateAsset<T>() where T : ScriptableObject
	{}
}
