namespace UnityGame.App
{
    using System.Collections.Generic;
    using System.Linq;
    using Firebase.Analytics;
    using UnityEngine;
    using UnityGame.Utility;

    /// <summary>
    /// Static helpers that forward to FirebaseAnalytics.LogEvent; they add no checks, so names and
    /// values reach Firebase as passed.
    /// </summary>
    public class Analytics
    {
        /// <summary>
        /// イベントの送信
        /// </summary>
        /// <param name="name">[required] The event name.</param>
        /// <param name="parameterName">[required] The parameter name.</param>
        /// <param name="parameterValue">[required] The parameter value.</param>
        public static void SendEvent(string name, string parameterName, int parameterValue)
        {
            FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
        }

        /// <summary>
        /// イベントの送信
        /// </summary>
        /// <param name="name">[required] The event name.</param>
        /// <param name="parameterName">[required] The parameter name.</param>
        /// <param name="parameterValue">[required] The parameter value.</param>
        public static void SendEvent(string name, string parameterName, long parameterValue)
        {
            FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
        }

        /// <summary>
        /// イベントの送信
        /// </summary>
        /// <param name="name">[required] The event name.</param>
        /// <param name="parameterName">[required] The parameter name.</param>
        /// <param name="parameterValue">[required] The parameter value.</param>
        public static void SendEvent(string name, string parameterName, string parameterValue)
        {
            FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
        }

        /// <summary>
        /// イベントの送信
        /// </summary>
        /// <param name="name">[required] The event name.</param>
        /// <param name="parameters">[required] The parameter names and values.</param>
        public static void SendEvent(string name, params Param2<string, int>[] parameters)
        {
            var param = new List<Parameter>();
            // Each int is widened to long to use the integer Parameter constructor, so ("stage",
            // 3) is sent as 3L. An empty array logs the event with no parameters, and a null array
            // throws at ToList.
            parameters.ToList().ForEach((x) =>
            {
                param.Add(new Parameter(x.Param0, (long)x.Param1));
            });
            FirebaseAnalytics.LogEvent(name, param.ToArray());
        }

        /// <summary>
        /// チュートリアルの開始イベントの送信
        /// </summary>
        public static void StartTutorial()
        {
            // Uses Firebase's predefined name so this counts as the standard tutorial event rather
            // than a custom one.
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialBegin);
        }

        /// <summary>
        /// チュートリアルの終了イベントの送信
        /// </summary>
        public static void EndTutorial()
        {
            // Pairs with StartTutorial through the matching predefined completion event.
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialComplete);
        }

        /// <summary>
        /// シェアイベントの送信
        /// </summary>
        public static void Share()
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventShare);
        }
    }
}
