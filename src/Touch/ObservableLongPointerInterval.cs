/*
 * Turns a held pointer into repeated long-press events and a quick press-and-release into a
 * short-press event, with a combined tap stream receiving both kinds. A pointer down schedules the
 * first long event, and Update fires it and schedules the next. Pointer up, pointer exit, deselect
 * or an application pause cancel the schedule. On release, the send flag decides whether a short
 * event is due. The accessors create the subjects lazily, so events nobody has asked for are
 * skipped, and every created subject completes on destroy.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine.EventSystems;
using UnityEngine;

namespace UnityGame.Touch
{
	/**
	 * タップしていると間隔をあけてイベント発火
	 */
	public class ObservableLongPointerInterval : ObservableTriggerBase, IPointerDownHandler, IPointerUpHandler, IDeselectHandler, IPointerExitHandler
	{
		[SerializeField]
		float _IntervalSecond = 1.0f;

		[SerializeField]
		float _IntervalNextSecond = 0.3f;

		Subject<Unit> _OnTap;
		Subject<Unit> _OnTapShort;
		Subject<Unit> _OnTapLong;
		Subject<Unit> _OnPointerUp;

		/// <summary>
		/// Realtime deadline of the next long event, or null when none is pending, so
		/// Time.timeScale does not affect it. With the default values, holding for 2 s fires at
		/// 1.0, 1.3, 1.6 and 1.9 s.
		/// </summary>
		float? _RaiseTime;

		/// <summary>
		/// シーケンス終了時にインスタンスが false でも connect を呼んで発火可能にする仕様だったので、フラグ実装
		/// </summary>
		bool _IsSendEvent;

		void Update()
		{
			//押している最中ならシーケンス終了時に通知可能にする
			if (_RaiseTime != null && _RaiseTime <= Time.realtimeSinceStartup)
			{
				_IsSendEvent = true;
				// 次回のイベント発火の予定をセットする
				_RaiseTime = Time.realtimeSinceStartup + _IntervalNextSecond;
				if (_OnTapLong != null)
				{
					_OnTapLong.OnNext (Unit.Default);
				}

				if (_OnTap != null) _OnTap.OnNext(Unit.Default);
			}
		}

		void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
		{
			_IsSendEvent = false;

			_RaiseTime = Time.realtimeSinceStartup + _IntervalSecond;
		}

		void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
		{
			_RaiseTime = null;

			if (!_IsSendEvent)
			{
				if (_OnTapShort != null)
				{
					_OnTapShort.OnNext(Unit.Default);
				}

				if (_OnTap != null) _OnTap.OnNext(Unit.Default);
			}
			if (_OnPointerUp != null) _OnPointerUp.OnNext(Unit.Default);
		}

		void IDeselectHandler.OnDeselect(BaseEventData eventData)
		{
			// Deselect and pointer exit cancel only the schedule and leave the send flag alone, so
			// a later release still emits a short tap if no long event had fired yet.
			_RaiseTime = null;
		}

		void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
		{
			_RaiseTime = null;
		}

		public IObservable<Unit> OnObservableTap()
		{
			return _OnTap ?? (_OnTap = new Subject<Unit>());
		}

		public IObservable<Unit> OnObservableShort()
		{
			return _OnTapShort ?? (_OnTapShort = new Subject<Unit>());
		}

		public IObservable<Unit> OnObservableLong()
		{
			return _OnTapLong ?? (_OnTapLong = new Subject<Unit>());
		}

		public IObservable<Unit> OnObservablePointerUp()
		{
			return _OnPointerUp ?? (_OnPointerUp = new Subject<Unit>());
		}

		protected override void RaiseOnCompletedOnDestroy()
		{
			if (_OnTap != null) _OnTap.OnCompleted();
			if (_OnTapShort != null) _OnTapShort.OnCompleted();
			if (_OnTapLong != null) _OnTapLong.OnCompleted();
			if (_OnPointerUp != null) _OnPointerUp.OnCompleted();
		}

        // Pause対応
        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                _RaiseTime = null;
                _IsSendEvent = false;
            }
        }
    }
}
