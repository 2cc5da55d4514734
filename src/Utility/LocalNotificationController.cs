/*
 * Schedules a local notification with localized text when the app pauses and cancels it on resume
 * and at start. The object is kept across scene loads.
 */
using UnityEngine;
using UnityGame.App;

namespace UnityGame.Utility
{
	/// <summary>
	/// 通知管理
	/// </summary>
	public class LocalNotificationController : MonoBehaviour
	{
		/// <summary>
		/// The same number is used for sending and cancelling, so a cancel removes the notification
		/// sent earlier.
		/// </summary>
		private const int LocalNotificationNo = 1;
		[SerializeField] private string _MessageId = "";

		/// <summary>起動時処理</summary>
		private void Awake()
		{
			DontDestroyOnLoad(this);
		}

		/// <summary>開始時処理</summary>
		private void Start()
		{
			// ノーティフィケーションキャンセル
			Plugins.CancelLocalNotification(LocalNotificationNo);
		}

		/// <summary>アプリケーションポーズ</summary>
		/// <param name="pause"></param>
		public void OnApplicationPause(bool pause)
		{
			if (pause)
			{
				// ノーティフィケーション登録
				string message = TextData.Get(_MessageId);
				// The title is the product name; the message comes from TextData by _MessageId.
				Plugins.SendLocalNotification(0, LocalNotificationNo, Application.productName, message, 1);
			}
			else
			{
				// ノーティフィケーションキャンセル
				Plugins.CancelLocalNotification(LocalNotificationNo);
			}
		}
	}
}
