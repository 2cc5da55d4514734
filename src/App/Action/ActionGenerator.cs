/*
 * Holds inspector-set parameters for one movement kind. It hands out the matching parameter object
 * and attaches the matching action component. ActionGeneratorInvoker calls GetActionData before
 * AddComponent and passes the data to the new component. The selected ActionType drives both
 * switches, so a new kind needs a case in each.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UniRx;
using System;

namespace UnityGame.App.Action
{
    public class ActionGenerator : MonoBehaviour
    {
        [SerializeField]
        private ActionType      _ActionType = ActionType.Idol;

        public ActionType       ActionValue
        {
            get
            {
                return _ActionType;
            }
        }

        [SerializeField]
        private ActionLineData  _ActionLineData = null;

        [SerializeField]
        private ActionLinePingPongData  _ActionPingPongData = null;

        [SerializeField]
        private ActionZigZagData    _ActionZigZagData = null;

        [SerializeField]
        private ActionCircleData  _ActionCircleData = null;

        [SerializeField]
        private ActionSpiralData _ActionSpiralData = null;

        [SerializeField]
        private ActionZoneData _ActionZoneData = null;

        [SerializeField]
        private ActionCurveData _ActionCurveData = null;

        [SerializeField]
        private ActionConditionData _ActionConditionData = null;

        /// <summary>
        /// Idol and any kind without a case get a fresh ActionDefaultData. Every result gets this
        /// generator's condition data attached.
        /// </summary>
        public ActionDataBase GetActionData()
        {
            ActionDataBase returnData = null;

            switch (_ActionType)
            {
            case ActionType.Line:
                returnData = _ActionLineData;
                break;

            case ActionType.PingPong:
                returnData = _ActionPingPongData;
                break;

            case ActionType.ZigZag:
                returnData = _ActionZigZagData;
                break;

            // Only Circle returns a copy. The other kinds return the serialized object itself, so
            // anything written to it, the condition data included, lands in this generator's
            // field.
            case ActionType.Circle:
                returnData = _ActionCircleData.Clone();
                break;

            case ActionType.Spiral:
                returnData = _ActionSpiralData;
                break;

            case ActionType.Zone:
                // Stamps the generator's world position at call time, which ActionZone uses as the
                // anchor of its zone.
                _ActionZoneData.GeneratorPos = transform.position;
                returnData = _ActionZoneData;
                break;

            case ActionType.Curve:
                returnData = _ActionCurveData;
                break;

            default:
                returnData = new ActionDefaultData();
                break;
            }

            // 開始条件．これだけはどのActionでも適応できる
            returnData.ActionConditionData = _ActionConditionData;

            return returnData;
        }

        /// <summary>
        /// A new component is added on every call, so two calls give the object two actions of the
        /// same kind.
        /// </summary>
        public IAction AddComponent(UnityEngine.GameObject go)
        {
            switch (_ActionType)
            {
            case ActionType.Idol:
                return go.AddComponent<ActionIdol>();

            case ActionType.Line:
                return go.AddComponent<ActionLine>();

            case ActionType.PingPong:
                return go.AddComponent<ActionLinePingPong>();

            case ActionType.ZigZag:
                return go.AddComponent<ActionZigZag>();

            case ActionType.Circle:
                return go.AddComponent<ActionCircle>();

            case ActionType.Spiral:
                return go.AddComponent<ActionSpiral>();

            case ActionType.Zone:
                return go.AddComponent<ActionZone>();

            case ActionType.Curve:
                return go.AddComponent<ActionCurve>();
            }

            // Reached for any type without a case; ActionGeneratorInvoker skips a null result.
            return null;
        }
    }
}
