/*
 * Static front for one rewarded video component. Its subclass supplies Setup, Load and Show and
 * reports back through the protected On methods. ReqLoad asks for a video until OnLoad sets the
 * loaded flag. Show(cb) plays only a loaded video and keeps cb; OnComplete marks the reward
 * earned, and OnClose calls cb once if it was earned, then loads the next video. BGM is paused at
 * OnStart and resumed on cancel or close.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityGame.App;

namespace UnityGame.Ad
{
	public abstract class AdVideo : MonoBehaviour
	{
		static AdVideo _Instance = null;

		bool _IsSetup = false;
		bool _IsLoaded = false;
		bool _IsCompleted = false;

		UnityAction _Finished;

		public static bool IsLoaded => null != _Instance ? _Instance._IsLoaded : false;

		protected abstract void Setup();
		protected abstract void Load();
		protected abstract void Show();

		void Awake()
		{
			if (null == _Instance)
			{
				_Instance = this;
				DontDestroyOnLoad(gameObject);
			}
			else Destroy(this);
		}

		void Start()
		{
			if (!_Instance._IsSetup)
			{
				Setup();
				_Instance._IsSetup = true;
			}
		}

		void Update()
		{
			
		}

		/// <summary>
		/// リクエスト
		/// </summary>
		public static void ReqLoad()
		{
			if (null == _Instance) return;
			if (_Instance._IsLoaded) return;

			_Instance.Load();
		}

		/// <summary>
		/// 表示
		/// </summary>
		/// <param name="cb"></param>
		public static void Show(UnityAction cb)
		{
			if (null == _Instance) return;

			// The earned flag is cleared even when nothing is loaded, and in that case cb is
			// dropped and never called.
			_Instance._IsCompleted = false;
			if (!_Instance._IsLoaded) return;

			_Instance._Finished = cb;
			_Instance.Show();
		}

		//広告画面の開始
		protected void OnStart(int spot)
		{
			//BGMを一時停止
			SoundManager.Instance?.PauseBgm();
		}

		/// <summary>
		/// 準備完了
		/// (ステータスをもとに広告が視聴可能なタイミングかをお知らせ。)
		/// </summary>
		protected void OnLoad(int spot)
		{
			_IsLoaded = true;
		}

		/// <summary>
		/// 取得失敗
		/// (ステータスをもとに広告が視聴できないタイミングのときのお知らせ。)
		/// </summary>
		protected void OnFailToLoad(int spot)
		{
			_IsLoaded = false;
		}

		/// <summary>
		/// 報酬獲得
		/// </summary>
		protected void OnComplete(int spot)
		{
			_IsLoaded = false;
			_IsCompleted = true;
			//spotは対象箇所を数字で表現したもの
		}

		/// <summary>
		/// キャンセルしました
		/// </summary>
		/// <param name="spot"></param>
		protected void OnCancel(int spot)
		{
			_IsLoaded = false;
			//BGMを再開
			SoundManager.Instance?.ResumeBgm();
		}

		protected void OnClose(int spot)
		{
			// A close without an earlier OnComplete skips the callback, so cb runs only for a
			// finished video.
			if
			(
				_IsCompleted &&
				null != _Finished
			)
			{
				_Finished();
				_Finished = null;
				_IsCompleted = false;
			}
			// _IsLoaded stays false until the subclass reports OnLoad for this new request.
			Load();
			//BGMを再開
			SoundManager.Instance?.ResumeBgm();
		}
	}
}
