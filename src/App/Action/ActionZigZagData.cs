/*
 * Parameters for zig-zag movement as a list of legs, each with angle, speed and move time,
 * repeated LoopCount times.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.App.Action
{
    // Z に移動
    [Serializable]
    public class ActionZigZagData : ActionDataBase
    {
        // ループ回数
        public int              LoopCount = 1;

        // 移動リスト
        public List<ZigZagData> ZigZagList = new List<ZigZagData>();

        /// <summary>
        /// MemberwiseClone shares ZigZagList, so editing legs through the copy also changes the
        /// original.
        /// </summary>
        public ActionZigZagData Clone()
        {
            return (ActionZigZagData)MemberwiseClone();
        }

        [Serializable]
        public class ZigZagData
        {
            public float    Angle  = 0;

            // 速度
            public float    Speed    = 5.0f;

            // 攻撃時、攻撃対象に向かう速度
            public float    MoveSec  = 1.0f;
        }
    }
}
