/*
 * Static helpers that find the scene's EventSystem on each call, to enable or disable it or to
 * change its drag threshold. The first threshold seen is remembered so it can be restored later.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityGame.Utility
{
	/// <summary>
	/// EventSystem制御クラス
	/// </summary>
	public class EventSystemController
	{
		/// <summary>
		/// Set on the first SetDragThreshold call and kept for the process's life.
		/// </summary>
		private static int? _DefaultDragThreshold = null;

		/// <summary>
		/// 有効フラグ設定
		/// </summary>
		public static bool IsEnable
		{
			set
			{
				EventSystem eventSystem = GameObject.FindObjectOfType<EventSystem>();

				eventSystem.enabled = value;
			}
		}

		/// <summary>
		/// イベント成立スレッショルド設定
		/// </summary>
		/// <param name="val"></param>
		public static void SetDragThreshold(int val = -1)
		{
			EventSystem eventSystem = GameObject.FindObjectOfType<EventSystem>();

			if (_DefaultDragThreshold == null)
			{
				_DefaultDragThreshold = eventSystem.pixelDragThreshold;
			}

			// Zero or negative, including the default -1, restores the remembered value; for
			// example, Set(20) then Set() returns to the original value.
			if (val > 0)
			{
				eventSystem.pixelDragThreshold = val;
			}
			else
			{
				eventSystem.pixelDragThreshold = _DefaultDragThreshold.Value;
			}
		}
	}
}
