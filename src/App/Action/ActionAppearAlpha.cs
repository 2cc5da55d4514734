/*
 * Fades every child SpriteRenderer in from fully transparent to opaque. Awake collects the
 * renderers and zeroes their alpha. StartAction then installs a per-frame _Update closure that
 * sets alpha to timer / _Sec. On the last frame it clamps the timer to _Sec, so alpha lands
 * exactly on 1 when SetNothing is called.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Core;

namespace UnityGame.App.Action
{
	/// <summary>
	/// 徐々に現れるアクション
	/// </summary>
	public class ActionAppearAlpha : Utility.ActionBase, IActionEnemy
	{
		/// <summary>
		/// Fade length in seconds. For example, 0.3 with 0.1 s frames gives alpha 0.33, 0.67, then
		/// 1.0.
		/// </summary>
		[SerializeField] private float _Sec = 0.3f;
		private List<SpriteRenderer> _Sprites = new List<SpriteRenderer>();

		/// <summary>
		/// Renderers are gathered only once here, so children added later are not faded.
		/// </summary>
		private void Awake()
		{
			// 作成
			_Sprites = GetComponentsInChildren<SpriteRenderer>().ToList();
			// 全部透明にしておく
			_Sprites.ForEach(s => s.SetColorA(0.0f));
		}

		/// <summary>
		/// 徐々に現れるアクション開始
		/// </summary>
		public void StartAction()
		{
			// Time
			var timer = 0.0f;

			// 0で割れないため微小な数をいれとく
			_Sec = Mathf.Max(_Sec, 0.01f);

			// 更新に登録
			_Update = () =>
			{
				// 時間更新
				timer += Time.deltaTime;

				// 終了したら
				if(timer >= _Sec)
				{
					// 終了
					timer = _Sec;
					// アクション無し
					SetNothing();
				}

				// Spriteの透明度を上げていく
				_Sprites.ForEach(s => s.SetColorA(timer / _Sec));
			};
		}

		/// <summary>
		/// アクション終了
		/// </summary>
		public void FinishAction()
		{
			SetNothing();
		}
	}
}
