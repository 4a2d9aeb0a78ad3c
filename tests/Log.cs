using System;
using System.IO;

/// <summary>
/// What the engine stand-in's console printed while an action ran.
/// </summary>
static class Log
{
    public static (string output, string errors) Capture(Action action)
    {
        var (output, errors) = (new StringWriter(), new StringWriter());
        var (oldOutput, oldErrors) = (Console.Out, Console.Error);
        Console.SetOut(output);
        Console.SetError(errors);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(oldOutput);
            Console.SetError(oldErrors);
        }
        return (output.ToString(), errors.ToString());
    }
}
