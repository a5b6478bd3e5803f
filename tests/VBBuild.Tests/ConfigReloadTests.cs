/*
 * Checks that the plugin picks up edits to its config file. Edit rewrites the "Lock Configuration"
 * line in Game.ConfigFile, then polls the console output through Game.Console until a condition
 * holds. The tests share this file and entry, so each one calls Restore to set the value back to
 * true before the next test runs.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using BepInEx.Configuration;
using Xunit;

public class ConfigReloadTests
{
    /// <summary>
    /// Binding the plugin's own section and key returns the entry already bound there, so
    /// Lock.Value is the value the plugin reads.
    /// </summary>
    private static readonly ConfigEntry<bool> Lock = Game.Plugin.Config.Bind("1 - General", "Lock Configuration", true);

    // Edits vbbuild.cfg as a user does and waits until the plugin has seen it.
    private static string Edit(string value, Func<string, bool> until) => Game.Console(() =>
        File.WriteAllText(Game.ConfigFile, Regex.Replace(File.ReadAllText(Game.ConfigFile), "Lock Configuration = .*", "Lock Configuration = " + value)), until);

    /// <summary>
    /// Game.Console polls at most 100 times, 100 ms apart, so Restore waits up to about ten seconds
    /// for the value to be true again.
    /// </summary>
    private static void Restore() => Edit("true", _ => Lock.Value);

    [Fact]
    public void EditAfterGarbageCollectionReachesTheEntry()
    {
        // Collecting twice around the finalizers removes anything held only weakly before the
        // edit, and the edit must still reach Lock.Value afterwards.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();

        Edit("false", _ => !Lock.Value);

        Assert.False(Lock.Value);
        Restore();
    }

    [Fact]
    public void ValueThatDoesNotConvertLogsThePluginsErrorAndKeepsTheValue()
    {
        // "maybe" does not convert to a bool, so the wait ends on the plugin's error text instead
        // of a value change.
        string output = Edit("maybe", o => o.Contains("Please check"));

        Assert.Contains("[Error  :   VBBuild] There was an issue loading your vbbuild.cfg", output);
        Assert.Contains("[Error  :   VBBuild] Please check your config entries for spelling and format!", output);
        Assert.True(Lock.Value);
        Restore();
    }

    [Fact]
    public void OnDestroySavesTheEntrysValue()
    {
        // Only the in-memory value changes here, so the file can only show false if OnDestroy
        // saves it.
        Lock.Value = false;

        Game.Console(Game.Plugin.OnDestroy);

        Assert.Contains("Lock Configuration = false", File.ReadAllText(Game.ConfigFile));
        Restore();
    }
}
