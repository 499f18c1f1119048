using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BrivaRix.CallaVik.WordJumblePlaySDK;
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

    public static Driver Start(bool keepSave = false, bool inEU = false, string prefs = null)
    {
        if (!keepSave || folder == null)
        {
            folder = Path.Combine(Path.GetTempPath(), "brivarix-test-" + Guid.NewGuid().ToString("N"));
        }
        if (prefs != null)
        {
            // A save from an earlier play, as PlayerPrefs keeps it.
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "PlayerPrefs.json"), prefs);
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
        // The same deals every run.
        typeof(Tool_Compute).GetField("tempRandom", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Random(7));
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
        return Cards().ToDictionary(c => c.tempWordData.Id, c => (c.infoLabel.text, c.tempWordData.TouchEnable));
    }

    public static IEnumerable<CardItemController> Cards()
    {
        return UnityEngine.Object.FindObjectsOfType<CardItemController>()
            .Where(c => c.transform.parent != null && (c.transform.parent.name == "CardParent" || c.transform.parent.name == "GameLayer") && c.tempWordData != null);
    }

    /// <summary>
    /// Solves the level on the board row by row as a player would: each swap puts a needed letter into the first
    /// unsolved row, by a tap on each card or, every other time, by a drag.
    /// </summary>
    public static void Solve(this Driver driver, List<string> words)
    {
        for (int move = 0; move < 60; move++)
        {
            var rows = Board().GroupBy(c => c.Key / 200).OrderBy(g => g.Key).ToList();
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
            driver.Swap(open.Key, left.First(w => w.Length == cells.Count && cells.Select((c, i) => c.Value.Open || c.Value.Letter == w[i].ToString()).All(x => x)), move % 2 == 1);
        }
        throw new InvalidOperationException("the level was not solved");
    }

    /// <summary>Solves the given level on the board and waits out the complete screen's animation.</summary>
    public static void Complete(this Driver driver, int level)
    {
        driver.Solve(JumbleConfigMgr.Instance.GetLevel(level).Words);
        driver.Run("wait 12");
    }

    /// <summary>Spells the word in the row, a swap at a time; false if it cannot be done.</summary>
    public static bool Spell(this Driver driver, int row, string word)
    {
        for (int move = 0; move < word.Length; move++)
        {
            if (!driver.Swap(row, word, false))
            {
                return string.Concat(Board().Where(c => c.Key / 200 == row).OrderBy(c => c.Key).Select(c => c.Value.Letter)) == word;
            }
        }
        return true;
    }

    // One swap that puts the first missing letter of the word into the row; false when none is needed or possible.
    private static bool Swap(this Driver driver, int row, string word, bool drag)
    {
        var board = Board();
        var cells = board.Where(c => c.Key / 200 == row).OrderBy(c => c.Key).ToList();
        int col = cells.FindIndex(c => c.Value.Open && c.Value.Letter != word[c.Key % 200].ToString());
        if (col < 0)
        {
            return false;
        }
        string need = word[col].ToString();
        var from = board.Where(c => c.Value.Open && c.Value.Letter == need && c.Key != cells[col].Key &&
                !(c.Key / 200 == row && word[c.Key % 200].ToString() == need)).Select(c => (int?) c.Key).FirstOrDefault();
        if (from == null)
        {
            return false;
        }
        if (drag)
        {
            driver.Run("drag " + from + " " + cells[col].Key);
        }
        else
        {
            driver.Run("click " + from, "click " + cells[col].Key);
        }
        // A bonus word's cards fly to the chest for a second.
        driver.Run("wait 1.2");
        return true;
    }
}
