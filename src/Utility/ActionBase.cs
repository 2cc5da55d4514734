using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Utility
{
	/// <summary>
	/// Per-frame action base: Update runs _Update, and the timed helpers are built on it or on
	/// coroutines of this component (so StopAllCoroutines cancels them). Declares no Awake or Start.
	/// </summary>
	public class ActionBase : MonoBehaviour
	{
		/// <summary>
		/// How far beyond the camera's view the world bounds reach, in world units.
		/// </summary>
		private const float ScreenMargin = 2.0f;

		/// <summary>
		/// World bounds shared by every action: the camera view widened by ScreenMargin on each
		/// side. Null until SetupScreenPos runs (Update sets them up from the main camera if so).
		/// </summary>
		protected static Vector2? _WorldMinPos = null;
		protected static Vector2? _WorldMaxPos = null;

		/// <summary>毎フレーム毎に行う処理</summary>
		protected UnityAction _Update = Utility.Nothing;

		protected virtual void Update()
		{
			if (_WorldMinPos == null && Camera.main != null)
			{
				SetupScreenPos();
			}
			_Update();
		}

		/// <summary>
		/// Stops the per-frame work, and with it any IntervalAction.
		/// </summary>
		protected void SetNothing()
		{
			_Update = Utility.Nothing;
		}

		/// <summary>
		/// Runs act every sec seconds from now on, in place of the current _Update (so SetNothing
		/// stops it). With isNow, act also runs at once; the interval is set first, so an act that
		/// calls SetNothing ends it.
		/// </summary>
		protected void IntervalAction(float sec, UnityAction act, bool isNow)
		{
			float timer = 0.0f;
			_Update = () =>
			{
				timer += Time.deltaTime;
				if (timer >= sec)
				{
					timer -= sec;
					act();
				}
			};
			if (isNow)
			{
				act();
			}
		}

		/// <summary>
		/// Runs act once after sec seconds. Leaves _Update alone, so several can be pending.
		/// </summary>
		protected void DelayAction(float sec, UnityAction act)
		{
			StartCoroutine(Delay(new WaitForSeconds(sec), act));
		}

		/// <summary>
		/// Runs act once on the next frame.
		/// </summary>
		protected void NextFrameAction(UnityAction act)
		{
			StartCoroutine(Delay(null, act));
		}

		/// <summary>
		/// Runs act once at the end of this frame.
		/// </summary>
		protected void CallEndOfFrame(UnityAction act)
		{
			StartCoroutine(Delay(new WaitForEndOfFrame(), act));
		}

		private IEnumerator Delay(object wait, UnityAction act)
		{
			yield return wait;
			act();
		}

		/// <summary>
		/// The object lies outside the world bounds.
		/// </summary>
		protected bool IsOuterScreen()
		{
			Vector2 pos = transform.position;
			return pos.x < _WorldMinPos.Value.x || _WorldMaxPos.Value.x < pos.x ||
				pos.y < _WorldMinPos.Value.y || _WorldMaxPos.Value.y < pos.y;
		}

		/// <summary>
		/// The object has gone below the world bounds, where nothing comes back from.
		/// </summary>
		protected bool IsDeadZone()
		{
			return transform.position.y < _WorldMinPos.Value.y;
		}

		/// <summary>
		/// Sets the world bounds from the main camera.
		/// </summary>
		protected void SetupScreenPos()
		{
			SetupScreenPos(Camera.main);
		}

		/// <summary>
		/// Sets the world bounds from the given camera's view.
		/// </summary>
		protected void SetupScreenPos(Camera camera)
		{
			_WorldMinPos = (Vector2)camera.ViewportToWorldPoint(Vector3.zero) - Vector2.one * ScreenMargin;
			_WorldMaxPos = (Vector2)camera.ViewportToWorldPoint(Vector3.one) + Vector2.one * ScreenMargin;
		}
	}
}
