/*
 * Detects left-button double clicks, separately for presses and releases, and publishes the mouse
 * position through two subjects. Start measures the time since the previous press or release with
 * TimeInterval and pairs consecutive intervals with a sliding Buffer(2, 1). A pair fires only when
 * the earlier interval exceeds 0.3 seconds and the later is at most 0.3. So a fast triple click
 * after a 1.0-second pause (intervals 1.0, 0.2, 0.2) reports once, at the second click. Both
 * pipelines are disposed with the GameObject.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace UnityGame.Touch
{
    /// <summary>
    /// ダブルクリック検出.
    /// </summary>
    public class DoubleClick : MonoBehaviour, IObservableDoubleClickDown, IObservableDoubleClickUp
    {
        /// <summary>2連続と認めるクリック間隔秒.</summary>
        private const float IntervalSec = 0.300f;

        /// <summary>ダブルクリック(ダウン)イベント.</summary>
        private Subject<Vector3> _StreamDoubleClickDown = new Subject<Vector3>();

        /// <summary>ダブルクリック(アップ)イベント.</summary>
        private Subject<Vector3> _StreamDoubleClickUp = new Subject<Vector3>();
    
        /// <summary>
        /// 開始処理.
        /// </summary>
        void Start()
        {
            // ダブルクリックの検出 (マウスクリックを300ミリ秒の間を開けて2連続で行うと検出する)
            this.UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonDown(0))
                .TimeInterval()
                .Select(t => t.Interval.TotalSeconds) //直前とのマウスクリック時間差 ダブルクリックなら0.300以下になるはず
                .Buffer(2, 1)
                .Where(list => 0 < list.Count && IntervalSec < list[0])
                .Where(list => 1 < list.Count && list[1] <= IntervalSec)
                .Subscribe(_ => _StreamDoubleClickDown.OnNext(Input.mousePosition))
                .AddTo(this.gameObject);

            // ダブルクリックの検出 (マウスクリックを300ミリ秒の間を開けて2連続で行うと検出する)
            this.UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonUp(0))
                .TimeInterval()
                .Select(t => t.Interval.TotalSeconds) //直前とのマウスクリック時間差 ダブルクリックなら0.300以下になるはず
                .Buffer(2, 1)
                .Where(list => 0 < list.Count && IntervalSec < list[0])
                .Where(list => 1 < list.Count && list[1] <= IntervalSec)
                .Subscribe(_ => _StreamDoubleClickUp.OnNext(Input.mousePosition))
                .AddTo(this.gameObject);
        }

        /// <summary>
        /// ダブルクリックが行われた場合に条件を満たすデータを通知するストリームを取得します.
        /// </summary>
        /// <returns>ダブルクリックが行われた場合に条件を満たすデータを通知するストリーム.</returns>
        public IObservable<Vector3> OnDoubleClickDown()
        {
            // Returns the subject itself; a plain Subject replays nothing, so subscribers see only
            // double clicks that happen after they subscribe.
            return _StreamDoubleClickDown;
        }

        /// <summary>
        /// ダブルクリック（アップ）が行われた場合に条件を満たすデータを通知するストリームを取得します.
        /// </summary>
        /// <returns>ダブルクリックが行われた場合に条件を満たすデータを通知するストリーム.</returns>
        public IObservable<Vector3> OnDoubleClickUp()
        {
            return _StreamDoubleClickUp;
        }
    }
}
