/*
 * Moves the object along a curving path each frame: the heading starts at the configured angle, is
 * steadily pushed toward a fixed perpendicular, and the object travels along its normalized
 * heading, optionally slowing linearly during a set time window.
 */
using System;
using UnityEngine;
using UnityGame.Core;

namespace UnityGame.App.Action
{
    public class ActionCurve : ActionBase
    {
        protected override void StartAction(ActionDataBase dataBase)
        {
            var data = (dataBase as ActionCurveData);
            float angle = data.Angle * Mathf.Deg2Rad;
            Vector3 dir = transform.rotation * new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
            // Adding 90 degrees, or subtracting when reversed, gives the side push; with Angle 0
            // and no rotation, dir is (1,0) and addDir (0,1), so the path bends left.
            angle = (data.Angle + (data.IsReverse ? -90 : 90)) * Mathf.Deg2Rad;
            Vector3 addDir = transform.rotation * new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
            float secDeceleration = data.Speed.UntilDecelerationSec + data.Speed.DecelerationSpeedSec;
            float timer = 0;
            float speed = data.Speed.Speed;
            _Update = () =>
            {
                dir += addDir * data.Rate * Time.deltaTime;
                transform.position += dir.normalized * speed * Time.deltaTime;
                timer += Time.deltaTime;
                if (data.Speed.IsDeceleration  && timer >= data.Speed.UntilDecelerationSec && timer <= secDeceleration)
                {
                    timer = Mathf.Min(timer, secDeceleration);
                    speed = Mathf.Lerp(data.Speed.Speed, data.Speed.MinimumSpeed, (timer - data.Speed.UntilDecelerationSec) / data.Speed.DecelerationSpeedSec);
                }
            };
        }
    }
}
