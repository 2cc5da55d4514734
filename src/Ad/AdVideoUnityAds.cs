/*
 * Mirrors the ironSource wrapper's static Show signature, but Start and Show both do nothing.
 */
namespace UnityGame.Ad
{
    using UnityEngine;
    using UnityEngine.Events;

    public class AdVideoUnityAds : MonoBehaviour
    {
        private void Start()
        {
        }

        public static void Show(UnityAction cb)
        {
        }
    }
}
