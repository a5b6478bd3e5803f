using System;
using System.IO;
using System.Threading;
using Xunit;

// The plugin's Harmony patches and registrations are process-wide: it is loaded once, as the host does,
// and the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class Game
{
    public static readonly string ConfigFile;
    public static readonly BuildVB.BuildVB Plugin;

    static Game()
    {
        // A fresh folder per run means no earlier vbbuild.cfg changes the defaults.
        string configPath = Path.Combine(Path.GetTempPath(), "vbbuild-tests-" + Guid.NewGuid().ToString("N"));
        ConfigFile = Path.Combine(configPath, "vbbuild.cfg");
        Plugin = Host.LoadPlugin(configPath);
        Host.StartWorld();
    }

    // What the plugin writes to the console while the action runs and until the condition holds.
    public static string Console(Action action, Func<string, bool> until = null)
    {
        TextWriter console = System.Console.Out;
        StringWriter output = new();
        System.Console.SetOut(output);
        try
        {
            action();
            // Polls at most 100 times, 100 ms apart, so it gives up after about 10 s and returns
            // what it has without failing.
            for (int i = 0; i < 100 && until != null && !until(Read(output)); i++) Thread.Sleep(100);
            return Read(output);
        }
        finally
        {
            // The real console comes back even when the action or the condition throws.
            System.Console.SetOut(console);
        }
    }

    private static string Read(StringWriter output)
    {
        // Console.SetOut wraps the writer in one that locks on itself, so this read cannot land in
        // the middle of a write.
        lock (System.Console.Out) return output.ToString();
    }
}
