/*
 * Writes each total coin value from the game's stream into this object's Text, formatted by
 * ToUnit.
 */
using UniRx;
using UnityGame.Core;

namespace UnityGame.App.View
{
    public class TotalCoin : UnityEngine.MonoBehaviour
    {
        private void Awake()
        {
            var text = gameObject.GetText();
            UnityGame.Core.Singleton<GameController>.Instance.StreamTotalCoin.Subscribe(coin => text.text = $"{coin.ToUnit()}");
        }
    }
}
