// Stand-in for the maker's analytics SDK (HiStudioGames.Analytics): each event is written as a log line.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HiStudioGames.Analytics
{
    public static class AnalyticsService
    {
        public static void LogEvent(string name, Dictionary<string, object> values = null) =>
            Debug.Log("Analytics: " + name + (values == null ? string.Empty : " " + string.Join(" ", values.Select(v => v.Key + "=" + v.Value))));
    }
}
