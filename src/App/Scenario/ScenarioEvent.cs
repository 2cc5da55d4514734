/*
 * Plays a scripted scenario scene. On start it runs a coroutine that walks numbered text steps for
 * the current event number, world round and prefix, showing each step's lines over up to four
 * backdrops: world map, black screen, person and death. The backdrops always play in that order,
 * and the player taps to advance each line. The static EventNo and EventPrefix must be set before
 * the scene starts, because Sequence reads them once. The loop ends at the first step where all
 * four lookups return null; then the screen fades to black, every tween is cancelled and
 * GameController receives ScenarioFinished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace UnityGame.App.Scenario
{
	public class ScenarioEvent : Utility.ActionBase
	{
		/// <summary>
		/// Used as the stage number in TextData keys and, minus one, as the index into the position
		/// arrays, so it must start at 1 and stay within those arrays' lengths.
		/// </summary>
		public static int EventNo
		{
			get { return _EventNo; }
			set { _EventNo = value; }
		}
		private static int _EventNo = 0;

		/// <summary>
		/// Placed before the step number in each key, so "Ending" with step 2 looks up
		/// "Ending2_Map" and so on; the value "Ending" also selects BGM7_2 in Start.
		/// </summary>
		public static string EventPrefix
		{
			get { return _EventPrefix; }
			set { _EventPrefix = value; }
		}
		private static string _EventPrefix = "";
		
		[SerializeField]
		private GameObject _WorldMap = null;

		[SerializeField]
		private GameObject _Black = null;

		[SerializeField]
		private GameObject _Human = null;

		[SerializeField]
		private GameObject _Death = null;

		[SerializeField]
		private CanvasGroup _CanvasGroup = null;

		[SerializeField]
		private Text _Text = null;

		[SerializeField]
		private TypefaceAnimator _Anim = null;

		[SerializeField]
		private Camera _Camera = null;

		[SerializeField]
		private GameObject _TargetMap = null;

		[SerializeField]
		private GameObject _ImageHuman = null;

		[SerializeField]
		private GameObject _TargetHuman = null;

		[SerializeField]
		private GameObject _TargetHumanMini = null;

		[SerializeField]
		private GameObject[] _PositionMap = null;

		[SerializeField]
		private GameObject[] _PositionHuman = null;

		[SerializeField]
		private Vector2[] _HumanCenterPos = null;
		
		[SerializeField]
		private float _TransitionSec = 0.3f;

		[SerializeField]
		private float _TransitionAfterSec = 0.5f;

		[SerializeField]
		private float _RotateSec = 5;

		[SerializeField]
		private float _FadeSec = 1;

		//最初の会話前
		[SerializeField]
		private float _FirstTimeSec = 2;

		/// <summary>
		/// FadeManager must exist because Sequence ends by calling its BlackOut through the
		/// singleton.
		/// </summary>
		void Awake ()
		{
			if (Core.Singleton<Core.FadeManager>.Instance == null)
			{
				new GameObject("FadeManager").AddComponent<Core.FadeManager>();
			}
		}

		void Start ()
		{
			StartCoroutine(Sequence());

			SoundManager.Instance.PlayBgm(
				EventPrefix.Equals("Ending") ? SoundManager.Bgm.BGM7_2 : SoundManager.Bgm.BGM7_1);

			//4:3を維持する（スケール変更を受けずにシナリオを表示する）
			_Camera.orthographicSize *= Ad.AdUtility.ScalingAspect2();
		}

		/// <summary>
		/// Advances one step per pass, building four keys from the step number, and plays every
		/// backdrop in that step that has lines. Each fade-out runs on while the next backdrop
		/// starts.
		/// </summary>
		IEnumerator Sequence ()
		{
			//プレイデータ
			var saveData = SaveManager.Instance.Game;

			//イベントNo
			var eventNo = EventNo;
			
			//世界周回数
			var round = saveData.ScenarioFlag.Round;
			
			//セリフ順（表示順：1,2,3...）
			var index = 1;

			//マップの切り替えを判断
			bool isTransition = false;
			

			//プレイテキストの取得・表示
			var eventPrefix = EventPrefix;
			// Set after a black-screen block, so the next step first fades _Black back in; the
			// black layer stays clear until then.
			var isWait = false;
			// Captured once, so each person step offsets the mini marker from the same origin
			// instead of from where the previous step left it.
			var mapPos = _TargetHumanMini.transform.position;
			while(true)
			{
				// With prefix "" and step 1 the keys are "1_Map", "1_Black", "1_Human" and
				// "1_Death"; GetScenario returns null lines when entry 0 of a key is missing.
				var mapLines = TextData.GetScenario(eventNo, round, string.Format("{0}{1}_Map", eventPrefix, index)).Param0;
				var blackLines = TextData.GetScenario(eventNo, round, string.Format("{0}{1}_Black", eventPrefix, index)).Param0;
				var humanLines = TextData.GetScenario(eventNo, round, string.Format("{0}{1}_Human", eventPrefix, index)).Param0;
				var deathLines = TextData.GetScenario(eventNo, round, string.Format("{0}{1}_Death", eventPrefix, index)).Param0;

				//セリフ表示で会話終了
				if(mapLines == null &&
					blackLines == null &&
					humanLines == null &&
					deathLines == null)
				{
					break;
				}

				//ブラックアウトの完了待ち
				if(isWait)
				{
					isWait = false;
					// This fade back to black is not awaited; the step continues at once.
					LeanTween.alpha(_Black, 1, _TransitionSec);
				}

				//マップ
				if(mapLines != null &&
				   mapLines.Count > 0)
				{
					//アクティブ表示
					_TargetMap.SetActive(round <= 1);

					//マップ描画
					_TargetMap.transform.position = _PositionMap[eventNo - 1].transform.position;
					// Spins the map's first child by -720 degrees per _RotateSec, repeated 999
					// times; the id is kept so the fade-out callback can stop it.
					var mapRotateId = LeanTween.rotateZ(_TargetMap.transform.GetChild(0).gameObject, -720, _RotateSec).setLoopCount(999).uniqueId;

					//マップを非表示
					LeanTween.alpha(_WorldMap, 0, 0);

					// Waits a frame so the instant fade to transparent takes effect before the map
					// is activated.
					yield return null;

					//切り替えトランジションの最中
					if(isTransition)
					{
						// isTransition stays true until the previous backdrop's fade-out callback
						// runs, so this waits one transition length and the fade-in starts after
						// that fade-out.
						yield return new WaitForSeconds(_TransitionSec);
					}

					//マップ表示
					_WorldMap.SetActive(true);

					//マップをフェードイン
					LeanTween.alpha(_WorldMap, 1, _TransitionSec);

					//最初の会話表示時の待ち時間
					yield return new WaitForSeconds(index == 1 ? _FirstTimeSec : _TransitionAfterSec);

					//会話
					yield return PlayText(mapLines);

					//切り替え可能
					isTransition = true;

					// Not awaited: the loop moves to the next backdrop while this fade runs, and
					// the callback clears isTransition, deactivates the map and stops its spin.
					LeanTween.alpha(_WorldMap, 0, _TransitionSec).setOnComplete(
						() => {
							//切り替え完了
							isTransition = false;

							//タップ回避の為
							_WorldMap.SetActive(false);

							//回転停止
							LeanTween.cancel(mapRotateId);
						});
				}
				
				//黒画面
				if(blackLines != null &&
				   blackLines.Count > 0)
				{
					//暗転を解除
					LeanTween.alpha(_Black, 0, _TransitionSec);

					//最初の会話表示時の待ち時間
					yield return new WaitForSeconds(index == 1 ? _FirstTimeSec : _TransitionAfterSec);

					//会話
					yield return PlayText(blackLines);

					//切り替え可能
					isWait = true;
				}
				
				//改生
				if(humanLines != null &&
				   humanLines.Count > 0)
				{
					//人物描画
					var humanPos = (Vector3)_HumanCenterPos[eventNo - 1] - (_PositionHuman[eventNo - 1].transform.position * _ImageHuman.transform.localScale.x);
					_TargetHuman.transform.position = _HumanCenterPos[eventNo - 1];
					// The image is offset by the marker position times the image scale, so the
					// marker point lands on the center: center (0,0), marker (2,1), scale 3 places
					// the image at (-6,-3).
					_ImageHuman.transform.position = humanPos;
					var humanRotateId = LeanTween.rotateZ(_TargetHuman.transform.GetChild(0).gameObject, -720, _RotateSec).setLoopCount(999).uniqueId;

					// Places the small marker relative to the fixed map origin: mapPos (1,1),
					// marker (2,1), scale 0.5 gives (2,1.5).
					_TargetHumanMini.transform.position = mapPos + (_PositionHuman[eventNo - 1].transform.position * _TargetHumanMini.transform.localScale.x);
					var miniRotateId = LeanTween.rotateZ(_TargetHumanMini.transform.GetChild(0).gameObject, -720, _RotateSec).setLoopCount(999).uniqueId;

					//切り替えトランジションの最中
					if(isTransition)
					{
						yield return new WaitForSeconds(_TransitionSec);
					}

					//人物を非表示
					LeanTween.alpha(_Human, 0, 0);

					yield return null;

					//人物表示
					_Human.SetActive(true);

					//人物をフェードイン
					LeanTween.alpha(_Human, 1, _TransitionSec);

					//最初の会話表示時の待ち時間
					yield return new WaitForSeconds(index == 1 ? _FirstTimeSec : _TransitionAfterSec);

					//会話
					yield return PlayText(humanLines);

					//切り替え可能
					isTransition = true;

					//"人物フェードアウトしながら、次のシーンへ移行"
					LeanTween.alpha(_Human, 0, _TransitionSec).setOnComplete(
						() => {
							//切り替え完了
							isTransition = false;

							//タップ回避の為
							_Human.SetActive(false);

							//回転停止
							LeanTween.cancel(humanRotateId);
							LeanTween.cancel(miniRotateId);
						});
				}
				
				//死
				if(deathLines != null &&
				   deathLines.Count > 0)
				{
					// Same fade pattern as the other backdrops, but this one has no spin, and it
					// waits the frame before checking isTransition.
					LeanTween.alpha(_Death, 0, 0);

					yield return null;

					//切り替えトランジションの最中
					if(isTransition)
					{
						yield return new WaitForSeconds(_TransitionSec);
					}

					_Death.SetActive(true);

					LeanTween.alpha(_Death, 1, _TransitionSec);

					//最初の会話表示時の待ち時間
					yield return new WaitForSeconds(index == 1 ? _FirstTimeSec : _TransitionAfterSec);

					//会話
					yield return PlayText(deathLines);

					//切り替え可能
					isTransition = true;

					// The callback only clears isTransition and hides the layer, because no
					// rotation was started for it.
					LeanTween.alpha(_Death, 0, _TransitionSec).setOnComplete(
						() => {
							//切り替え完了
							isTransition = false;

							//タップ回避の為
							_Death.SetActive(false);
						});
				}
				
				//次へ
				index += 1;
			}
			
			//フェードアウトしてシーン切り替え
			Core.Singleton<Core.FadeManager>.Instance.BlackOut(_FadeSec, () =>
				                                                   {
				//シーナリオ表示中のTween解除（遅延を残さない為）
				LeanTween.cancelAll();

				//シナリオ終了通知
				Core.Singleton<GameController>.Instance.SendEvent(GameEvent.ScenarioFinished);
			});
			
			//シーナリオ音楽停止
			SoundManager.Instance.StopBgm(SoundManager.Bgm.None, _FadeSec);
		}

		/// <summary>
		/// Shows the lines one at a time and advances on left-button release. A tap while a line is
		/// animating jumps the animation to its end; a tap after the last line fades the text
		/// background out, and the method returns once that fade completes.
		/// </summary>
		IEnumerator PlayText (List<string> texts)
		{
			//セリフ表示完了フラグ
			bool isComplete = false;
			//セリフの数繰り返す
			int index = 0;
			bool isLoop = true;

			_Anim.onStart.AddListener(() => isComplete = false);
			_Anim.onComplete.AddListener(() => isComplete = true);

			//1行セリフ表示
			var showLine = new UnityAction(() =>
			                              {
				// index counts lines already shown, so the check index < texts.Count decides
				// whether another line remains.
				_Text.text = texts[index ++];
				// Animation time scales with length: 25 characters give 2.5 seconds.
				_Anim.duration = _Text.text.Length / 10f;
				_Anim.Play();
			});

			//テキストの背景を表示
			LeanTween.alphaCanvas(_CanvasGroup, 1, 0.3f);

			//テキスト1行目を表示
			showLine();

			//最初のタップ入力は無視
			var ignoreFirst = Input.GetMouseButtonDown(0) || Input.GetMouseButton(0);

			// If the button was down when the text opened, its release is skipped, so the tap that
			// ended the previous block does not also pass the first line.
			while(isLoop)
			{
				//マウスクリック（左ボタンを離した時）
				if(Input.GetMouseButtonUp(0))
				{
					//最初のタップ入力は無視
					if(ignoreFirst)
					{
						ignoreFirst = false;
					}
					else
					{
						//会話表示
						if(isComplete)
						{
							//会話続行
							if(index < texts.Count)
							{
								//テキスト2行目,3行目を表示
								showLine();
							}
							//会話終了
							else
							{
								// Ignores time scale so the fade finishes even when time is
								// paused; isLoop clears only in the callback, so polling continues
								// during the fade.
								LeanTween.alphaCanvas(_CanvasGroup, 0, 0.3f).setIgnoreTimeScale(true).setOnComplete(() => isLoop = false);
							}
						}
						//表示中
						else
						{
							// Ends the running animation at once; onComplete then sets isComplete,
							// and the next tap advances.
							_Anim.progress = 1;
						}
					}
				}

				yield return null;
			}

			// Clears the flag handlers added at the start, so the next call does not stack another
			// set.
			_Anim.onStart.RemoveAllListeners();
			_Anim.onComplete.RemoveAllListeners();

			yield break;
		}

		/// <summary>
		/// Counts how many of the four step-1 blocks have lines for the saved round, and returns
		/// true when at least one does. A missing block gives null, which compares as not greater
		/// than zero.
		/// </summary>
		public static bool IsExistScenario(int no, string prefix)
		{
			var saveData = SaveManager.Instance.Game;
			var round = saveData.ScenarioFlag.Round;

			var count = 0;

			count += TextData.GetScenario(no, round, string.Format("{0}1_Map", prefix)).Param0?.Count > 0 ? 1 : 0;
			count += TextData.GetScenario(no, round, string.Format("{0}1_Black", prefix)).Param0?.Count > 0 ? 1 : 0;
			count += TextData.GetScenario(no, round, string.Format("{0}1_Human", prefix)).Param0?.Count > 0 ? 1 : 0;
			count += TextData.GetScenario(no, round, string.Format("{0}1_Death", prefix)).Param0?.Count > 0 ? 1 : 0;

			return count > 0;
		}
	}
}
