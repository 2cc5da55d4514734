/*
 * Decides when to ask the player for an app review and shows the prompt chain. Start captures the
 * run's round, stage and phase at Init and keeps the latest phase gauge data. Three triggers can
 * then set the shared isReview flag: a stage clear in round 0 on a listed stage, a game over whose
 * play count is listed, and a middle-boss crossing. When the result screen ends with the flag set,
 * it clears the flag and ShowReview opens popups, unless the config shows a review was already
 * taken.
 */
using System.Linq;
using UniRx;

namespace UnityGame.App.View
{
    public class Review : UnityGame.Utility.ActionBase
    {
        [UnityEngine.SerializeField]
        private DataSystem _DataSystem = null;
        private void Start()
        {
            var save = SaveManager.Instance.Game;
            var isReview = false;
            // These hold the run's values as it started and are read by later filters; prevPhaseNo
            // is compared with the phase reached at game over.
            int round = 0, stageNo = 0, prevPhaseNo = 0;
            PhaseGauge.Data phase = null;
            UnityGame.Core.Singleton<GameController>.Instance.StreamStatus.Where(x => x == GameStatus.Init).Subscribe(x =>
            {
                round = save.ProgressRound;
                stageNo = save.ProgressStageNo;
                prevPhaseNo = save.ProgressPhaseNo;
            });
            // Only gauge data with two or more boss phases is kept, and each newer such value
            // replaces the previous one.
            UnityGame.Core.Singleton<GameController>.Instance.StreamPhaseGauge.Where(x => x.BossPhaseIndex.Count >= 2).Subscribe(x => phase = x);
            UnityGame.Core.Singleton<GameController>.Instance.StreamEvent
                .Where(x => x == GameEvent.StageClear)
                .Where(_ => round == 0)
                .Where(_ => _DataSystem.ReviewStageNo.Any(no => no == stageNo))
                .Subscribe(x =>
                {
                    isReview = true;
                });
            UnityGame.Core.Singleton<GameController>.Instance.StreamStatus
                .Where(x => x == GameStatus.GameOver)
                .DelayFrame(1)
                .Select(_ => save.PlayCount)
                .Where(x => _DataSystem.ReviewPlayCount.Any(count => count == x))
                .Subscribe(_ =>
                {
                    isReview = true;
                });
            // Fires when this run crossed the point two phases past the first boss phase, e.g.
            // boss index 3 gives 5: a start at phase 4 ending at 5 or more qualifies. Without gauge
            // data of two boss phases, phase is unset and this never fires.
            UnityGame.Core.Singleton<GameController>.Instance.StreamStatus
                .Where(x => x == GameStatus.GameOver)
                .Where(_ => _DataSystem.ReviewMiddleBoss.Any(no => no == stageNo))
                .Where(_ => round == 0)
                .Where(_ => phase?.BossPhaseIndex.Count >= 1)
                .Select(_ => phase.BossPhaseIndex[0] + 2)
                .Do(boss1next => UnityEngine.Debug.Log($"{boss1next}, {prevPhaseNo}, {save.ProgressPhaseNo}"))
                .Where(boss1next => prevPhaseNo < boss1next && save.ProgressPhaseNo >= boss1next)
                .Subscribe(_ =>
                {
                    isReview = true;
                });
            UIManager.Instance.StreamEvent
                .Where(x => x == UIEvent.ResultEventEnd)
                .Where(_ => isReview)
                .Subscribe(_ =>
                {
                    isReview = false;
                    ShowReview();
                });
        }
        private void ShowReview()
        {
            if (SaveManager.Instance.Config.IsReview) return;
            // act starts as a no-op; decide or cancel replace it, and the close handler runs it,
            // so the next popup opens only after the first one has closed.
            var act = new UnityEngine.Events.UnityAction(UnityGame.Utility.Utility.Nothing);
            var param = new CommonPopup.PopupParam { Type = CommonPopup.PopupType.Double, TextId = "Text_Review1" };
            UIManager.Instance.Show("CommonPopup", new UnityGame.Core.UI.PopupParam { ArgmentObject = param })
            .SetDecide(() =>
            {
                act = () =>
                {
                    NextFrameAction(() =>
                    {
                        // The same param object is reused, so its type and text are overwritten
                        // before the second show.
                        param.Type = CommonPopup.PopupType.Double;
                        param.TextId = "Text_Review2";
                        UIManager.Instance.Show("CommonPopup", new UnityGame.Core.UI.PopupParam { ArgmentObject = param })
                            .SetDecide(() =>
                            {
                                Plugins.ShowReviewPage("YOUR_APP_STORE_ID");
                                // Setting IsReview makes ShowReview return at once on every later
                                // call.
                                SaveManager.Instance.Config.IsReview = true;
                                Analytics.SendEvent("Review", "PositiveDecide", 1);
                            })
                            .SetCancel(() => Analytics.SendEvent("Review", "PositiveNo", 1));
                    });
                };
            })
            .SetCancel(() =>
            {
                act = () =>
                {
                    NextFrameAction(() =>
                    {
                        // A negative first answer leads to a single-button message instead of the
                        // store page.
                        param.Type = CommonPopup.PopupType.Single;
                        param.TextId = "Text_Review3";
                        UIManager.Instance.Show("CommonPopup", new UnityGame.Core.UI.PopupParam { ArgmentObject = param });
                    });
                };
                Analytics.SendEvent("Review", "Negative", 1);
            })
            .SetClose(() => act?.Invoke());
        }
    }
}
