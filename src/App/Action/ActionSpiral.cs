/*
 * Moves the object along an outward spiral around its starting world position. The radius grows by
 * SpeedRadius per second, and the angle, counted in turns, grows by Speed.Speed scaled by min(1, 2
 * / radius), so turning slows once the radius passes 2.
 */
using System;
using UnityEngine;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
    public class ActionSpiral : ActionBase, IAction
    {
        protected override void StartAction(ActionDataBase dataBase)
        {
            var data = dataBase as ActionSpiralData;

            Vector3 basePos = transform.position;
            var timer = 0f;
            var speed = data.Speed.Speed;
            var distance = 0f;
            _Update = () =>
            {
                distance += data.SpeedRadius * Time.deltaTime;
                timer += speed * Time.deltaTime * Mathf.Min(1, 1 / distance * 2);
                var timeRate = timer;
                timeRate = data.IsReverse ? 1 - timeRate : timeRate;
                // StartPos adds a turn offset after wrapping; an offset of 0.25 turns gives 90°.
                timeRate = Mathf.Repeat(timeRate, 1f) + data.StartPos;
                var rad = 360f * timeRate * Mathf.Deg2Rad;
                Vector3 pos = new Vector3(
                    distance * Mathf.Cos(rad),
                    distance * Mathf.Sin(rad), 0.0f);
                transform.position = basePos + pos;
            };
        }
    }
}
