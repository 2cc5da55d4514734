/*
 * Serializable settings for a curve action: a direction flag, angle, rate and nested speed
 * settings; Clone is shallow, so clones share one Speed instance.
 */
using UnityEngine;
using UnityGame.App;
using UnityGame.Core;

namespace UnityGame.App.Action
{
    [System.Serializable]
    public class ActionCurveData : ActionDataBase
    {
        public bool IsReverse;
        public float Angle = 0.0f;
        public float Rate = 1.0f;
    	public ActionSpeedData Speed = new ActionSpeedData();

        /// <summary>所属Actionのクローンを返す</summary>
        public ActionCurveData Clone()
        {
            return MemberwiseClone() as ActionCurveData;
        }
    }
}
