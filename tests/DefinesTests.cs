/*
 * Exercises the Defines list type: loading the main list from the test resources, creating and
 * destroying extra lists, editing entries, and enabling defines per build type and platform. It
 * also covers play-mode locks and the built-in defines supplied by the settings. Tests that depend
 * on the stored contents start from FreshMain, which destroys the current main object so the next
 * read of Defines.Main loads it again. Other tests create their own list with Defines.New.
 * Listeners on static events are removed in finally blocks so they don't reach later tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bratavo.Solvebex.Definitto;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class DefinesTests
{
    /// <summary>The main list as stored in tests/Resources, loaded again.</summary>
    static Defines FreshMain()
    {
        // Destroying the current main object makes the next read of Defines.Main load the stored
        // list again, so edits made by earlier tests are thrown away.
        Object.DestroyImmediate(Defines.Main);
        return Defines.Main;
    }

    [Fact]
    public void MainListLoadsFromResourcesWithItsStatesOwned()
    {
        Defines available = null;
        // Subscribed before FreshMain so the event raised by that reload is captured; the local
        // function can be named here before its declaration.
        Defines.MainDefinesBecameAvailable.AddListener(OnAvailable);
        void OnAvailable(Defines d) => available = d;
        try
        {
            var main = FreshMain();

            Assert.Same(main, available);
            Assert.True(Defines.HasMain);
            Assert.True(main.IsMain);
            Assert.Equal("Defines", main.name);
            Assert.Contains(main, Defines.All);
            // The integer indexer follows stored order and still yields GAMMA, which is muted and
            // hidden from name lookups without raw: true.
            Assert.Equal(new[] { "ALPHA", "BETA", "GAMMA" }, Enumerable.Range(0, main.Count).Select(i => main[i].Name));
            // BETA's state filters on the active platform, which it reads through its owner.
            Assert.True(main["BETA"].IsEnabled(BuildTypeId.Release, PlatformId.Windows));
            Assert.False(main["BETA"].IsEnabled(BuildTypeId.Release, PlatformId.Linux));
        }
        finally
        {
            // The event is static, so the listener is removed even when an assertion fails.
            Defines.MainDefinesBecameAvailable.RemoveListener(OnAvailable);
        }
    }

    [Fact]
    public void MissingMainListIsWarnedOnceAndDestroyedMainBecomesUnavailable()
    {
        // Moving the stored file aside makes every reload attempt fail until it is moved back in
        // the finally block.
        var file = Path.Combine(AppContext.BaseDirectory, "Resources", "Definitto", "Defines.json");
        var main = Defines.Main;
        Defines unavailable = null;
        Defines.MainDefinesBecameUnavailable.AddListener(OnUnavailable);
        void OnUnavailable(Defines d) => unavailable = d;
        File.Move(file, file + ".aside");
        try
        {
            var (output, _) = Log.Capture(() =>
            {
                Object.DestroyImmediate(main);
                // Both reads with the file missing return null, yet the output check below expects
                // only one warning line across them, so the failure is reported once.
                Assert.Null(Defines.Main);
                Assert.Null(Defines.Main);
            });

            Assert.Same(main, unavailable);
            Assert.False(Defines.HasMain);
            Assert.DoesNotContain(main, Defines.All);
            Assert.Single(output.Split('\n'), line => line.Contains("Failed to load the main defines list"));
        }
        finally
        {
            File.Move(file + ".aside", file);
            Defines.MainDefinesBecameUnavailable.RemoveListener(OnUnavailable);
        }
        // With the file restored, the next read loads the main list again.
        Assert.NotNull(Defines.Main);
    }

    [Fact]
    public void NewListsAreLoadedAndUnloaded()
    {
        var events = new List<string>();
        // Loaded records IsFullyLoaded and Unloading records membership in All. The expected
        // "loaded True", "unloading True" therefore shows that Loaded fires after loading finishes
        // and Unloading fires before the list leaves All.
        void OnLoaded(Defines d) => events.Add("loaded " + d.IsFullyLoaded);
        void OnUnloading(Defines d) => events.Add("unloading " + Defines.All.Contains(d));
        Defines.Loaded.AddListener(OnLoaded);
        Defines.Unloading.AddListener(OnUnloading);
        try
        {
            var list = Defines.New();
            Assert.Contains(list, Defines.All);
            Assert.False(list.IsMain);
            // A fresh list starts out needing application.
            Assert.True(list.NeedsApplication);

            Object.DestroyImmediate(list);
            Assert.DoesNotContain(list, Defines.All);
            Assert.Equal(new[] { "loaded True", "unloading True" }, events);
        }
        finally
        {
            Defines.Loaded.RemoveListener(OnLoaded);
            Defines.Unloading.RemoveListener(OnUnloading);
        }
    }

    [Fact]
    public void EditingAListAddsInsertsMovesSortsAndRemoves()
    {
        var list = Defines.New();
        int changes = 0;
        // The expected total of 8 counts one change per successful edit: three adds or inserts,
        // the move, the sort, two removals and the clear. The repeated Add("C") and the failed
        // Remove("C") add nothing.
        list.Changed.AddListener(_ => changes++);

        var c = list.Add("C");
        list.Add(new Define(list, "A"));
        list.Insert(0, new Define(list, "B"));
        // Adding a name that is already present returns the existing define instead of a new one.
        Assert.Same(c, list.Add("C"));
        Assert.Equal(new[] { "B", "C", "A" }, Names(list));
        Assert.Equal(1, list.IndexOf(c));
        Assert.Same(c, list["C"]);
        Assert.Same(c, list.Find("C"));
        Assert.True(list.Contains("A"));
        Assert.Null(list.Find("Z"));
        Assert.Throws<KeyNotFoundException>(() => list["Z"]);

        // Index 3 equals Count here, so B at index 0 moves to the end and B, C, A becomes C, A, B.
        list.Move(0, 3);
        Assert.Equal(new[] { "C", "A", "B" }, Names(list));
        list.SortAlphabetically();
        Assert.Equal(new[] { "A", "B", "C" }, Names(list));

        list.Remove(0);
        Assert.True(list.Remove("C"));
        Assert.False(list.Remove("C"));
        Assert.Equal(new[] { "B" }, Names(list));
        // Clear returns how many defines it removed, here only B.
        Assert.Equal(1, list.Clear());
        Assert.True(list.IsEmpty);
        // RemovedDefines keeps names in removal order: A by index, C by name, then B through
        // Clear.
        Assert.Equal(new[] { "A", "C", "B" }, list.RemovedDefines);
        // A removed define loses its owner.
        Assert.Null(c.Owner);
        Assert.Equal(8, changes);
    }

    [Fact]
    public void InvalidNamesDuplicatesAndTheCountLimitAreRefused()
    {
        var list = Defines.New();
        list.Add("A");

        Log.Capture(() =>
        {
            // Each of these is refused by throwing: a name starting with a digit, a name with a
            // hyphen, a duplicate passed as a Define object, and an empty name. The logged errors
            // are captured.
            Assert.Throws<Exception>(() => list.Add("1A"));
            Assert.Throws<Exception>(() => list.Add("A-B"));
            Assert.Throws<Exception>(() => list.Add(new Define(list, "A")));
            Assert.Throws<Exception>(() => list.Insert(0, new Define(list, "A")));
            Assert.Throws<Exception>(() => list.Insert(0, new Define(list, "")));
        });
        Assert.True(Define.IsNameValid("_Under_1"));
        Assert.False(Define.IsNameValid(null));

        // With A already present, the loop adds D1 through D(CountMax - 1), which fills the list
        // to exactly CountMax. The next add is refused and the count stays put.
        for (int i = 1; i < Defines.CountMax; i++) list.Add("D" + i);
        var (_, errors) = Log.Capture(() => Assert.Throws<Exception>(() => list.Add("ONE_MORE")));
        Assert.Contains("A maximum number of defines (1024)", errors);
        Assert.Equal(Defines.CountMax, list.Count);
    }

    [Fact]
    public void StatesAreSetAndReadPerBuildTypeAndPlatformOrTheirCategories()
    {
        var list = Defines.New();
        list.ActivePlatformId = PlatformId.Windows;
        var stateChanges = new List<(string, BuildTypeId, PlatformId)>();
        list.DefineStateChanged.AddListener((d, b, p) => stateChanges.Add((d.Name, b, p)));

        // Enabling a name the list doesn't hold yet creates it, which is why list["A"] finds it on
        // the next line.
        list.SetDefineEnabled("A", BuildTypeId.Development, PlatformId.Windows);
        var a = list["A"];
        Assert.True(list.IsDefineEnabled("A", BuildTypeId.Development, PlatformId.Windows));
        // A is active because the default build type, Development, and the platform set above,
        // Windows, form the pair just enabled.
        Assert.True(a.IsActive);
        Assert.True(a.CanBeDisabled(BuildTypeId.Active, PlatformId.Active));
        Assert.Equal(new[] { ("A", BuildTypeId.Development, PlatformId.Windows) }, stateChanges);

        // Enabling by category expands to every concrete pair. Two Release build types times five
        // Mobile platforms add ten state events to the earlier one, giving 11.
        list.SetDefineEnabled("B", BuildCategoryId.Release, PlatformCategoryId.Mobile);
        var b = list["B"];
        Assert.True(b.IsEnabled(BuildTypeId.Preview, PlatformId.Tizen));
        Assert.True(b.IsEnabled(BuildCategoryId.Release, PlatformCategoryId.Mobile));
        // Release on the Desktop category is false because only Mobile platforms were enabled.
        Assert.False(b.IsEnabled(BuildTypeId.Release, PlatformCategoryId.Desktop));
        Assert.Equal(1 + 2 * 5, stateChanges.Count);

        a.SetEnabled(BuildTypeId.Development, PlatformId.Windows, false);
        Assert.False(a.IsEnabled(BuildTypeId.Development, PlatformId.Windows));
        // PlatformId.All enables Testing on every platform, so a Web platform answers true, while
        // Development on Linux was never set.
        list.SetDefineEnabled("A", BuildTypeId.Testing, PlatformId.All);
        Assert.True(a.IsEnabled(BuildTypeId.Testing, PlatformCategoryId.Web));
        Assert.False(a.IsEnabled(BuildTypeId.Development, PlatformId.Linux));
    }

    [Fact]
    public void AllNeedsEveryPairAndAnyNeedsOne()
    {
        var list = Defines.New();
        list.ActivePlatformId = PlatformId.Linux;
        var d = list.Add("D");

        // The Development category covers Testing and Development, and Active resolves to Linux,
        // so exactly those two pairs are enabled.
        d.SetEnabled(BuildCategoryId.Development, PlatformId.Active);

        Assert.True(d.IsEnabled(BuildCategoryId.Development, PlatformId.Linux, AggregationPolicy.All));
        // BuildTypeId.All also covers the Release build types, which are off, so All fails while
        // Any succeeds.
        Assert.False(d.IsEnabled(BuildTypeId.All, PlatformId.Linux, AggregationPolicy.All));
        Assert.True(d.IsEnabled(BuildTypeId.All, PlatformId.Linux, AggregationPolicy.Any));
        // Desktop spans Windows, MacOSX and Linux, and only Linux is on, so All is false and Any
        // is true. With Release no Desktop pair is on, so even Any is false.
        Assert.False(d.IsEnabled(BuildCategoryId.Development, PlatformCategoryId.Desktop, AggregationPolicy.All));
        Assert.True(d.IsEnabled(BuildCategoryId.Development, PlatformCategoryId.Desktop, AggregationPolicy.Any));
        Assert.False(d.IsEnabled(BuildCategoryId.Release, PlatformCategoryId.Desktop, AggregationPolicy.Any));
    }

    [Fact]
    public void MutedAndOwnerlessDefinesAreNeverEnabledNorChanged()
    {
        var main = FreshMain();
        // raw: true is needed to reach a muted define; the plain Find hides it.
        var gamma = main.Find("GAMMA", raw: true);

        Assert.True(gamma.IsMuted);
        Assert.Null(main.Find("GAMMA"));
        // GAMMA's stored state is on for Development on Windows, but muting makes every non-raw
        // read false and blocks non-raw writes with InvalidOperationException. Raw writes still
        // change the stored state.
        Assert.False(gamma.IsEnabled(BuildTypeId.Development, PlatformId.Windows));
        Assert.True(gamma.IsEnabled(BuildTypeId.Development, PlatformId.Windows, raw: true));
        Assert.False(gamma.CanBeDisabled(BuildTypeId.Development, PlatformId.Windows));
        Assert.Throws<InvalidOperationException>(() => gamma.SetEnabled(BuildTypeId.Release, PlatformId.Linux));
        Assert.DoesNotContain("GAMMA", main.ActiveDefineStrings);
        gamma.SetEnabled(BuildTypeId.Development, PlatformId.Windows, false, raw: true);
        Assert.False(gamma.IsEnabled(BuildTypeId.Development, PlatformId.Windows, raw: true));

        // A define built without an owner is invalid: it reads as disabled even raw and refuses
        // writes with a logged exception.
        var ownerless = new Define(null, "LOOSE");
        Assert.False(ownerless.IsValid);
        Assert.False(ownerless.IsEnabled(BuildTypeId.Development, PlatformId.Windows, raw: true));
        Log.Capture(() => Assert.Throws<Exception>(() => ownerless.SetEnabled(BuildTypeId.Development, PlatformId.Windows)));
    }

    [Fact]
    public void OnlyChangesToTheActivePairNeedApplication()
    {
        var main = FreshMain();
        Assert.False(main.NeedsApplication);

        // Release on Android is not the main list's active pair, Development on Windows, so
        // nothing needs applying.
        main.SetDefineEnabled("ALPHA", BuildTypeId.Release, PlatformId.Android);
        Assert.False(main.NeedsApplication);

        main.SetDefineEnabled("ALPHA", BuildTypeId.Development, PlatformId.Windows, false);
        Assert.True(main.NeedsApplication);
        // ALPHA was turned off for the active pair, so only BETA remains.
        Assert.Equal(new[] { "BETA" }, main.ActiveDefineStrings);
        // Reloads the main list so the edit above doesn't reach later tests.
        FreshMain();
    }

    [Fact]
    public void TheActiveBuildTypeIsRememberedPerCategory()
    {
        var list = Defines.New();
        var events = new List<string>();
        list.ActiveBuildTypeChanged.AddListener(d => events.Add("build " + d.ActiveBuildTypeId));
        list.ActivePlatformChanged.AddListener(d => events.Add("platform " + d.ActivePlatformId));

        // Each build category remembers its last build type. Going Development → Release →
        // Development restores Testing, and going back to Release restores Preview. Every type or
        // category switch raises ActiveBuildTypeChanged with the resulting type, which gives the
        // five build events expected below.
        list.ActiveBuildTypeId = BuildTypeId.Testing;
        list.ActiveBuildCategoryId = BuildCategoryId.Release;
        list.ActiveBuildTypeId = BuildTypeId.Preview;
        list.ActiveBuildCategoryId = BuildCategoryId.Development;
        Assert.Equal(BuildTypeId.Testing, list.ActiveBuildTypeId);
        list.ActiveBuildCategoryId = BuildCategoryId.Release;
        // PlayStationVita belongs to the HandheldConsole platform category.
        list.ActivePlatformId = PlatformId.PlayStationVita;

        Assert.Equal(BuildTypeId.Preview, list.ActiveBuildType.Id);
        Assert.Equal(BuildCategoryId.Release, list.ActiveBuildCategory.Id);
        Assert.Equal(PlatformId.PlayStationVita, list.ActivePlatform.Id);
        Assert.Equal(PlatformCategoryId.HandheldConsole, list.ActivePlatformCategory.Id);
        Assert.Equal(new[] { "build Testing", "build Release", "build Preview", "build Testing", "build Preview", "platform PlayStationVita" }, events);
    }

    [Fact]
    public void UnavailableBuildTypesAndCategoriesAreRefused()
    {
        var list = Defines.New();

        var (_, errors) = Log.Capture(() =>
        {
            // Neither an unknown build type nor the None category is accepted; each throws after
            // logging, and the active build type keeps its default, Development.
            Assert.Throws<Exception>(() => list.ActiveBuildTypeId = (BuildTypeId)999);
            Assert.Throws<Exception>(() => list.ActiveBuildCategoryId = BuildCategoryId.None);
        });

        Assert.Contains("Build type is not available: 999", errors);
        Assert.Equal(BuildTypeId.Development, list.ActiveBuildTypeId);
    }

    [Fact]
    public void InPlayModeChangesAreRefusedAndOtherListsFollowMain()
    {
        var main = FreshMain();
        var list = Defines.New();
        list.ActiveBuildTypeId = BuildTypeId.Release;
        list.ActivePlatformId = PlatformId.Android;

        // In play mode this list reports the main list's active pair, Development on Windows,
        // instead of its own Release on Android. Setters and edits throw.
        Host.EnterPlayMode();
        try
        {
            Assert.Equal(BuildTypeId.Development, list.ActiveBuildTypeId);
            Assert.Equal(PlatformId.Windows, list.ActivePlatformId);
            Log.Capture(() =>
            {
                Assert.Throws<Exception>(() => list.ActiveBuildTypeId = BuildTypeId.Testing);
                Assert.Throws<Exception>(() => main.ActivePlatformId = PlatformId.Linux);
                Assert.Throws<Exception>(() => main.Add("NEW"));
                Assert.Throws<Exception>(() => main.SetDefineEnabled("ALPHA", BuildTypeId.Release, PlatformId.Linux));
                Assert.Throws<Exception>(() => main.Remove("ALPHA"));
            });
            // The refused edits leave the main list's active strings unchanged.
            Assert.Equal(new[] { "ALPHA", "BETA" }, main.ActiveDefineStrings);
        }
        finally
        {
            Host.ExitPlayMode();
        }
        // After leaving play mode the list reports its own stored build type again.
        Assert.Equal(BuildTypeId.Release, list.ActiveBuildTypeId);
    }

    [Fact]
    public void DefineStringsFollowTheActivePairAndChanges()
    {
        var main = FreshMain();

        Assert.Equal(new[] { "ALPHA", "BETA" }, main.ActiveDefineStrings);
        // Only BETA is on for Release on the active platform, Windows. PlatformId.None matches
        // nothing, and BuildTypeId.All is refused by throwing.
        Assert.Equal(new[] { "BETA" }, main.GetEnabledDefineStrings(BuildTypeId.Release, PlatformId.Active));
        Assert.Empty(main.GetEnabledDefineStrings(BuildTypeId.Development, PlatformId.None));
        Log.Capture(() => Assert.Throws<Exception>(() => main.GetEnabledDefineStrings(BuildTypeId.All, PlatformId.Windows)));

        main.ActivePlatformId = PlatformId.Linux;
        Assert.Equal(new[] { "BETA" }, main.ActiveDefineStrings);
        // SetDefineActive adds DELTA at index 3, enabled for the active pair Development on Linux.
        // Moving it to index 0 puts it first, because the strings follow list order.
        main.SetDefineActive("DELTA");
        main.Move(3, 0);
        Assert.Equal(new[] { "DELTA", "BETA" }, main.ActiveDefineStrings);
        FreshMain();
    }

    [Fact]
    public void BuiltInDefinesAreSeenThroughTheSettingsBuiltInList()
    {
        var builtIn = DefinittoSettings.Instance.BuiltInDefines;
        // BuiltInDefines lives in the shared settings, so ENGINE is removed again in the finally
        // block.
        builtIn.SetDefineEnabled("ENGINE", BuildTypeId.All, PlatformId.Windows);
        try
        {
            var list = Defines.New();
            list.ActivePlatformId = PlatformId.Windows;
            Assert.True(list.IsDefineEnabled("ENGINE", BuildTypeId.Preview, PlatformId.Windows));
            // A list sees built-in defines as enabled unless ignoreBuiltIns is set.
            Assert.False(list.IsDefineEnabled("ENGINE", BuildTypeId.Preview, PlatformId.Windows, ignoreBuiltIns: true));

            // Activating a define the built-ins already provide leaves the list empty rather than
            // adding it.
            list.SetDefineActive("ENGINE");
            Assert.True(list.IsEmpty);

            // Adding it explicitly gives a built-in entry that is active, can't be disabled and
            // stays out of ActiveDefineStrings.
            var engine = list.Add("ENGINE");
            Assert.True(engine.IsBuiltIn);
            Assert.True(engine.IsActive);
            Assert.False(engine.CanBeDisabled(BuildTypeId.Development, PlatformId.Windows));
            Assert.Empty(list.ActiveDefineStrings);
        }
        finally
        {
            builtIn.Remove("ENGINE");
        }
    }

    /// <summary>
    /// Names in index order, 0 to Count - 1.
    /// </summary>
    static string[] Names(Defines list) => Enumerable.Range(0, list.Count).Select(i => list[i].Name).ToArray();
}
