using System;
using UnityEngine;

namespace Bratavo.Solvebex.Definitto
{
    /// <summary>
    /// Shortcut methods to write log messages in Unity.
    /// All methods in this class are a simple wrapping for throwing exceptions
    /// and using <see cref="Debug.LogError(object)"/>,
    /// <see cref="Debug.LogErrorFormat(string, object[])"/>, or similar Debug
    /// class' methods. Each time a log message is printed, the tag '[Definitto]'
    /// is added at the beginning, so it's easy to locate odd behaviours and
    /// filter such messages in the console.
    /// </summary>
    public static class Logger
    {
		/// <summary>
		/// Prints a warning message.
		/// </summary>
		/// <param name="message">The message.</param>
		public static void Warning(string message)
		{
			Debug.LogWarning("[Definitto] " + message);
		}
		
		/// <summary>
		/// Prints an error message.
		/// </summary>
		/// <param name="message">The message.</param>
		public static void Error(string message)
		{
			Debug.LogError("[Definitto] " + message);
		}
		
		/// <summary>
		/// Prints an error message.
		/// </summary>
		/// <param name="context">A context in which error happened.</param>
		/// <param name="message">The message.</param>
		public static void Error(UnityEngine.Object context, string message)
		{
			Debug.LogError("[Definitto] " + message, context);
		}
		
		/// <summary>
		/// Prints a formatted error message.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <param name="args">The arguments.</param>
		public static void Error(string format, params object[] args)
		{
			// The tag becomes part of the format string, so any literal braces in the message must
			// be escaped.
			Debug.LogErrorFormat("[Definitto] " + format, args);
		}
		
		/// <summary>
		/// Prints a formatted error message.
		/// </summary>
		/// <param name="context">A context in which error happened.</param>
		/// <param name="format">The format.</param>
		/// <param name="args">The arguments.</param>
		public static void Error(UnityEngine.Object context, string format, params object[] args)
		{
			// The context object lets the console entry select that object when clicked.
			Debug.LogErrorFormat(context, "[Definitto] " + format, args);
		}
		
		/// <summary>
		/// Prints an error message and raises the exception.
		/// </summary>
		/// <param name="message">The message and the exception.</param>
		/// <exception cref="Exception">The message.</exception>
		public static void ThrowException(string message)
		{
			// The tag is added before the exception is built, so both the console entry and the
			// thrown message carry it.
			message = "[Definitto] " + message;
			// The method is declared void yet always throws, so the compiler still treats code
			// after a call to it as reachable.
			var exception = new Exception(message);
			// The exception is logged before it is thrown, so it reaches the console even if a
			// caller catches it.
			Debug.LogException(exception);
			throw exception;
		}
		
		/// <summary>
		/// Prints an error message and raises the exception.
		/// </summary>
		/// <param name="context">A context in which error happened.</param>
		/// <param name="message">The message and the exception.</param>
		/// <exception cref="Exception">The message.</exception>
		public static void ThrowException(UnityEngine.Object context, string message)
		{
			message = "[Definitto] " + message;
			var exception = new Exception(message);
			Debug.LogException(exception, context);
			throw exception;
		}
		
		/// <summary>
		/// Prints a formatted error message and raises the exception.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <param name="args">The arguments for the format and the exception.</param>
		/// <exception cref="Exception">The formatted message.</exception>
		public static void ThrowException(string format, params object[] args)
		{
			// If the format and args do not agree, string.Format throws FormatException before
			// anything is logged.
			var exception = new Exception("[Definitto] " + string.Format(format, args));
			Debug.LogException(exception);
			throw exception;
		}
		
		/// <summary>
		/// Prints a formatted error message and raises the exception.
		/// </summary>
		/// <param name="context">A context in which error happened.</param>
		/// <param name="format">The format.</param>
		/// <param name="args">The arguments for the format and the exception.</param>
		/// <exception cref="Exception">The formatted message.</exception>
		public static void ThrowException(UnityEngine.Object context, string format, params object[] args)
		{
			var exception = new Exception("[Definitto] " + string.Format(format, args));
			Debug.LogException(exception, context);
			throw exception;
		}
    }
}
