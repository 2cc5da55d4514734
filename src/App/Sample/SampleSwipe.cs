/*
 * Moves a sprite to the screen edge that matches the swipe direction. Start computes the
 * world-space edges of the main camera's viewport and half the sprite's size. It then subscribes
 * to each swipe interface present on the same object. Each swipe cancels any running tween and
 * moves the sprite over 0.5 s, stopping where its edge meets the screen edge so it stays fully
 * visible.
 */
using UniRx;
using UnityEngine;

namespace UnityGame.App.Sample
{
	/// <summary>
	/// サンプルスワイプ
	/// </summary>
	public class SampleSwipe : MonoBehaviour
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SampleSwipe()
		{
		}

		#region UnityEngine Callback

		/// <summary>
		/// 初期化
		/// </summary>
		private void Start()
		{
			// Viewport (0,0) maps to the bottom-left and (1,1) to the top-right. These are
			// computed once, so later camera or resolution changes are not reflected.
			float minX = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).x;
			float minY = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).y;
			float maxX = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0)).x;
			float maxY = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0)).y;

			// Half the sprite bounds. For example, with maxY = 5 and a sprite height of 2, a swipe
			// up moves it to y = 4, so its top touches the screen top.
			var size = GetComponent<SpriteRenderer>().bounds.size * 0.5f;

			//-----------------------------

			var swipeUp = GetComponent<UnityGame.Touch.IObservableSwipeUp>();
			// Each swipe interface is optional, and any that is missing is skipped.
			if (swipeUp != null)
			{
				swipeUp
					.OnSwipeUp()
					.Subscribe(_ =>
					{
						// Cancelling first lets a new swipe replace a tween still running, instead
						// of both tweens moving the object at once.
						LeanTween.cancel(gameObject);
						LeanTween.moveY(gameObject, maxY - size.y, 0.5f);
					});
			}

			//-----------------------------

			var swipeDown = GetComponent<UnityGame.Touch.IObservableSwipeDown>();
			if (swipeDown != null)
			{
				swipeDown
					.OnSwipeDown()
					.Subscribe(_ =>
					{
						LeanTween.cancel(gameObject);
						LeanTween.moveY(gameObject, minY + size.y, 0.5f);
					});
			}

			//-----------------------------

			var swipeRight = GetComponent<UnityGame.Touch.IObservableSwipeRight>();
			if (swipeRight != null)
			{
				swipeRight
					.OnSwipeRight()
					.Subscribe(_ =>
					{
						LeanTween.cancel(gameObject);
						LeanTween.moveX(gameObject, maxX - size.x, 0.5f);
					});
			}

			//----------------------------

			var swipeLeft = GetComponent<UnityGame.Touch.IObservableSwipeLeft>();
			if (swipeLeft != null)
			{
				swipeLeft
					.OnSwipeLeft()
					.Subscribe(_ =>
					{
						LeanTween.cancel(gameObject);
						LeanTween.moveX(gameObject, minX + size.x, 0.5f);
					});
			}

		}

		/// <summary>
		/// 毎フレーム
		/// </summary>
		private void Update()
		{

		}
		#endregion
	}
}
