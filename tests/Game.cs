using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BrivaRix.CallaVikView.WordJumblePlaySDK;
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

    /// <summary>The cards on the board by slot id (once the flying copies of a bonus word have landed): the letter shown and whether it can still move.</summary>
    public static Dictionary<int, (string Letter, bool Open)> Board()
    {
        return UnityEngine.Object.FindObjectsOfType<CardItemController>()
            .Where(c => c.transform.parent != null && c.transform.parent.name == "CardParent" && c.tempWordData != null)
            .ToDictionary(c => c.tempWordData.Id, c => (c.infoLabel.text, c.tempWordData.TouchEnable));
    }

    /// <summary>
    /// Solves the level on the board row by row as a player would: each swap puts a needed letter into the first
    /// unsolved row, by a tap on each card or, every other time, by a drag.
    /// </summary>
    public static void Solve(this Driver driver, List<string> words)
    {
        bool drag = false;
        for (int move = 0; move < 60; move++)
        {
            var board = Board();
            var rows = board.GroupBy(c => c.Key / 200).OrderBy(g => g.Key).ToList();
            List<string> left = new List<string>(words);
            foreach (var row in rows.Where(r => r.All(c => !c.Value.Open)))
            {
                left.Remove(string.Concat(row.OrderBy(c => c.Key).Select(c => c.Value.Letter)));
            }
            var open = rows.FirstOrDefault(r => r.Any(c => c.Value.Open));
            if (open == null)
            {
                return;
            }
            var cells = open.OrderBy(c => c.Key).ToList();
            string word = left.First(w => w.Length == cells.Count && cells.Select((c, i) => c.Value.Open || c.Value.Letter == w[i].ToString()).All(x => x));
            int col = cells.FindIndex(c => c.Value.Open && c.Value.Letter != word[cells.IndexOf(c)].ToString());
            string need = word[col].ToString();
            int from = board.Where(c => c.Value.Open && c.Value.Letter == need && c.Key != cells[col].Key)
                .OrderBy(c => c.Key / 200 == open.Key && word[c.Key % 200].ToString() == need ? 1 : 0).First().Key;
            if (drag)
            {
                driver.Run("drag " + from + " " + cells[col].Key);
            }
            else
            {
                driver.Run("click " + from, "click " + cells[col].Key);
            }
            drag = !drag;
            // A bonus word's cards fly to the chest for a second.
            driver.Run("wait 1.2");
        }
        throw new InvalidOperationException("the level was not solved");
    }
}
