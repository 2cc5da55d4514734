/*
 * Parameters for straight-line movement: a direction angle, a speed, and an optional random spread
 * of that angle.
 */
using System;
using UnityEngine;

namespace UnityGame.App.Action
{
    // 直線に移動
    [Serializable]
    public class ActionLineData : ActionDataBase
    {
        // 移動する角度
        public float            Angle             = 0;

        // 速度
        public ActionSpeedData  Speed = new ActionSpeedData();
        // ランダム移動
        public bool             IsRandom          = false;

        // ランダムに移動するときの角度
        public float            AngleRange        = 0;

        /// <summary>
        /// MemberwiseClone copies one level deep, so the copy shares Speed if that type is a class.
        /// </summary>
        public ActionLineData Clone()
        {
            return (ActionLineData)MemberwiseClone();
        }

    }
}
