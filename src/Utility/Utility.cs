using System;
using UnityEngine;
#if UNITY_ANDROID
#else
using UnityEngine.SceneManagement;
#endif

namespace UnityGame.Utility
{
    public static class Utility
    {
        private static System.Random _Random = new System.Random();
        private static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        public const float ClickInterval = 0.1f;

        public static void Nothing()
        {
        }

        public static int GetRandom(int end)
        {
            return _Random.Next(end);
        }

        public static int GetRandom(int start, int end)
        {
            return _Random.Next(start, end);
        }

        public static long UnixMilliseconds(DateTime time)
        {
            var utc = time.ToUniversalTime();
            var ts = utc - UNIX_EPOCH;
            return (long)ts.TotalMilliseconds;
        }

        public static string GetPath(string path)
        {
            return Application.persistentDataPath + "/" + path;
        }

        /// <summary>解析スタート</summary>
        public static void AnalyticsStart()
        {
        }

        public static void AnalyticsEvent(string category, string action, string label = "", long value = 0)
        {
        }
    }
}
