/*
 * Formats a message with string.Format and hands it to the engine console at log, warning or error
 * level.
 */
using UnityEngine;

namespace ZENDATRADebug
{
}

/// <summary>
/// Formatted messages to the console.
/// </summary>
public static class ZENDATRALog
{
	/// <summary>
	/// A format holding {0} with no args throws FormatException before anything is logged, and the
	/// same holds for Warning and Error.
	/// </summary>
	public static void Log(string format, params object[] args)
	{
		Debug.Log(string.Format(format, args));
	}

	public static void Warning(string format, params object[] args)
	{
		Debug.LogWarning(string.Format(format, args));
	}

	public static void Error(string format, params object[] args)
	{
		Debug.LogError(string.Format(format, args));
	}
}
