using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Utility
{
	/// <summary>
	/// タイマー
	/// </summary>
	public class Timer : MonoBehaviour
	{
		private float _Timer;
		private UnityAction _Callback;
		// ゲームオブジェクト削除フラグ
		private bool _IsDestroyGo;

		/// <summary>開始時処理</summary>
		private void Start()
		{
		}

		/// <summary>更新時処理</summary>
		private void Update()
		{
			// Counts down each frame. At or below zero it fires once and removes itself: the whole
			// object if Set created it, otherwise only this component.
			_Timer -= Time.deltaTime;

			if (_Timer <= 0f)
			{
				_Callback();

				if (_IsDestroyGo)
				{
					Destroy(gameObject);
				}
				else
				{
					Destroy(this);
				}
			}
		}

		/// <summary>
		/// 呼び出し
		/// </summary>
		/// <param name="sec">秒</param>
		/// <param name="cb">コールバック</param>
		/// <param name="isDestroyGo">ゲームオブジェクト破棄フラグ</param>
		public void Call(float sec, UnityAction cb, bool isDestroyGo)
		{
			// A zero or negative sec fires on the first Update. Call this right after
			// AddComponent, before that Update reads _Callback.
			_Timer = sec;
			_Callback = cb;
			_IsDestroyGo = isDestroyGo;
		}

		/// <summary>
		/// セット
		/// </summary>
		/// <param name="sec"></param>
		/// <param name="cb"></param>
		public static void Set(float sec, UnityAction cb)
		{
			// 自身でゲームオブジェクト生成
			GameObject go = new GameObject();
			// A bare GameObject is created, and it is destroyed when the timer fires.
			Timer timer = go.AddComponent<Timer>();

			timer.Call(sec, cb, true);
		}

		/// <summary>
		/// セット
		/// </summary>
		/// <param name="go"></param>
		/// <param name="sec"></param>
		/// <param name="cb"></param>
		public static void Set(GameObject go, float sec, UnityAction cb)
		{
			// The component goes on the caller's object; only the component is removed afterwards.
			Timer timer = go.AddComponent<Timer>();

			timer.Call(sec, cb, false);
		}
	}
}
