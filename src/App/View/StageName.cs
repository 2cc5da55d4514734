/*
 * Shows the stage name text for each stage index from the game's stream.
 */
using UniRx;
using UnityGame.Core;

namespace UnityGame.App.View
{
    public class StageName : UnityEngine.MonoBehaviour
    {
        private void Start()
        {
            var text = gameObject.GetText();
            var stream = UnityGame.Core.Singleton<GameController>.Instance.StreamStageIndex;
            stream.Subscribe(v => text.text = TextData.Get(GetId(v + 1)));
        }
        public static string GetId(int v)
        {
            // The index plus one is clamped to 1..7: index 0 gives Text_StageName1, and index 9
            // gives 10, which becomes Text_StageName7.
            var n = UnityEngine.Mathf.Clamp(v, 1, 7);
            return $"Text_StageName{n}";
        }
    }
}
