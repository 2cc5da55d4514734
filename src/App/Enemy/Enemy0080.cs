/*
 * Once, at Start, hides this object's sprite when the saved progress round is at least one; a null
 * save manager leaves it shown.
 */
using UnityEngine;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App.Enemy
{
    public class Enemy0080 : MonoBehaviour
    {
        // Start is called before the first frame update
        private void Start()
        {
            var save = SaveManager.Instance;

            if (save?.Game.ProgressRound >= 1)
            {
                gameObject.GetSpriteRenderer().enabled = false;
            }
        }
    }
}
