/*
 * Result screen that counts the final score down and the earned coins up once a run ends. Start
 * keeps the latest score and coin values from GameController streams in local variables, and the
 * Open action reads them. Open runs when the status becomes GameOver. If a StageClear event has
 * arrived first, Open waits and runs on StageClearEventFinished instead. Open starts three
 * LeanTween count animations and keeps the decide button disabled until the coin animation
 * completes. OnDecide cancels the tweens and shows the Result screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;
using UnityGame.Core.UI;
using UniRx;
using UnityEngine.Events;
using System;

namespace UnityGame.App.View
{
    /// <summary>
    /// リザルト画面.
    /// </summary>
    public class GameOver : UIBase
    {
        [SerializeField]
        private Text _TextScore = null;

        [SerializeField]
        private Text _TextBonusEnemy = null;

        [SerializeField]
        private Text _TextCoin = null;

        [SerializeField]
        private Button _BtnDecide = null;

        /// <summary>背景表示.</summary>
        public override bool IsEnableBg { get { return false; } }

        /// <summary>
        /// 起動時.
        /// </summary>
        private void Start()
        {
            var game  = Singleton<GameController>.Instance;
            var score = new CustomInteger(0);
            var coin  = new CustomInteger(0);

            var Open = new UnityAction(() =>
                {
                    this.OnOpen();
                    // Re-enabled only in the coin tween's OnComplete, so this button cannot leave
                    // the screen while the coins are still counting.
                    this._BtnDecide.interactable = false;

                    this._TextCoin.text           = "0";
                    this._TextScore.text          = score.ToUnit();
                    // The bonus row is the text's parent object and is shown only for a positive
                    // BonusEnemyCoin; otherwise its text is left untouched.
                    this._TextBonusEnemy.transform.parent.gameObject.SetActive(game.BonusEnemyCoin > new CustomInteger(0));

                    if(game.BonusEnemyCoin > new CustomInteger(0))
                    {
                        this._TextBonusEnemy.text = game.BonusEnemyCoin.ToUnit();
                    }

                    // Timeline from opening: the score counts down over 0.6 s from 1.0 s, the
                    // bonus over 0.6 s from 1.4 s, and the coins count up over 1.0 s from 1.0 s,
                    // so the button enables at about 2.0 s.
                    float baseTime = 1.0f;

                    LeanTween
                        .value(1.0f, 0.0f, 0.6f).setDelay(baseTime)
                        .setOnUpdate((float rate) =>
                        {
                            // The rate runs from 1 to 0, so a score of 1000 shows 1000 * rate (500
                            // halfway) and ends at 0.
                            this._TextScore.text = string.Format("{0}", (score * rate).ToUnit());
                        })
                        .setOnComplete(() => 
                        {
                            // Clearing the captured score means a later Open shows 0 unless
                            // StreamScore pushes a new value first.
                            score = new CustomInteger(0);
                        });

                    LeanTween
                        .value(1.0f, 0.0f, 0.6f).setDelay(baseTime + 0.4f)
                        .setOnUpdate((float rate) =>
                        {
                            this._TextBonusEnemy.text = string.Format("{0}", (game.BonusEnemyCoin * rate).ToUnit());
                        });

                    LeanTween
                        .value(0.0f, 1.0f, 1.0f).setDelay(baseTime)
                        .setOnUpdate((float rate) =>
                        {
                            this._TextCoin.text = string.Format("{0}", (coin * rate).ToUnit());
                        })
                        .setOnComplete(() =>
                        {
                            this._BtnDecide.interactable = true;
                            // Same reset for coins; only a new positive value from StreamCoin
                            // restores it.
                            coin = new CustomInteger(0);
                        });
                }
            );

            // True between StageClear and StageClearEventFinished; while it is set, a GameOver
            // status is ignored.
            var isEvent = false;
            game.StreamStatus
                .Where(s => s == GameStatus.GameOver )
                .Where(_ => !isEvent )
                .Subscribe(_ =>
                {
                    Open();
                });

            game.StreamScore
                .Subscribe(s => score = s);
            
            // Only positive values are kept, so a zero update does not wipe the amount still to be
            // counted up.
            game.StreamCoin
                .Where(c => c > new CustomInteger(0))
                .Subscribe(c => coin = c);

            game.StreamEvent
                .Where(x => x == GameEvent.StageClear)
                .Subscribe(_ => isEvent = true);

            game.StreamEvent
                .Where(x => x == GameEvent.StageClearEventFinished)
                .Subscribe(_ =>
                {
                    isEvent = false;
                    Open();
                });
        }

        /// <summary>
        /// 決定ボタンが押された時の処理. 
        /// </summary>
        public override void OnDecide()
        {
            // Cancels every active LeanTween tween, not only this screen's, so the count callbacks
            // stop writing to the texts.
            LeanTween.cancelAll();
            base.OnDecide();

            UIManager.Instance.Show("Result", null);
        }

        /// <summary>
        /// 開く時のSE再生.
        /// </summary>
        protected override void PlaySeOpen() { }
    }

}
