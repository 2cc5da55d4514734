/*
 * Enables the special attack button while the weapon gauge is full and sends SpecialAttack on a
 * click. isAct blocks a second send until Init or the SpecialAttack event resets the button. That
 * reset also disables the button.
 */
using UniRx;
using UnityGame.Core;

namespace UnityGame.App.View
{
    public class WeaponButton : UnityEngine.MonoBehaviour
    {
        private void Start()
        {
            var btn = gameObject.GetButton();
            var isAct = false;
            UnityEngine.Events.UnityAction init = () =>
            {
                btn.interactable = false;
                isAct = false;
            };
            var game = UnityGame.Core.Singleton<GameController>.Instance;
            game.StreamStatus.Where(s => s == GameStatus.Init).Subscribe(_ => init());
            game.StreamEvent.Where(s => s == GameEvent.SpecialAttack).Subscribe(_ => init());
            // Full means 1.0 or more: 0.99 leaves the button disabled, and 1.0 enables it.
            game.StreamWeaponGauge.Where(v => v >= 1.0f).Subscribe(_ => btn.interactable = true);
            game.StreamWeaponGauge.Where(v => v < 1.0f).Subscribe(_ => btn.interactable = false);
            btn?.OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(0.1f)).Where(_ => !isAct).Subscribe(_ =>
            {
                isAct = true;
                game.SendEvent(GameEvent.SpecialAttack);
            });
        }
    }
}
