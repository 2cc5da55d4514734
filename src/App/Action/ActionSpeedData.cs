/*
 * Serializable speed values nested in curve, circle and generator data; the type holds only data.
 */
using UnityEngine;

namespace UnityGame.App.Action
{
    [System.Serializable]
    public class ActionSpeedData
    {
        public float Speed = 10;
        public bool IsDeceleration = false;
        public float MinimumSpeed = 0;
        public float DecelerationSpeedSec = 0;
        public float UntilDecelerationSec = 0;
    }
}
