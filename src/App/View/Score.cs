/*
 * Writes each non-null score from the game's score stream into this object's Text, formatted by
 * ToUnit.
 */
using UniRx;
using UnityGame.Core;

namespace UnityGame.App.View
{
    public class Score : UnityEngine.MonoBehaviour
    {
        private void Awake()
        {
            var text = gameObject.GetText();
            UnityGame.Core.Singleton<GameController>.Instance.StreamScore.Where(score => score != null).Subscribe(score => text.text = $"{score.ToUnit()}");
        }
    }
}
