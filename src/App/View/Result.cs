/*
 * Shows the result screen. It animates the coins earned in a stage and counts the total coins up
 * from the old balance to the new one. Start caches the stage name key, the earned coins and the
 * total coins from GameController streams. It also plays the same coin animation for present coins
 * when a Present UI event arrives. Deciding sends a single Retry status to the game and stops all
 * running tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityEngine.UI.Extensions;
using UniRx;

namespace UnityGame.App.View
{
    /// <summary>
    /// リザルト.
    /// </summary>
    public class Result : UIBase
    {
        // コイン.
        [SerializeField]
        private CanvasGroup _CanvasGroupCoin = null;

        // コイン移動targetObject.
        [SerializeField]
        private Transform _CoinMoveTarget = null;

        // 獲得コイン.
        [SerializeField]
        private Text _TextAddCoin = null;

        // 所持コイン.
        [SerializeField]
        private Text _TextTotalCoin = null;

        // コイン移動用秒数.
        [SerializeField]
        private float _CoinMoveSec = 1.0f;

        // コイン移動用待機秒数.
        [SerializeField]
        private float _CoinMoveDelay = 0.5f;

        // 所持コインカウントアップ秒数.
        [SerializeField]
        private float _TotalCoinCountupSec = 1.0f;

        // ステージ名.
        private string _StageNameTextId = default(string);

        // リトライ判定フラグ.
        private bool _IsRetry = false;

        // 獲得コイン.
        private CustomInteger _Coin = null;

        // 所持コイン.
        private CustomInteger _TotalCoin = null;

        // コインアニメーション初期座標.
        private Vector2 _DefaultPosition = default(Vector2);

        /// <summary>
        /// No shared background is requested for this screen.
        /// </summary>
        public override bool IsEnableBg { get { return false; } }

        protected override string HeaderTextId { get { return _StageNameTextId; } }

        /// <summary>
        /// 初期化.
        /// </summary>
        private void Start()
        {
            GameController game = Singleton<GameController>.Instance;
            UIManager uiManager = UIManager.Instance;

            // ステージ番号受け取り.
            game.StreamStageIndex.Subscribe(v =>
            {
                // Stage names are looked up one-based, so stream index 0 maps to stage 1.
                _StageNameTextId = StageName.GetId((v + 1));
            });

            // 演出獲得コイン受け取り.
            uiManager.StreamEvent
                .Where(x => x == UIEvent.Present)
                .Subscribe(_ =>
                {
                    // A present uses the same animation as stage coins, with the present amount as
                    // the increment.
                    AnimCoin(game.GetPresentCoin);
                });

            // コイン受け取り.
            game.StreamCoin.Subscribe(x =>
            {
                _Coin = x;
            });

            // 所持コイン受け取り.
            game.StreamTotalCoin.Subscribe(x =>
            {
                _TotalCoin = x;
            });

            // The coin's starting world position is saved so each animation can put it back before
            // moving it again.
            _DefaultPosition = _CanvasGroupCoin.transform.position;
        }

        /// <summary>
        /// UIオープン.
        /// </summary>
        public override void OnOpen()
        {
            base.OnOpen();
            // Re-arms the guard so this screen can send Retry again on each open.
            _IsRetry = false;
            AnimCoin(_Coin);
            UIManager.Instance.SendEvent(UIEvent.Result);
        }

        /// <summary>
        /// UIクローズ.
        /// </summary>
        public override void OnDecide()
        {
            // The flag makes repeated decide input send Retry only once per opening.
            if (_IsRetry)
            {
                return;
            }

            _IsRetry = true;
            // The true argument asks LeanTween to run completion callbacks, so the total coin text
            // lands on its final value before the retry.
            LeanTween.cancelAll(true);
            base.OnDecide();
            Singleton<GameController>.Instance.SendStatus(GameStatus.Retry);
        }

        /// <summary>
        /// コインアニメーション.
        /// </summary>
        /// <param name="add">コイン.</param>
        private void AnimCoin(CustomInteger add)
        {
            _CanvasGroupCoin.alpha = 1.0f;
            // Alpha and position are reset first, so a repeated call starts from the same visible
            // state.
            _CanvasGroupCoin.transform.position = _DefaultPosition;
            LeanTween.alphaCanvas(_CanvasGroupCoin, 0.0f, _CoinMoveSec).setDelay(_CoinMoveDelay);
            // The fade and the move share the same delay and duration, so they run together.
            LeanTween.move(_CanvasGroupCoin.gameObject, _CoinMoveTarget.position, _CoinMoveSec).setDelay(_CoinMoveDelay);

            // The cached total already includes the new coins, so subtracting gives the balance
            // before them. For example, 1000 - 200 starts the count at 800.
            CustomInteger startCoin = _TotalCoin - add;

            _TextAddCoin.text = string.Format("{0}", add.ToUnit());
            _TextTotalCoin.text = string.Format("{0}", startCoin.ToUnit());
            // The count-up begins once the move ends: with the defaults, 0.5 + 1.0 = 1.5 seconds.
            LeanTween.value(0f, 1f, _TotalCoinCountupSec)
                .setDelay(_CoinMoveSec + _CoinMoveDelay)
                .setOnUpdate((float v) =>
                {
                    // Interpolates linearly from the old balance; at v = 0.5 with 800 and 200
                    // added, the text shows 900.
                    _TextTotalCoin.text = string.Format("{0}", (startCoin + (add * v)).ToUnit());
                })
                .setOnComplete(() =>
                {
                    // The final total is written exactly, so the count-up always ends on the
                    // stored value.
                    _TextTotalCoin.text = string.Format("{0}", _TotalCoin.ToUnit());
                });
        }
    }
}
