/*
 * Moves the object in a straight world-space line each frame. The heading is Angle plus, when
 * IsRandom, a random amount from Random.Range(0, AngleRange), turned by the object's rotation.
 * With IsDeceleration set, speed eases from Speed to MinimumSpeed in the window that follows
 * UntilDecelerationSec.
 */
using UnityEngine;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
    public class ActionLine : ActionBase
    {
        protected override void StartAction(ActionDataBase dataBase)
        {
            var data = dataBase as ActionLineData;

            var isRandom = data.IsRandom;
            var range = data.AngleRange;

            var angle = isRandom
                ? Random.Range(0, range)
                : 0f;
            angle += data.Angle;

            var rad = angle * Mathf.Deg2Rad;
            var dir = transform.rotation * new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));

            var speedSetting = data.Speed;
            var secDeceleration = speedSetting.UntilDecelerationSec + speedSetting.DecelerationSpeedSec;
            var timer = 0f;
            var speed = speedSetting.Speed;

            _Update = () =>
            {
                transform.position += dir * speed * Time.deltaTime;
                timer += Time.deltaTime;
                // Example: UntilDecelerationSec 1, DecelerationSpeedSec 2, Speed 10, MinimumSpeed
                // 2 gives speed 6 at 2 s; once the timer passes 3 s the branch stops running and
                // speed keeps its last value.
                if (speedSetting.IsDeceleration && timer >= speedSetting.UntilDecelerationSec && timer <= secDeceleration)
                {
                    timer = Mathf.Min(timer, secDeceleration);
                    // The fraction runs over the slowing part, so speed eases from full to minimum.
                    speed = Mathf.Lerp(speedSetting.Speed, speedSetting.MinimumSpeed, (timer - speedSetting.UntilDecelerationSec) / speedSetting.DecelerationSpeedSec);
                }
            };
        }
    }
}
