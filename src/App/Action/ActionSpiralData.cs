/*
 * Parameters for spiral movement: turn direction, turn speed, radius growth rate and start
 * position.
 */
using System;
using UnityEngine;

namespace UnityGame.App.Action
{
    // 螺旋に移動
    [Serializable]
    public class ActionSpiralData : ActionDataBase
    {
        // 移動位置の回転方向
        public bool             IsReverse;

        // 回転速度
        public ActionSpeedData  Speed = new ActionSpeedData();

        // 半径号増加速度
        public float            SpeedRadius  = 1.0f;

        // 初期位置
        public float            StartPos = 0;

        /// <summary>
        /// A shallow copy; a Speed of class type would be shared with the original.
        /// </summary>
        public ActionSpiralData Clone()
        {
            return (ActionSpiralData)MemberwiseClone();
        }
    }
}
