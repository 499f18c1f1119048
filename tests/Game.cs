using System;
using System.IO;
using System.Reflection;
using BrivaRix.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, as a new process would find it: singletons anew, and a fresh save folder
/// unless the last one is to be kept (a restart).
/// </summary>
public static class Game
{
    private static string folder;

    public static Driver Start(bool keepSave = false, bool inEU = false)
    {
        if (!keepSave || folder == null)
        {
            folder = Path.Combine(Path.GetTempPath(), "brivarix-test-" + Guid.NewGuid().ToString("N"));
        }
        Environment.SetEnvironmentVariable("BRIVARIX_DATA_PATH", folder);
        Environment.SetEnvironmentVariable("BRIVARIX_IP_IN_EU", inEU ? "1" : null);
        foreach (Type type in typeof(GameBoot).Assembly.GetTypes())
        {
            for (Type t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Singleton<>))
                {
                    t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                }
            }
        }
        return Driver.Boot();
    }

    /// <summary>Runs the commands; each must be taken.</summary>
    public static void Run(this Driver driver, params string[] commands)
    {
        foreach (string command in commands)
        {
            string output = driver.Execute(command);
            Assert.True(output.Length == 0, command + ": " + output);
        }
    }
}
