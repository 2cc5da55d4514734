/*
 * Serializable generator shot data that can turn its settings into a spawn offset and be cloned
 * shallowly, sharing Speed with the clone.
 */
using UnityEngine;

namespace UnityGame.App.Action
{
    /// <summary>
    /// 弾の初期データ
    /// </summary>
    [System.Serializable]
    public class GeneratorCircleData : ActionDataBase
    {
        [SerializeField]
        public float Angle = 0.0f;
        [SerializeField]
        public float Size = 1.0f;
        [SerializeField]
        public float Range = 0.0f;
        [SerializeField]
        public float StartPos = 0.0f;
        [SerializeField]
        public ActionSpeedData Speed = new ActionSpeedData();
        [SerializeField]
        public bool IsReverse = false;

        public GeneratorCircleData()
        {
        }

        /// <summary>
        /// StartPos is a fraction of a full turn and Range shrinks only x, which gives an ellipse,
        /// before the point is rotated by Angle about Z. For example, Size 2, StartPos 0.25, Range
        /// 0 and Angle 90 give (0, 2, 0) before rotation and (-2, 0, 0) after. Circle actions
        /// always get zero.
        /// </summary>
        public override Vector3 GetPos(ActionType actionType)
        {
            if (actionType == ActionType.Circle)
            {
                return Vector3.zero;
            }
            var angle = Quaternion.Euler(0, 0, Angle);
            var rangeRad = Range * Mathf.Deg2Rad;
            var startRad = 360 * StartPos * Mathf.Deg2Rad;
            var target = new Vector3(Size * Mathf.Cos(startRad) * Mathf.Cos(rangeRad)
                					, Size * Mathf.Sin(startRad)
                 					, 0);
            return angle * target;
        }

        /// <summary>所属Actionのクローンを返す</summary>
        public GeneratorCircleData Clone()
        {
            return MemberwiseClone() as GeneratorCircleData;
        }
    }
}
