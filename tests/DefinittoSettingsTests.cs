/*
 * Checks the DefinittoSettings singleton: lookups by build type, platform and their categories,
 * and how the static Instance property drops, reloads and rejects a second object. LoggerTests
 * then checks the tagged messages written by Logger. Setting Instance to null drops it, and the
 * next read returns the same object. Destroying it instead makes the next read load a different
 * one.
 */
using System.Linq;
using Bratavo.Solvebex.Definitto;
using UnityEngine;
using Xunit;

public class DefinittoSettingsTests
{
    [Fact]
    public void SettingsLoadFromResourcesAndAnswerByIdAndCategory()
    {
        var settings = DefinittoSettings.Instance;

        Assert.True(DefinittoSettings.HasInstance);
        Assert.Equal(BuildCategoryId.Release, settings[BuildCategoryId.Release].Id);
        // A build type lookup reaches its category, here Preview in Release.
        Assert.Equal(BuildCategoryId.Release, settings[BuildTypeId.Preview].Category.Id);
        Assert.Equal(PlatformCategoryId.Mobile, settings[PlatformCategoryId.Mobile].Id);
        Assert.Equal(PlatformCategoryId.Mobile, settings[PlatformId.Android].Category.Id);
        // Engine runtime platform values map to platform ids, for editor and player values alike.
        Assert.Equal(PlatformId.Editor, settings[RuntimePlatform.LinuxEditor].Id);
        Assert.Equal(PlatformId.WebGL, settings[RuntimePlatform.WebGLPlayer].Id);
        // Category queries return their members in settings order.
        Assert.Equal(new[] { BuildTypeId.Testing, BuildTypeId.Development }, settings.GetBuildTypeIds(BuildCategoryId.Development));
        Assert.Equal(new[] { BuildTypeId.Preview, BuildTypeId.Release }, settings.GetBuildTypes(BuildCategoryId.Release).Select(b => b.Id));
        Assert.Equal(new[] { PlatformId.Windows, PlatformId.MacOSX, PlatformId.Linux }, settings.GetPlatformIds(PlatformCategoryId.Desktop));
        Assert.Equal(new[] { PlatformId.tvOS, PlatformId.SamsungSmartTV }, settings.GetPlatforms(PlatformCategoryId.TV).Select(p => p.Id));
        Assert.Equal(BuildTypeId.Preview, settings.GetBuildTypeIdAt(2));
        Assert.Equal(3, settings.GetBuildTypeIndex(BuildTypeId.Release));
        Assert.True(settings.BuiltInDefines.IsBuiltIn);
    }

    [Fact]
    public void NoneAndUnknownIdsFindNothing()
    {
        var settings = DefinittoSettings.Instance;

        // None and unknown ids resolve to null, index -1 or an empty sequence rather than
        // throwing.
        Assert.Null(settings[BuildTypeId.None]);
        Assert.Null(settings[PlatformId.None]);
        Assert.Null(settings[PlatformCategoryId.None]);
        Assert.Null(settings[(BuildTypeId)999]);
        Assert.Equal(-1, settings.GetBuildTypeIndex(BuildTypeId.None));
        Assert.Empty(settings.GetPlatformIds(PlatformCategoryId.None));
    }

    [Fact]
    public void DroppingTheInstanceUnloadsItAndTheNextReadLoadsItAgain()
    {
        var settings = DefinittoSettings.Instance;
        DefinittoSettings unloading = null, loaded = null;
        void OnUnloading(DefinittoSettings s) => unloading = s;
        void OnLoaded(DefinittoSettings s) => loaded = s;
        DefinittoSettings.InstanceUnloading.AddListener(OnUnloading);
        DefinittoSettings.InstanceLoaded.AddListener(OnLoaded);
        try
        {
            // The setter only accepts null; any other value is logged as an error and ignored, so
            // no unloading event fires.
            var (_, errors) = Log.Capture(() => DefinittoSettings.Instance = ScriptableObject.CreateInstance<DefinittoSettings>());
            Assert.Contains("can only be used to drop the instance", errors);
            Assert.Null(unloading);

            DefinittoSettings.Instance = null;
            Assert.Same(settings, unloading);
            Assert.False(DefinittoSettings.HasInstance);

            // After a null drop the next read returns the same object and raises InstanceLoaded
            // again.
            Assert.Same(settings, DefinittoSettings.Instance);
            Assert.Same(settings, loaded);
        }
        finally
        {
            DefinittoSettings.InstanceUnloading.RemoveListener(OnUnloading);
            DefinittoSettings.InstanceLoaded.RemoveListener(OnLoaded);
        }
    }

    [Fact]
    public void ASecondSettingsObjectIsReportedAndTheFirstStaysActive()
    {
        var settings = DefinittoSettings.Instance;
        DefinittoSettings second = null;

        // Creating a second settings object logs an error; that object never finishes loading, and
        // destroying it leaves the first instance in place.
        var (_, errors) = Log.Capture(() => second = ScriptableObject.CreateInstance<DefinittoSettings>());

        Assert.Contains("[Definitto] Multiple settings detected", errors);
        Assert.False(second.IsFullyLoaded);
        Assert.Same(settings, DefinittoSettings.Instance);
        Object.DestroyImmediate(second);
        Assert.True(DefinittoSettings.HasInstance);
    }

    [Fact]
    public void DestroyedSettingsAreLoadedAfreshFromResources()
    {
        var settings = DefinittoSettings.Instance;

        // Destroying the instance, unlike setting it to null, makes the next read load a different
        // object holding all 21 platforms.
        Object.DestroyImmediate(settings);

        Assert.False(DefinittoSettings.HasInstance);
        var reloaded = DefinittoSettings.Instance;
        Assert.NotSame(settings, reloaded);
        Assert.True(reloaded.IsFullyLoaded);
        Assert.Equal(21, reloaded.PlatformIds.Count());
    }
}

public class LoggerTests
{
    [Fact]
    public void MessagesAreTaggedAndThrowExceptionLogsThenThrows()
    {
        System.Exception thrown = null;
        var (output, errors) = Log.Capture(() =>
        {
            // Every message is prefixed with [Definitto]. Warnings go to standard output and
            // errors to standard error. ThrowException logs its formatted message as an error and
            // then throws an Exception carrying the same text.
            Logger.Warning("careful");
            Logger.Error("failed {0} of {1}", 1, 2);
            thrown = Assert.Throws<System.Exception>(() => Logger.ThrowException("bad {0}", "value"));
        });

        Assert.Contains("[Definitto] careful", output);
        Assert.Contains("[Definitto] failed 1 of 2", errors);
        Assert.Equal("[Definitto] bad value", thrown.Message);
        Assert.Contains("[Definitto] bad value", errors);
    }
}
