/*
 * Moves the object back and forth along a line of length Speed * MoveSec, one leg per MoveSec
 * seconds. StartPos is the starting fraction of the first leg: basePos is set back so the current
 * position matches that fraction. A positive LoopCount stops the action after that many round
 * trips.
 */
using UnityEngine;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
    public class ActionLinePingPong : ActionBase, IAction
    {
        protected override void StartAction(ActionDataBase dataBase)
        {
            var data = dataBase as ActionLinePingPongData;

            var isRandom = data.IsRandom;
            var range = data.AngleRange;

            var angle = isRandom
                ? Random.Range(0, range)
                : 0f;
            angle += data.Angle;

            var rad = angle * Mathf.Deg2Rad;
            var dir = transform.rotation * new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));

            var timer = data.StartPos * data.MoveSec;
            var basePos = transform.position - dir * data.Speed * data.MoveSec * data.StartPos;

            _Update = () =>
            {
                timer += Time.deltaTime;

                // E.g. LoopCount 3, MoveSec 2: the timer clamps at 12, rate 6 ping-pongs to 0, so
                // the object ends at basePos.
                if (data.LoopCount > 0 && timer >= data.LoopCount * data.MoveSec * 2)
                {
                    timer = data.LoopCount * data.MoveSec * 2;
                    SetNothing();
                }

                var rate = timer / Mathf.Max(data.MoveSec, 0.01f);
                rate = Mathf.PingPong(rate, 1);
                transform.position = basePos + dir * data.Speed * data.MoveSec * rate;
            };
        }
    }
}
