/*
 * Fires fan-shaped volleys of pooled enemy shells from this object, repeating them at a fixed
 * interval a set number of times, or endlessly when the count is 0. The shot callback takes a
 * shell from the pool and fills a ShellEmParameter with the damage and score received through
 * SetDelivaryShellParameter plus the pattern's speed settings. It then arms the shell's return to
 * the pool. The first volley fires on the frame after StartAction, later ones through
 * IntervalAction. Update runs _UpdateEx, which calls Done once the count is spent and the
 * generator reports finished. OnShot gives a stream that is notified after each volley.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UniRx;
using UnityGame.App;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
	/// <summary>
	/// 扇状に弾を発射するアクション
	/// </summary>
	public class Shooter : ActionOrder, IDeliveryShellEmParameter, IObservableShot
	{
		/// <summary>弾のプレハブ</summary>
		[SerializeField]
		private GameObject _PrefabShell = null;
		/// <summary>弾の生存時間</summary>
		[SerializeField]
		private float _Life = 10.0f;
		/// <summary>ループ数</summary>
		[SerializeField]
		private int _LoopCount = 1;
		/// <summary>ループの発射間隔</summary>
		[SerializeField]
		private float _Interval = 1;
		/// <summary>弾の角度による攻撃パターンリスト</summary>
		[SerializeField]
		private List<RadialData> _ListAtk = new List<RadialData>();

		/// <summary>プーラー</summary>
		private Pooler _Pooler;
		private CustomInteger _ShellVitality;
		private CustomInteger _ShellScore;
		private Subject<Unit> _StreamShot = null;
		/// <summary>毎フレーム毎に行う処理</summary>
		protected UnityAction _UpdateEx = Utility.Utility.Nothing;


		/// <summary>
		/// パラメータ類は正しくセットされているか
		/// </summary>
		public bool IsValid { get { return _PrefabShell != null && _ListAtk.Count > 0; } }


		private void Start()
		{
			if (IsValid == true)
			{
				// The pool is fetched only when IsValid holds, which matches the guard in
				// StartAction. Setup hands back the existing pool when another shooter uses a
				// prefab with the same name.
				_Pooler = GameObject.FindGameObjectWithTag("Pooler/ShellEnemy").GetComponent<PoolManager>().Setup(_PrefabShell, 10);
			}
		}

		/// <summary>
		/// 開始処理
		/// </summary>
		protected override void StartAction()
		{
			// 無効の場合は何もしない
			if (enabled == false) return;
			// パラメータ類が正しくセットされていない場合は終了する
			if (IsValid == false)
			{
				// Invalid settings report completion at once, with no shells fired.
				Done();
				return;
			}

			// 扇状グループ生成者
			GeneratorRadialData radial;
			// 弾の生成と発射処理
			UnityAction<Vector2, RadialData> shot = (dir, atk) =>
			{
				// プールから取り出し弾を撃つ
				var go = _Pooler.Get(false);
				ShellEmParameter setParam = new ShellEmParameter();
				setParam.Damage = _ShellVitality;
				setParam.Score = _ShellScore;
				setParam.Life = _Life;
				setParam.Direction = dir;
				setParam.Speed = atk.Speed;
				setParam.IsDeceleration = atk.IsDeceleration;
				setParam.MinimumSpeed = atk.MinimumSpeed;
				setParam.DecelerationSpeedSec = atk.DecelerationSpeedSec;
				go.transform.position = transform.position;
				var param = go.GetComponent<IDeliveryShellEmParameter>();
				// ダメージ設定をしない弾がある
				if (param != null) { param.SetDelivaryShellParameter(setParam); }

				// 弾のプールの有効化
				var pooler = go.GetComponent<Utility.IPooler>();
				// The release callback sends the shell back to this shooter's pool.
				pooler.Activation(() => _Pooler.Free(go));
			};

			// ループ数
			var loop = _LoopCount;

			// 生成
			radial = new GeneratorRadialData();
			radial.ListRadial = _ListAtk;

			UnityAction act = () =>
			{
				// 扇状の弾を生成して発射する
				radial.Shot(this, shot);

				//  無限ループでないなら
				if (_LoopCount > 0)
				{
					// 残りループ数を減らす
					loop = loop - 1;
				}

				// UniRx
				if (_StreamShot != null)
				{
					_StreamShot.OnNext(Unit.Default);
				}
			};

			// 撃つ
			NextFrameAction(() =>
			{
				act();

				// 弾を撃つまでの間隔
				if (_LoopCount == 0 || 1 <= loop)
				{
					IntervalAction(_Interval, act, false);
				}

				_UpdateEx = () =>
				{
					// 終了処理
					if (_LoopCount > 0 && loop <= 0 && radial.IsFinish == true)
					{
						Done();
						// Resetting the delegate makes Done run only once.
						_UpdateEx = Utility.Utility.Nothing;
					}
				};
			});

		}

		protected override void Update()
		{
			base.Update();
			_UpdateEx();
		}


		private float GetDelay(RadialData atk, int index)
		{
			float delay;
			if (atk.IsRandomDelay == true)
			{
				// A random delay is StartDelay plus a value between Delay and DelayRandomEnd.
				// Otherwise the delay is spaced by index, e.g. StartDelay 0.5, Delay 0.1, index 3
				// gives 0.8.
				delay = atk.StartDelay + UnityEngine.Random.Range(atk.Delay, atk.DelayRandomEnd);
			}
			else
			{
				delay = atk.StartDelay + atk.Delay * index;
			}

			return delay;
		}

		#region IDeliveryShellEmParameter

		/// <summary>
		/// 弾へ渡すパラメータ
		/// </summary>
		/// <param name="param"></param>
		public void SetDelivaryShellParameter(ShellEmParameter param)
		{
			_ShellVitality = param.Damage;
			_ShellScore = param.Score;
		}

		#endregion

		#region IObservableShot
		public IObservable<Unit> OnShot()
		{
			// The subject is created on first request; until then, volleys skip OnNext.
			return _StreamShot ?? (_StreamShot = new Subject<Unit>());
		}
		#endregion
	}


	/// <summary>
	/// 扇状の弾攻撃データ
	/// </summary>
	[Serializable]
	public class RadialData
	{
		public enum ShotIntervalType
		{
			/// <summary>等間隔</summary>
			Evenly,
			/// <summary>ランダム</summary>
			Random,
		}

		/// <summary>発射開始になるまでの待機時間</summary>
		public float StartDelay = 0;
		/// <summary>指定角度</summary>
		public float Angle = 0;
		/// <summary>指定角度を中心にした発射範囲</summary>
		public float Range = 0;
		/// <summary>等間隔or中央ランダム</summary>
		public ShotIntervalType ShotInterval = ShotIntervalType.Evenly;
		/// <summary>一度に発射する弾の数</summary>
		public int OneShotNum = 0;
		/// <summary>弾の移動速度</summary>
		public float Speed = 0;
		/// <summary> 最低速度</summary>
		public float MinimumSpeed = 0;
		/// <summary>減速にかかる時間</summary>
		public float DecelerationSpeedSec = 0;
		/// <summary>弾の間隔をランダムにするか</summary>
		public bool IsRandomDelay = false;
		/// <summary>弾と弾の間隔or弾のランダム間隔の始</summary>
		public float Delay = 0;
		/// <summary>ランダム間隔の終</summary>
		public float DelayRandomEnd = 0;
		/// <summary>　弾が減速するか</summary>
		public bool IsDeceleration;
		/// <summary>　逆回転させるかどうか</summary>
		public bool IsReverse = false;
	}
}
