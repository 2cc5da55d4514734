/*
 * Shows the start prompt on WaitTap and waits for a tap to start play. A tap sends the Play status
 * and triggers the animator's IsEnd. The panel then hides once the animator reaches its Play
 * state. The prompt text is split at its first space across two Text fields.
 */
using UniRx;
using UniRx.Triggers;

namespace UnityGame.App.View
{
    public class StartText : UnityGame.Utility.ActionBase
    {
        [UnityEngine.SerializeField]
        private string _VariableName = "";
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Text _TextLeft = null;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Text _TextRight = null;
        private void Start()
        {
            var anim = GetComponent<UnityEngine.Animator>();
            var cg = GetComponent<UnityEngine.CanvasGroup>();
            var game = UnityGame.Core.Singleton<GameController>.Instance;
            game.StreamEvent.Where(x => x == GameEvent.WaitTap).Subscribe(_ =>
            {
                cg.alpha = 1.0f;
                anim.enabled = true;
                System.IDisposable d = null;
                d = this.gameObject.UpdateAsObservable().Where(__ => UnityEngine.Input.GetMouseButtonDown(0)).Subscribe(__ =>
                {
                    // Disposing first means only one tap is taken per WaitTap.
                    d.Dispose();
                    game.SendStatus(GameStatus.Play);
                    anim.SetTrigger("IsEnd");
                    // d is reused for the state watcher, which disposes itself and stops the
                    // animator once the Play state is current.
                    d = this.gameObject.LateUpdateAsObservable().Select(___ => anim.GetCurrentAnimatorStateInfo(0)).Where(info => info.IsName("Play")).Subscribe(___ =>
                    {
                        cg.alpha = 0.0f;
                        d.Dispose();
                        anim.enabled = false;
                    });
                });
            });
            // The prompt stays hidden until a WaitTap event arrives.
            cg.alpha = 0.0f;
            string text = TextData.Get(_VariableName);
            // For a text "A B C", the left field shows "A" and the right field shows "B C".
            _TextLeft.text = text.Substring(0, text.IndexOf(" "));
            _TextRight.text = text.Substring(text.IndexOf(" ") + 1);
        }
    }
}
