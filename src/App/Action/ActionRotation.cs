/*
 * Spins the child named Body around z at a set rate in degrees per second, from a random start
 * angle.
 */
using UnityEngine;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
    /// <summary>
    /// 回転させるアクション
    /// </summary>
    public class ActionRotation : UnityGame.Utility.ActionBase, IActionEnemy
    {
        [SerializeField]
        private float   _Speed     = 0.0f;

        public void StartAction()
        {
            var body = gameObject.FindObject("Body");
            // The int overload of Random.Range excludes the max, so the start angle is a whole
            // number from 0 to 179.
            body.transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 180));
            _Update = () =>
                {
                    // The rate is scaled by frame time: 90 × 0.016 s gives 1.44° in that frame.
                    body.transform.Rotate(0, 0, _Speed * Time.deltaTime);
                };
        }

        public void FinishAction()
        {
            var body = gameObject.FindObject("Body");
            // Finishing stops the spin and restores the unrotated pose.
            SetNothing();
            body.transform.rotation = Quaternion.identity;
        }
    }
}
