// The host's part: what the engine and its editor would do to start the scripts, and no more.
using System;
using Bratavo.Solvebex.Definitto;

static class Program
{
    static void Main()
    {
        RunDefines();
    }

    /// <summary>Part 001: the main defines list of the project, edited as the editor would.</summary>
    static void RunDefines()
    {
        var defines = Defines.Main;
        Console.WriteLine($"Active build type: {defines.ActiveBuildTypeId} ({defines.ActiveBuildCategoryId}), " +
                          $"platform: {defines.ActivePlatformId} ({defines.ActivePlatformCategoryId})");
        PrintDefines("Loaded", defines);

        defines.SetDefineActive("SHOW_FPS");
        PrintDefines("Enabled SHOW_FPS", defines);

        defines.ActiveBuildCategoryId = BuildCategoryId.Release;
        PrintDefines("Build category Release", defines);

        defines.ActiveBuildCategoryId = BuildCategoryId.Development;
        PrintDefines("Build category Development", defines);

        defines.ActivePlatformId = PlatformId.Android;
        PrintDefines("Platform Android", defines);
    }

    static void PrintDefines(string step, Defines defines) =>
        Console.WriteLine($"{step,-28} {defines.ActiveBuildTypeId}/{defines.ActivePlatformId}: " +
                          $"[{string.Join(", ", defines.ActiveDefineStrings)}]");
}
