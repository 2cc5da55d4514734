/*
 * Runs a scripted, one-time tutorial as a single coroutine that waits on game and UI events and
 * then highlights one button at a time. StartTutorial waits for game status changes, UI results,
 * opened or closed screens and button clicks, in a fixed order. At each step it calls SetBlack,
 * SetCircle or SetBox to dim the screen and point the mask and effect at a target found by tag.
 * PlayText shows a numbered batch of lines and waits for taps. The static IsTutorial flag and
 * SaveManager's IsIgnoreSave are held on during the tutorial and cleared near its end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityGame.App.View;
using UnityGame.Core;
using UnityGame.Core.UI;
using UniRx.Triggers;
using UnityGame.Ad;

namespace UnityGame.App.Tutorial
{
    /// <summary>
    /// チュートリアル演出
    /// </summary>
    public class TutorialManager : Singleton<TutorialManager>
    {
        /// <summary>UI一覧</summary>
        private List<UIBase> _ListUI;
        /// <summary>データコンテナ</summary>
        [SerializeField]
        private DataGame _DataGame = null;
        /// <summary>背景画像</summary>
        [SerializeField]
        private GameObject _Black = null;
        /// <summary>ボタン光(円)</summary>
        [SerializeField]
        private GameObject _CircleMask = null;
        /// <summary>ボタン光(四角)</summary>
        [SerializeField]
        private GameObject _BoxMask = null;
        /// <summary>見える位置調整</summary>
        [SerializeField]
        private GameObject _BoxView = null;
        /// <summary>チュートリアル用キャンバス</summary>
        [SerializeField]
        private GameObject _Canvas = null;
        /// <summary>ボタンエフェクト</summary>
        [SerializeField]
        private GameObject _BtnEffect = null;
        /// <summary>ボタンエフェクト2</summary>
        [SerializeField]
        private GameObject _BtnEffect2 = null;
        /// <summary>スプライトエフェクト</summary>
        [SerializeField]
        private Sprite[] _SpriteEffect = null;

        /// <summary>シーン遷移需用</summary>
        public static bool IsTutorial
        {
            // Static, so the flag is read and written through the class and not through a scene
            // instance.
            get { return _IsTutorial; }
            set { _IsTutorial = value; }
        }
        private static bool _IsTutorial = false;

        /// <summary>縦長用の拡大率</summary>
        private float _ScaleVertical = 1;

        /// <summary>
        /// StartCoroutine runs StartTutorial up to its first yield, before _ScaleVertical is set
        /// below. The code before that yield does not read _ScaleVertical, so the order works.
        /// </summary>
        private void Start() {

            // UI一覧
            _ListUI = GameObject.FindWithTag("CanvasUI").GetComponentsInChildren<UIBase>()?.ToList();

            StartCoroutine(StartTutorial());

            // 縦長対応
            if (AdUtility.IsVerticallyLong())
            {
                // Stays 1 on non-tall screens. It multiplies every mask and effect scale and the
                // guard-button offset.
                _ScaleVertical = AdUtility.ScalingAspect();
            }

            // アナリティクス送信
            Analytics.StartTutorial();
        }

        /// <summary>
        /// UIが開いている/閉じるまで待機
        /// </summary>
        /// <typeparam name="T">UI</typeparam>
        /// <param name="enabled">true = 開く false = 閉じる</param>
        /// <returns></returns>
        private IEnumerator WaitUIEnable<T>(bool enabled)
        {
            // Polls once per frame until at least one listed UI of type T has IsShow equal to
            // enabled. If _ListUI holds no UI of type T, Any stays false and the wait never ends.
            while (!_ListUI.Where(x => x is T).Any(x => x.IsShow == enabled))
            {
                yield return null;
            }
        }

        /// <summary>
        /// チュートリアル本編
        /// </summary>
        /// <returns></returns>
        private IEnumerator StartTutorial()
        {
            // The radii become the mask's SphereCollider.radius in SetCircle.
            const float CUSTOM_RADIUS = 1.7f;   // カスタマイズボタン用の当たり判定のサイズ
            const float RETRY_RADIUS = 2.28f;   // リトライボタン用の当たり判定のサイズ
            const float GRUARD_RADIUS = 1.28f;  // ガードボタン用の当たり判定のサイズ
            // Scaled by _ScaleVertical before use. For example, 1.28 × 1.2 moves the mask up 1.536
            // units.
            const float GRUARD_OFFSET = 1.28f;  // ガードボタン用の座標オフセット

            var save = SaveManager.Instance;
            // Stays true through both tutorial battles and is cleared only just before the
            // explicit Save near the end.
            save.IsIgnoreSave = true;                // セーブしない
            // The tutorial tracks only the first equipped weapon. Its Lv is polled later to end
            // the enhancement step.
            var weaponNo = save.Game.EquipWeaponNo[0];   // 初期はこいつで固定
            var weapon = save.Game.WeaponList.FirstOrDefault(x => x.No == weaponNo);

            // UI
            var game = Singleton<GameController>.Instance;
            var ui = UIManager.Instance;

            // Each PlayText call takes the current number and then increments it. Nine calls use
            // text sets 1 through 9, in this order.
            var textNo = 1;
            var listObj = GameObject.FindGameObjectsWithTag("Tutorial/Hud/WeaponGauge").ToList();     // ゲージ一覧
            // The weapon gauges stay hidden until the second battle's explanation is done.
            listObj.ForEach(x => x.SetActive(false));
            IsTutorial = true;
            // First() completes the wait on the first GameOver status only.
            yield return game.StreamStatus.Where(x => x == GameStatus.GameOver).First().ToYieldInstruction();

            game.CalcTutorialBonus();

            // ゲーム終了するのも待機
            yield return ui.StreamEvent.Where(x => x == UIEvent.Result).First().ToYieldInstruction();
                                                
            // しばし待機
            SetBlack(true);
            yield return new WaitForSeconds(3);
            SetBlack(true);

            // フォロー文章
            yield return PlayText(textNo++);

            // カスタムボタン
            GameObject obj = GameObject.FindWithTag("Tutorial/Result/Custom");
            // The second argument draws the dark backdrop. A plain SetBlack(true) keeps the
            // overlay object active but does not render it.
            SetBlack(true, true);
            SetCircle(true, obj, CUSTOM_RADIUS, null, EffectType.CustomButton);
            // The custom button is highlighted until the Enhancement screen reports as shown.
            yield return WaitUIEnable<Enhancement>(true);

            SetBlack(true);
            SetCircle(false);
            yield return new WaitForSeconds(1);
            SetBlack(true);

            // 説明
            yield return PlayText(textNo++);

            yield return new WaitForSeconds(0.3f);

            // エンハンス画面
            obj = GameObject.FindWithTag("Tutorial/Enhancement/Enhancement");
            SetBlack(true, true);
            // No step ends on a click here. Instead, the loop below checks the weapon level each
            // frame and moves on once Lv reaches 10 or more.
            SetBox(true, obj, new Vector2(9, 2), EffectType.LongButton);

            // １０以上で抜ける
            while (weapon.Lv < 10)
            {
                yield return null;
            }

            SetBlack(true);
            SetBox(false);
            SetBoxView(false);

            // エンハンスの説明終了
            yield return new WaitForSeconds(0.3f);

            // 戻るボタン
            obj = GameObject.FindWithTag("Tutorial/Enhancement/Back");
            SetBlack(true, true);
            SetBox(true, obj, new Vector2(4, 2), EffectType.CommonButton);

            // 強化画面が閉まるまで待機
            yield return WaitUIEnable<Enhancement>(false);

            // 戻るボタンの説明終了
            SetBox(false);
            yield return new WaitForSeconds(0.3f);

            // リトライボタン
            obj = GameObject.FindWithTag("Tutorial/Result/Retry");
            SetBlack(true, true);
            SetCircle(true, obj, RETRY_RADIUS, null, EffectType.CustomButton, new Vector2(1.35f, 1.35f));
            // The retry step ends when the game status returns to Init, not on the button click.
            yield return game.StreamStatus.Where(x => x == GameStatus.Init).First().ToYieldInstruction();

            // リトライボタンの説明終了
            SetCircle(false);
            SetBlack(false);
            SetBox(false);
            // Waits for the result screen to close before the next explanation starts.
            yield return WaitUIEnable<Result>(false);

            // ゲームに戻る
            // シーン遷移が終わったら説明開始
            SetBlack(true);

            // リザルト後の再戦時説明文
            yield return PlayText(textNo++);

            // ひとまず待機
            game.SendEvent(GameEvent.WaitTap); // 次のセリフまで待機

            SetBlack(false);

            // ゲージを表示
            listObj.ForEach(x => x.SetActive(true));

            // カウントダウン
            var countDown = GameObject.FindWithTag("CountDown")?.GetComponent<IObservablePropFloat>()?.OnStreamPropFloat().Where(x => x < 5).Subscribe(x => game.WeaponGauge = 1);

            // 槌ゲージが貯まる
            yield return game.StreamWeaponGauge.Where(x => x >= 1).First().ToYieldInstruction();

            // ガードボタン登場
            Time.timeScale = 0;
            // Stops forcing the gauge once it has filled, so later battles are not affected.
            countDown?.Dispose();
            countDown = null;
            SoundManager.Instance.PauseBgm();

            // 説明文
            SetBlack(true);
            yield return PlayText(textNo++);

            // ガードボタン
            obj = listObj.First(x => x.GetComponent<Button>() != null);
            var gaugeFull = GameObject.FindGameObjectWithTag("Tutorial/Hud/WeaponGaugeFull");

            SetBlack(true, true);
            // An Emphasis effect uses _BtnEffect2 and shows the full-gauge sprite in place of the
            // button's own sprite.
            SetCircle(true, obj, GRUARD_RADIUS, gaugeFull.GetImage().sprite, EffectType.Emphasis);

            // ガードボタンの座標
            _CircleMask.transform.AddPositionY(GRUARD_OFFSET * _ScaleVertical);

            // 要素がかぶるので上書きｗ
            _BtnEffect2.transform.AddPositionY(GRUARD_OFFSET * _ScaleVertical);

            yield return game.StreamEvent.Where(x => x == GameEvent.SpecialAttack).First().ToYieldInstruction();
            Time.timeScale = 1;
            SetBlack(false);
            SetCircle(false);
            SoundManager.Instance.ResumeBgm();

            // リザルトまで待機
            yield return ui.StreamEvent.Where(x => x == UIEvent.Result).First().ToYieldInstruction();

            SetBlack(true);
            yield return new WaitForSeconds(3);
            SetBlack(true);

            yield return PlayText(textNo++);

            // ガチャボタン
            obj = GameObject.FindWithTag("Tutorial/Result/Gacha");
            SetBlack(true, true);
            SetCircle(true, obj, CUSTOM_RADIUS, null, EffectType.CustomButton);
            yield return WaitUIEnable<Gacha>(true);

            SetBlack(true);
            SetCircle(false);

            // ガチャ画面
            obj = GameObject.FindWithTag("Tutorial/Gacha/Gacha");
            SetBlack(true, true);
            // No effect type is given, so SetEffect hides both effects and only the circular mask
            // shows.
            SetCircle(true, obj, 4.32f);

            // ボタンが押されるまで説明
            yield return obj.GetComponent<Button>().OnClickAsObservable().First().ToYieldInstruction().AddTo(gameObject);

            // 説明は閉じる
            SetBlack(true);
            SetCircle(false);

            // 武器詳細
            yield return WaitUIEnable<WeaponDetails>(true);
            yield return new WaitForSeconds(2);
            SetBlack(true);

            // 詳細解説
            yield return PlayText(textNo++);

            yield return new WaitForSeconds(0.3f);

            // 戻るボタン
            obj = GameObject.FindWithTag("Tutorial/WeaponDetail/Back");
            SetBlack(true, true);
            SetBox(true, obj, new Vector2(4, 2), EffectType.CommonButton);

            // 武器詳細が閉じるまで待機
            yield return WaitUIEnable<WeaponDetails>(false);
            SetBox(false);

            yield return new WaitForSeconds(0.3f);

            // 戻るボタン
            obj = GameObject.FindWithTag("Tutorial/Gacha/Back");
            SetBlack(true, true);
            SetBox(true, obj, new Vector2(4, 2), EffectType.CommonButton);
            yield return WaitUIEnable<Gacha>(false);
            SetBox(false);

            yield return new WaitForSeconds(0.3f);

            // カスタムボタン
            obj = GameObject.FindWithTag("Tutorial/Result/Custom");
            SetBlack(true, true);
            SetCircle(true, obj, CUSTOM_RADIUS, null, EffectType.CustomButton);
            yield return WaitUIEnable<Enhancement>(true);

            SetBlack(true);
            SetCircle(false);
            yield return new WaitForSeconds(0.6f);

            // 装備ボタン
            obj = GameObject.FindWithTag("Tutorial/Enhancement/Equipment");
            SetBlack(true, true);
            // The effect scale is 0.44 on x and y, and is then multiplied by _ScaleVertical in
            // SetEffect.
            SetCircle(true, obj, 0.9f, null, EffectType.CustomButton, new Vector2(0.44f, 0.44f));
            yield return WaitUIEnable<Equipment>(true);

            SetBlack(true);
            SetCircle(false);

            // 装備スロット
            obj = GameObject.FindWithTag("Tutorial/Equipment/Slot2");
            SetBlack(true, true);
            SetBox(true, obj, new Vector2(3.2f, 3.8f), EffectType.LightB);
            // If the slot has no Button, the null-conditional yields null and the step ends after
            // one frame.
            yield return obj.GetComponent<Button>()?.OnClickAsObservable().First().ToYieldInstruction().AddTo(gameObject);

            SetBlack(true);
            yield return new WaitForSeconds(0.3f);

            // 武器一覧からチュートリアル用の武器を探す
            obj = GameObject.FindWithTag("Tutorial/Equipment/WeaponList");
            // Looks for the first list entry marked for the tutorial. If none matches, obj stays
            // the list object itself and the whole list is highlighted.
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                if (obj.transform.GetChild(i).GetComponent<WeaponSelectItem>().IsTutorial)
                {
                    obj = obj.transform.GetChild(i).gameObject;
                    break;
                }
            }
            SetBlack(true, true);
            SetBox(true, obj, new Vector2(10, 6), EffectType.LightA);
            // SetBox set the mask scale to _ScaleVertical, and this shrinks it further. At scale 1
            // the 10×6 collider covers 3.4×2.04 world units.
            _BoxMask.transform.localScale *= 0.34f;
            yield return obj.GetComponent<Button>()?.OnClickAsObservable().First().ToYieldInstruction().AddTo(gameObject);

            // 武器詳細
            SetBlack(true);
            yield return WaitUIEnable<WeaponDetails>(true);

            yield return new WaitForSeconds(0.3f);

            // 装備決定ボタン
            obj = GameObject.FindWithTag("Tutorial/WeaponDetail/Equipment");
            SetBlack(true, true);
            SetBox(true, obj, new Vector2(4, 2), EffectType.CommonButton);
            yield return WaitUIEnable<WeaponDetails>(false);

            SetBox(false);
            SetBlack(true);
            yield return new WaitForSeconds(0.3f);

            // 戻るボタン
            obj = GameObject.FindWithTag("Tutorial/Equipment/Back");
            SetBlack(true, true);
            SetBox(true, obj, new Vector2(4, 2), EffectType.CommonButton);
            yield return WaitUIEnable<Equipment>(false);
            SetBox(false);

            yield return new WaitForSeconds(0.3f);

            // 戻るボタン
            obj = GameObject.FindWithTag("Tutorial/Enhancement/Back");
            SetBlack(true, true);
            SetBox(true, obj, new Vector2(4, 2), EffectType.CommonButton);
            yield return WaitUIEnable<Enhancement>(false);
            SetBox(false);

            yield return new WaitForSeconds(0.3f);

            // リトライボタン
            obj = GameObject.FindWithTag("Tutorial/Result/Retry");
            SetBlack(true, true);
            SetCircle(true, obj, RETRY_RADIUS, null, EffectType.CustomButton, new Vector2(1.35f, 1.35f));
            // This is the same retry step as the first one, and it leads into the second tutorial
            // battle.
            yield return game.StreamStatus.Where(x => x == GameStatus.Init).First().ToYieldInstruction();

            SetCircle(false);
            SetBlack(false);
            SetBox(false);

            yield return WaitUIEnable<Result>(false);

            // リザルト後の再戦なので
            SetBlack(true);

            // リザルト後の再戦時説明文
            yield return PlayText(textNo++);

            // ひとまず待機
            game.SendEvent(GameEvent.WaitTap); // 次のセリフまで待機

            SetBlack(false);

            // リザルトまで待機
            yield return ui.StreamEvent.Where(x => x == UIEvent.Result).First().ToYieldInstruction();

            SetBlack(true);
            yield return new WaitForSeconds(1);
            SetBlack(true);

            yield return PlayText(textNo++);

            SetCircle(false);
            SetBlack(false);
            SetBox(false);

            // Cleared before the save and the wait for Retry. It is set again at 423 for the last
            // explanation after the retry.
            IsTutorial = false;

            // 未ダウンロードの関係で最初が失敗することがあるので、２戦目終了後に保存
            save.IsIgnoreSave = false;
            // Saving happens only after the second battle ends, so a failed first attempt is not
            // stored.
            save.Save();

            // リトライまで待機
            yield return game.StreamStatus.Where(x => x == GameStatus.Retry).First().ToYieldInstruction();

            IsTutorial = true;
            yield return WaitUIEnable<Result>(false);

            SetBlack(true);
            yield return PlayText(textNo++);

            // ひとまず待機
            game.SendEvent(GameEvent.WaitTap); // 次のセリフまで待機

            SetBlack(false);
            SetBlack(false);

            SetCircle(false);
            SetBox(false);

            // チュートリアル終了
            IsTutorial = false;
            // After this event and the analytics call, the coroutine ends and no further tutorial
            // steps run.
            game.SendEvent(GameEvent.TutorialFinished);

            // アナリティクス送信
            Analytics.EndTutorial();

            yield break;
        }

        /// <summary>
        /// 背景の設定
        /// </summary>
        /// <param name="active"></param>
        /// <param name="black"></param>
        private void SetBlack(bool active, bool black = false)
        {
            // The active flag controls the overlay object. The black flag only turns its renderer
            // on or off.
            _Black.SetActive(active);
            _Black.GetSpriteRenderer().enabled = black;
        }

        /// <summary>
        /// ボタン光の設定（円）
        /// </summary>
        /// <param name="active">有効無効</param>
        /// <param name="btn">ターゲットボタン</param>
        /// <param name="scale">ボタン光の大きさ</param>
        /// <param name="sprite">ボタンスプライト</param>
        /// <param name="effectType">エフェクトタイプ</param>
        private void SetCircle(bool active, GameObject btn = null, float? scale = null, Sprite sprite = null, EffectType effectType = EffectType.None, Vector3? effectScale = null)
        {
            // Every SetCircle call ends in SetEffect, which first hides both effects. So only the
            // effect from the latest SetCircle or SetBox call stays visible.
            _CircleMask.SetActive(active);
            if (scale.HasValue)
            {
                // The radius is set even when active is false, if a value is passed.
                _CircleMask.GetComponent<SphereCollider>().radius = scale.Value;
            }
            if (btn != null)
            {
                // ボタンの座標に移動
                _CircleMask.transform.position = (Vector2)btn.transform.position;
                _CircleMask.GetComponent<TutorialRaycaster>().TargetButton = btn.GetButton();
                // A passed sprite, such as the full-gauge image for the guard button, overrides
                // the button's own sprite as the mask shape.
                _CircleMask.GetComponent<SpriteMask>().sprite = sprite ?? btn.GetButton().image.sprite;                       // 渡されたスプライトかボタンのスプライト

                // 大きさ補正
                _CircleMask.transform.SetScaleX(_ScaleVertical);
                // The scale is absolute and not multiplied, so repeated calls do not compound.
                // Only the 0.34 multiply at the equipment list step changes it further.
                _CircleMask.transform.SetScaleY(_ScaleVertical);
            }

            // When btn is null and no sprite is given, the sprite is null. With the default
            // EffectType.None this only hides the effects.
            SetEffect(effectType, _CircleMask.transform.position, effectScale, sprite ?? btn?.GetButton().image.sprite);
        }

        /// <summary>
        /// ボタン光の設定（四角）
        /// </summary>
        /// <param name="active">有効無効</param>
        /// <param name="btn">ターゲットボタン</param>
        /// <param name="scale">ボタン光の大きさ</param>
        /// <param name="effectType">エフェクトタイプ</param>
        private void SetBox(bool active, GameObject btn = null, Vector2? scale = null, EffectType effectType = EffectType.None, Vector3? effectScale = null)
        {
            // Like SetCircle, this ends by resetting both effects. A SetBox(false) therefore also
            // removes any effect that SetCircle left on screen.
            _BoxMask.SetActive(active);
            if (scale.HasValue)
            {
                Vector3 size = scale.Value;
                size.z = 1;
                // The Vector2 fills x and y of the collider. The z depth is forced to 1 so the box
                // keeps a nonzero thickness.
                _BoxMask.GetComponent<BoxCollider>().size = size;
            }
            if (btn != null)
            {
                // ボタンの座標に移動
                _BoxMask.transform.position = (Vector2)btn.transform.position;
                _BoxMask.GetComponent<TutorialRaycaster>().TargetButton = btn.GetButton();

                // 形状
                _BoxMask.GetComponent<SpriteMask>().sprite = btn.GetButton().image.sprite;

                // 大きさ補正
                _BoxMask.transform.SetScaleX(_ScaleVertical);
                _BoxMask.transform.SetScaleY(_ScaleVertical);
            }

            // The sprite is passed to SetEffect, but only the Emphasis case uses it. The box
            // effects take their sprite from _SpriteEffect.
            SetEffect(effectType, _BoxMask.transform.position, effectScale, btn?.GetButton().image.sprite);
        }

        /// <summary>
        /// エフェクトの設定
        /// </summary>
        /// <param name="effectType">エフェクトのタイプ</param>
        /// <param name="pos">座標</param>
        /// <param name="scale">大きさ</param>
        private void SetEffect(EffectType effectType, Vector3 pos, Vector3? scale, Sprite sprite)
        {
            // Both effects start hidden, so None leaves nothing on screen.
            _BtnEffect.SetActive(false);
            _BtnEffect2.SetActive(false);

            switch (effectType)
            {
                case EffectType.Emphasis:
                    _BtnEffect2.SetActive(true);
                    _BtnEffect2.transform.position = pos;
                    // Without a scale the effect uses 1, and is then multiplied by _ScaleVertical.
                    _BtnEffect2.transform.localScale = scale.HasValue ? scale.Value : Vector3.one;
                    _BtnEffect2.transform.localScale *= _ScaleVertical;
                    _BtnEffect2.GetComponentInChildren<SpriteRenderer>().sprite = sprite;
                    break;
                case EffectType.None:
                    // 無し
                    break;

                default:
                    _BtnEffect.SetActive(true);
                    _BtnEffect.transform.position = pos;
                    _BtnEffect.transform.localScale = scale.HasValue ? scale.Value : Vector3.one;
                    _BtnEffect.transform.localScale *= _ScaleVertical;
                    // The enum value is the array index, for example LongButton = 2 gives
                    // _SpriteEffect[2]. None (-1) and Emphasis are handled above and never reach
                    // this lookup.
                    _BtnEffect.GetSpriteRenderer().sprite = _SpriteEffect[(int)effectType];
                    break;
            }
        }

        /// <summary>
        /// BoxViewの設定
        /// </summary>
        private void SetBoxView(bool active, Vector2? pos = null, Vector2? scale = null)
        {
            // Only called with false in this class, which hides the view and leaves its transform
            // unchanged.
            _BoxView.SetActive(active);
            if (pos.HasValue)
            {
                _BoxView.transform.position = pos.Value;
            }
            if (scale.HasValue)
            {
                _BoxView.transform.localScale = scale.Value;
                // z is reset to 1 after the Vector2 assignment, which would otherwise set it to 0.
                _BoxView.transform.SetScaleZ(1);
            }
        }

        /// <summary>
        /// テキストの再生
        /// </summary>
        private IEnumerator PlayText(int textNo)
        {
            // テキストデータ
            var texts = TextData.GetTutorial(textNo);
            // Inactive children are included because the canvas is hidden between calls.
            var anim = _Canvas.GetComponentInChildren<TypefaceAnimator>(true);
            var text = _Canvas.GetComponentInChildren<Text>(true);
            var group = _Canvas.GetComponent<CanvasGroup>();

            bool isComplete = false;
            int index = 0;
            bool isLoop = true;                     // ループ

            // These listeners are added on every call and removed by RemoveAllListeners when the
            // text ends, so they do not pile up across calls.
            anim.onStart.AddListener(() => { isComplete = false; });
            anim.onComplete.AddListener(() => { isComplete = true; });

            // 文章を送る
            var next = new UnityEngine.Events.UnityAction(() =>
            {
                text.text = texts[index++];
                // Typing time grows with length at ten characters per second, so a 25-character
                // line takes 2.5 seconds.
                anim.duration = text.text.Length / 10.0f;
                anim.Play();
            });

            // 文章を数字で置き換え
            for(int i = 0; i < texts.Count; i++)
            {
                if(texts[i].IndexOf("{0}") >= 0)
                {
                    // Only lines containing {0} are formatted, and the placeholder becomes the
                    // tutorial coin amount from _DataGame.
                    texts[i] = string.Format(texts[i], _DataGame.TutorialCoin);
                }
            }
 	
            _Canvas.SetActive(true);
            group.alpha = 1;
            next();

            // フレームの頭で左ボタンを押していたら最初の遷移をスキップ
            var isPush = Input.GetMouseButtonDown(0) || Input.GetMouseButton(0);

            while (isLoop)
            {
                // 左ボタンを離した瞬間
                if (Input.GetMouseButtonUp(0))
                {
                    // While a line is still typing, a release jumps it to fully shown. Once it is
                    // complete, a release moves to the next line or fades out after the last one.
                    if (isPush)
                    {
                        isPush = false;
                    }
                    else if (isComplete)
                    {
                        // 進める
                        if(index < texts.Count)
                        {
                            next();
                        }
                        else
                        {
                            // The fade ignores time scale, so it finishes even while the game is
                            // paused. isLoop is cleared only when the 0.5-second fade completes.
                            LeanTween.alphaCanvas(group, 0, 0.5f).setIgnoreTimeScale(true).setOnComplete(() =>
                            {
                                // cancelAll stops every LeanTween tween, not just this fade.
                                LeanTween.cancelAll();
                                isLoop = false;
                            });
                        }
                    }
                    else
                    {
                        // 全て表示し直す
                        anim.progress = 1;
                    }
                }
                yield return null;
            }

            // 後始末
            anim.onStart.RemoveAllListeners();
            anim.onComplete.RemoveAllListeners();
            // The canvas is hidden after the loop. Its alpha is reset to 1 on the next call.
            _Canvas.SetActive(false);

            yield break;
        }

        /// <summary>ボタン光のみオブジェクトを表示</summary>
        private enum EffectType
        {
            /// <summary>
            /// -1 keeps None out of the _SpriteEffect index range. CustomButton through LightB map
            /// to indices 0 to 4.
            /// </summary>
            None = -1,
            CustomButton = 0,
            CommonButton,
            LongButton,
            LightA,
            LightB,

            /// <summary>強調アニメーション</summary>
            Emphasis,
        }
    }
}
