/*
 * Parameters for wandering within a rectangular zone. GeneratorPos is backed by a private field
 * that Unity does not serialize; ActionGenerator sets it at runtime before handing the data out.
 */
using System;
using UnityEngine;

namespace UnityGame.App.Action
{
    // 指定のエリア内に移動
    [Serializable]
    public class ActionZoneData : ActionDataBase
    {
        public float    Angle          = 0;
        public Vector2  Size           = Vector2.one;
        public ActionSpeedData  Speed = new ActionSpeedData();
        public Vector2  Offset         = Vector2.zero;

        private Vector3 _GeneratorPos;
        public Vector3  GeneratorPos
        {
            get
            {
                return _GeneratorPos;
            }

            set
            {
                _GeneratorPos = value;
            }
        }

        /// <summary>
        /// A shallow copy that keeps the GeneratorPos value held when it is made.
        /// </summary>
        public ActionZoneData Clone()
        {
            return (ActionZoneData)MemberwiseClone();
        }
    }
}
