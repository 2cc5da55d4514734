/*
 * Keeps the remaining play time in seconds as an observable value and counts it down while the
 * game is in Play. It resets on Init, subtracts a penalty on each player death, and stops on game
 * over or stage clear. When the time reaches zero it stops and sends GameOver at the end of the
 * frame.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App
{
public class CountDown : ActionBase, IObservablePropFloat
{
	#region Editor

	[SerializeField] float _Sec = 30;

	#endregion

	ReactiveProperty<float> _Timer = new ReactiveProperty<float>(0);

	// Startより先に実行
	void Awake()
	{
		// This runs before Start subscribes, so the zero check sees _Sec on subscription rather
		// than the initial 0; a _Sec of 0 or less still ends the game at once.
		_Timer.Value = _Sec;
	}

	// Awakeより後で実行
	void Start()
	{
		var sm_Status = Singleton<GameController>.Instance.StreamStatus;
		var sm_Event = Singleton<GameController>.Instance.StreamEvent;

		// ゲーム初期化に
		sm_Status
			.Where(s => s == GameStatus.Init)
			.Subscribe(_ =>
			{
				_Timer.Value = _Sec;
			});

		// ゲーム開始に
		sm_Status
			.Where(s => s == GameStatus.Play)
			.Subscribe(_ =>
			{
				_Update = UpdateCountDown;
			});

		// ゲームオーバーに
		sm_Status
			.Where(s => s == GameStatus.GameOver)
			.Subscribe(_ =>
			{
				SetNothing();
			});

		// プレイヤーが死んだときにタイムを減らす
		sm_Event
			.Where(s => s == GameEvent.Death) // プレイヤーが死んだ
			.Subscribe(_ =>
			{
				// The penalty is not clamped, so with 2 seconds left and a penalty of 5 the timer
				// becomes -3, which still triggers the time-out check.
				_Timer.Value -= Singleton<GameController>.Instance.DataPlayer.PenaltySec;
			});

		// ステージのクリア
		sm_Event
			.Where(s => s == GameEvent.StageClear)
			.Subscribe(_ => SetNothing());

		// 時間切れのとき
		_Timer.Where(v => v <= 0).Subscribe(_ =>
		{
			SetNothing(); // カウントストップ
			CallEndOfFrame(() =>
			{
				Singleton<GameController>.Instance.SendStatus(GameStatus.GameOver);
			});
		});
	}

	// タイムの進行(秒)
	void UpdateCountDown()
	{
		// Clamped at zero, so with 0.01 seconds left and a frame of 0.016 the value becomes 0, not
		// -0.006.
		_Timer.Value = Mathf.Max(0, _Timer.Value - Time.deltaTime);
	}

	/// <summary>残り時間の通知</summary>
	public IObservable<float> OnStreamPropFloat() {return _Timer;}
}
}
