/*
 * Reports the device's system language as the app language, unchanged.
 */
namespace UnityGame.App
{
    using UnityEngine;

    public static class AppLanguage
    {
        public static SystemLanguage Language { get { return Application.systemLanguage; } }
    }
}
