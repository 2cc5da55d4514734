/*
 * Mirrors the weapon gauge value into this Image's fill amount; the subscription ends when this
 * component is destroyed.
 */
using UniRx;
using UnityGame.Core;

namespace UnityGame.App.View
{
    public class WeaponGauge : UnityEngine.MonoBehaviour
    {
        private void Start()
        {
            var img = gameObject.GetImage();
            var game = UnityGame.Core.Singleton<GameController>.Instance;
            game.StreamWeaponGauge.Subscribe(v => img.fillAmount = v).AddTo(this);
        }
    }
}
