/*
 * Persistent sound player that builds pools of AudioSources from the inspector lists, one pool per
 * BGM or SE id in array order. BGM uses two slots, so a new track can fade in through _BgmCurve
 * while the previous one fades out. UpdateBgm recomputes each slot's volume every frame and scales
 * it by the config volume. An SE plays on the first idle source of its pool and returns that
 * source's index, which StopSe and IsPlayingSe take back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.Core
{
	/// <summary>
	/// 音を扱う
	/// </summary>
	public abstract class SoundSystem : Singleton<SoundSystem>
	{
		/// <summary>
		/// 無効値
		/// </summary>
		const int InvalidId = -1;

		/// <summary>
		/// フェード時間(秒)
		/// </summary>
		public const float FadeSec = 0.5f;

		/// <summary>
		/// プール
		/// </summary>
		[System.Serializable]
		class SoundPool
		{
			public AudioClip Clip = null;
			/// <summary>
			/// Number of sources made for this clip. For SE it caps how many copies can sound at
			/// once, while PlayBgm only uses the first source.
			/// </summary>
			public int Num = 1;
		}

		/// <summary>
		/// Volumeフェード
		/// </summary>
		enum VolumeFade
		{
			None,
			In,
			Out,
		}

		/// <summary>
		/// BGM用データ
		/// </summary>
		class BgmData
		{
			public float FadeTimer { get; set; }
			public float FadeTimerMax { get; set; }
			public VolumeFade VolFade { get; set; }
			public float CurveTimer { get; set; }
			public AudioSource Source { get; set; }
		}

		#region Inspector
		[SerializeField]
		AnimationCurve _BgmCurve = null;
		[SerializeField]
		SoundPool[] _PoolBgm = null;
		[SerializeField]
		SoundPool[] _PoolSe = null;
		#endregion

		List<List<AudioSource>> _Bgm = new List<List<AudioSource>>();
		List<List<AudioSource>> _Se = new List<List<AudioSource>>();

		int _CurrentBgmIndex = 0;							//現在再生しているBGMのデータを管理する添字
		/// <summary>
		/// Two slots let the outgoing track keep fading in one slot while the new track starts in
		/// the other.
		/// </summary>
		BgmData[] _BgmData = new BgmData[2];	//現在再生しているBGM	

		int _PlayingBgmId = InvalidId;	//再生中のBGMId
		/// <summary>
		/// Blocks SE playback. BGM is not stopped but muted through _BgmConfigVolume.
		/// </summary>
		bool _IsDisable = false;				//無効

		float _DefaultBgmVolume = 1f;			//BGM初期音量
		float _BgmConfigVolume;						//BGM設定音量

		/// <summary>
		/// 再生中のBGM番号を取得する
		/// </summary>
		public int PlayingBgm => _PlayingBgmId;

		void Awake()
		{
			// A duplicate removes its whole GameObject before building any sources.
			if (this != Instance)
			{
				Destroy(gameObject);
				return;
			}

			DontDestroyOnLoad(gameObject);

			//BGMのデータの初期化
			for (var i = 0; i < _BgmData.Length; ++i) _BgmData[i] = new BgmData();

			//BGMとSEのオブジェクト作成
			var bgmRoot = new GameObject("Bgm");
			bgmRoot.transform.SetParent(this.transform);
			foreach (var i in _PoolBgm)
			{
				var pool = new List<AudioSource>();
				for (var n = 0; n < i.Num; ++n)
				{
					var src = bgmRoot.AddComponent<AudioSource>();
					// Each source gets its own instance of the clip, and BGM sources also loop.
					src.clip = Instantiate(i.Clip);
					src.playOnAwake = false;
					src.loop = true;
					pool.Add(src);
				}
				_Bgm.Add(pool);
			}
			var seRoot = new GameObject("Se");
			seRoot.transform.SetParent(this.transform);
			foreach (var i in _PoolSe)
			{
				var pool = new List<AudioSource>();
				for (var n = 0; n < i.Num; ++n)
				{
					var src = seRoot.AddComponent<AudioSource>();
					src.clip = Instantiate(i.Clip);
					src.playOnAwake = false;
					pool.Add(src);
				}
				_Se.Add(pool);
			}

			//音声設定を反映する
			SetSoundSetting(false);
		}

		void Start()
		{
		}

		void Update()
		{
			UpdateBgm();
			UpdateSe();
		}

		/// <summary>
		/// 音声設定を反映する
		/// </summary>
		public void SetSoundSetting(bool disable)
		{
			_IsDisable = disable;
			// UpdateBgm multiplies this into every slot's volume each frame, so the change is
			// heard on the next frame without restarting any track.
			_BgmConfigVolume = _IsDisable ? 0f : 1f;
		}

		#region BGM
		/// <summary>
		/// バックグラウンド再生
		/// </summary>
		/// <param name="bgm">BGM</param>
		/// <param name="time">時間</param>
		protected void PlayBgm(int bgm, float time = 1f)
		{
			// Asking for the track that is already playing does nothing, so that track is not
			// restarted.
			if (bgm == InvalidId) return;

			//鳴っているBGMと異なるBGMの場合は切り替えを行う
			if (_PlayingBgmId != bgm)
			{
				//鳴らしているBGMが存在する
				if (null != _BgmData[_CurrentBgmIndex].Source && _BgmData[_CurrentBgmIndex].Source.isPlaying) StopBgm(_CurrentBgmIndex, time);

				//BGMのデータを進める
				_CurrentBgmIndex = (int)Mathf.Repeat(_CurrentBgmIndex + 1, _BgmData.Length);

				// The slot being reused may still hold the track from two switches back, and that
				// track is cut at once instead of finishing its fade.
				if (null != _BgmData[_CurrentBgmIndex].Source && _BgmData[_CurrentBgmIndex].Source.isPlaying) _BgmData[_CurrentBgmIndex].Source.Stop();

				//BGMの再生
				_PlayingBgmId = bgm;
				var curData = _BgmData[_CurrentBgmIndex];
				// Only the first source of a BGM pool is ever played.
				curData.Source = _Bgm[bgm][0];
				// The other slot lets go of this source if it still holds it (the same BGM stopped or
				// fading out), so its fade can neither turn down nor stop the track started here.
				foreach (var i in _BgmData)
				{
					if (i != curData && i.Source == curData.Source) i.Source = null;
				}
				curData.Source.Play();
				// With time 1 the volume is 0 at the start and, half a second later,
				// _BgmCurve(0.5) times the default and config volumes. A time of 0 or less starts
				// at full volume.
				if (time > 0f)
				{
					curData.Source.volume = 0f;
					curData.CurveTimer = 0f;
					curData.VolFade = VolumeFade.In;
					curData.FadeTimer = 0f;
					curData.FadeTimerMax = time;
				}
				else curData.Source.volume = _DefaultBgmVolume * _BgmConfigVolume;
			}
		}

		/// <summary>
		/// BGMを止める
		/// </summary>
		/// <param name="index">再生中のデータ番号</param>
		/// <param name="time">時間</param>
		protected void StopBgm(int index = InvalidId, float time = 1f)
		{
			// Only the default negative index clears the playing id. PlayBgm passes its slot and
			// sets a new id right after.
			if (index < 0)
			{
				_PlayingBgmId = InvalidId;
				index = _CurrentBgmIndex;
			}
			var curData = _BgmData[index];
			// UpdateBgm stops the source when the fade ends; with a time of 0 or less the source
			// stops at once.
			if (time > 0f)
			{
				curData.CurveTimer = 0f;
				curData.VolFade = VolumeFade.Out;
				curData.FadeTimer = 0f;
				curData.FadeTimerMax = time;
			}
			else curData.Source?.Stop();
		}

		/// <summary>
		/// BGMを一時停止する
		/// </summary>
		public void PauseBgm()
		{
			if (_PlayingBgmId == InvalidId) return;
			// Only the current slot is paused, so a slot still fading out keeps playing.
			_BgmData[_CurrentBgmIndex].Source.Pause();
		}

		/// <summary>
		/// BGMの一時停止を再開する
		/// </summary>
		public void ResumeBgm()
		{
			if (_PlayingBgmId == InvalidId) return;
			_BgmData[_CurrentBgmIndex].Source.UnPause();
		}

		/// <summary>
		/// BGMのアップデート
		/// </summary>
		protected virtual void UpdateBgm()
		{
			//全てのBGMのUpdate
			foreach (var i in _BgmData)
			{
				if (null == i.Source) continue;

				var volume = 0f;

				//現在のフェード状態でボリューム値を決める
				switch (i.VolFade)
				{
					case VolumeFade.In:
						//フェードが存在している
						i.FadeTimer += Time.deltaTime;
						// Clamping keeps the curve input at 1 on the final frame.
						if (i.FadeTimer >= i.FadeTimerMax)
						{
							//フェードイン終了
							i.FadeTimer = i.FadeTimerMax;
							i.VolFade = VolumeFade.None;
						}
						var evalIn = _BgmCurve.Evaluate(i.FadeTimer / i.FadeTimerMax);
						volume = evalIn * _DefaultBgmVolume;
						break;

					case VolumeFade.Out:
						//フェードが存在している
						i.FadeTimer += Time.deltaTime;
						if (i.FadeTimer >= i.FadeTimerMax)
						{
							//フェードアウト終了
							i.FadeTimer = i.FadeTimerMax;
							i.VolFade = VolumeFade.None;
							// The stopped source gets curve(0) times the volumes on this frame,
							// then 0 on later frames through the default branch.
							i.Source.Stop();
						}
						var evalOut = _BgmCurve.Evaluate(1.0f - (i.FadeTimer / i.FadeTimerMax));
						volume = evalOut * _DefaultBgmVolume;
						break;

					default:
						//通常
						if (i.Source.isPlaying) volume = _DefaultBgmVolume;
						break;
				}

				//ボリュームに反映
				i.Source.volume = volume * _BgmConfigVolume;
			}
		}
		#endregion

		#region SE
		/// <summary>
		/// SEを再生
		/// </summary>
		/// <param name="type">種別</param>
		/// <returns>オブジェ番号</returns>
		public int PlaySe(int type)
		{
			// When sound is disabled or the id is invalid, nothing plays and InvalidId is
			// returned.
			if (_IsDisable) return InvalidId;
			if (type == InvalidId) return InvalidId;

			// An id outside _Se throws inside the try and also ends as InvalidId.
			try
			{
				var pool = _Se[type];
				var index = 0;
				foreach (var i in pool)
				{
					// With Num 3 and sources 0 and 1 playing, source 2 plays and 2 is returned.
					// When all sources are busy, nothing is interrupted.
					if (!i.isPlaying)
					{
						//再生可能
						i.Play();
						return index;
					}
					++index;
				}
			}
			catch { }
			return InvalidId;
		}

		/// <summary>
		/// SEを止める
		/// </summary>
		/// <param name="type">種別</param>
		/// <param name="index">オブジェ番号</param>
		protected void StopSe(int type, int index)
		{
			if (_IsDisable) return;
			if (type == InvalidId) return;
			if (index < 0) return;

			// An out-of-range type or index is ignored through the catch.
			try { _Se[type][index].Stop(); }
			catch { }
		}

		/// <summary>
		/// SEが再生中かを調べる
		/// </summary>
		/// <param name="type">種別</param>
		/// <param name="index">オブジェ番号</param>
		/// <returns>再生中ならTRUE</returns>
		protected bool IsPlayingSe(int type, int index)
		{
			if (index < 0) return false;
			try { return _Se[type][index].isPlaying; }
			catch { }
			return false;
		}

		/// <summary>
		/// SEのアップデート
		/// 派生先で実装する
		/// </summary>
		protected virtual void UpdateSe()
		{

		}
		#endregion
	}
}
