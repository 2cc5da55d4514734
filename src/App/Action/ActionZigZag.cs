/*
 * Moves the object through the segments in ZigZagList, each heading along its Angle, turned by the
 * current rotation, at its Speed for MoveSec seconds, wrapping back to the first segment after the
 * last. A LoopCount above zero stops the action after that many passes; otherwise it repeats
 * without end. The list must hold at least one segment, since the first is read at start.
 */
using System;
using UnityEngine;
using UnityGame.App.Action;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
    public class ActionZigZag : ActionBase, IAction
    {
        protected override void StartAction(ActionDataBase dataBase)
        {
            var data = dataBase as ActionZigZagData;

            var timer = 0f;

            var index = 0;
            var loop = data.LoopCount;
            var zigzag = data.ZigZagList[index];
            var rad = zigzag.Angle * Mathf.Deg2Rad;
            var dir = transform.rotation * new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
            var speed = zigzag.Speed;

            _Update = () =>
            {
                transform.position += dir * speed * Time.deltaTime;
                timer += Time.deltaTime;

                if(timer >= zigzag.MoveSec)
                {
                    // Resetting to zero drops any overshoot, so each segment can run up to one
                    // frame longer.
                    timer = 0;
                    index++;
                    if(index >= data.ZigZagList.Count)
                    {
                        index = 0;
                        if (data.LoopCount > 0)
                        {
                            loop--;
                            if (loop <= 0)
                            {
                                SetNothing();
                            }
                        }
                    }
                    if (index < data.ZigZagList.Count)
                    {
                        zigzag = data.ZigZagList[index];
                        rad = zigzag.Angle * Mathf.Deg2Rad;
                        dir = transform.rotation * new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
                        speed = zigzag.Speed;
                    }
                }
            };
        }
    }
}
