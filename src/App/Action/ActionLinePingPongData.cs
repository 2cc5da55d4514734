/*
 * Parameters for back-and-forth movement along a line, including the repeat count and the start
 * position.
 */
using System;
using UnityEngine;

namespace UnityGame.App.Action
{
    // 往復する直線に移動
    [Serializable]
    public class ActionLinePingPongData : ActionDataBase
    {
        // 移動する角度
        public float    Angle                    = 0;

        // 速度
        public float    Speed                    = 10.0f;

        // 攻撃時、攻撃対象に向かう速度
        public float    MoveSec                  = 1.0f;

        // 往復し続ける回数
        public int      LoopCount                = 0;

        // ランダム移動
        public bool     IsRandom                 = false;

        // ランダムに移動するときの角度
        public float    AngleRange               = 0;

        // ゲーム開始時の初期位置
        public float    StartPos                 = 0;

        /// <summary>
        /// A shallow copy made with MemberwiseClone. Every field here is a number or bool, so the
        /// copy does not share state with the original.
        /// </summary>
        public ActionLinePingPongData Clone()
        {
            return (ActionLinePingPongData)MemberwiseClone();
        }
    }
}
