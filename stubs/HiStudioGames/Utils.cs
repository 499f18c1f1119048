// Stand-in for the maker's data storage (HiStudioGames.Utils.DataStorage): string values by category and key, kept in
// memory; the game fills the app parameters from its settings data.
using System.Collections.Generic;

namespace HiStudioGames.Utils
{
    public static class DataStorage
    {
        static DataStorage()
        {
            UnityEngine.FrameRunner.Resetting += () => values.Clear();
        }

        private static readonly Dictionary<(string, string), string> values = new Dictionary<(string, string), string>();

        public static string GetString(string category, string key, string defaultValue) =>
            values.TryGetValue((category, key), out string v) ? v : defaultValue;

        public static void SetString(string category, string key, string value) => values[(category, key)] = value;
    }
}
