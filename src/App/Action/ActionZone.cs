/*
 * Moves the object toward random points inside a rotated rectangle, picking a new point each time
 * the travel time to the current one runs out.
 */
using UnityEngine;

namespace UnityGame.App.Action
{
    // Zone に移動
    public class ActionZone : ActionBase,
        IAction
    {
        protected override void StartAction(ActionDataBase dataBase)
        {
            var data = dataBase as ActionZoneData;
            if (data == null)
            {
                return;
            }

            // The zone is anchored once at start, from the generator position stamped on the data
            // plus Offset.
            var basePos = data.GeneratorPos + (Vector3)data.Offset;
            
            var dir = Vector3.zero;
            var sec = 0f;
            var setTargetPos = new UnityEngine.Events.UnityAction(() =>
                    {
                        // 移動位置
                        var q  = Quaternion.Euler(0, 0, data.Angle);
                        // The rectangle reaches Size.x ahead along the rotated x axis and Size.y/2
                        // to either side. Angle is in degrees around z.
                        var rand = new Vector2(Random.Range(0.0f, data.Size.x), Random.Range(-data.Size.y * 0.5f, data.Size.y * 0.5f));
                        dir    = basePos + q * rand - transform.position;

                        // Travel time is distance over speed: 5 units at 2 per second gives 2.5 s.
                        // A speed of 0 gives infinite time, so the object never moves.
                        sec = dir.magnitude / data.Speed.Speed;

                        dir.Normalize();
                    });

            setTargetPos();

            _Update = () =>
                {
                    transform.position += dir * data.Speed.Speed * Time.deltaTime;
                    sec -= Time.deltaTime;
                    if (sec <= 0)
                    {
                        setTargetPos();
                    }
                };
        }
    }
}
