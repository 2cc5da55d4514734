using UnityEngine;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
    /// <summary>
    /// 親子付けしないときに、追従用のコンポーネント
    /// </summary>
    public class ActionFollow : UnityGame.Utility.ActionBase, IActionEnemy
    {
        private Vector3 _Offset;

        [SerializeField]
        private Transform   _Parent = null;

        [SerializeField]
        private float       _Speed = 10.0f;  // 追従の速度

        private void Awake()
        {
            // The offset comes from scene placement, so _Parent must be assigned before Awake.
            _Offset = transform.position - _Parent.position;
        }

        public void StartAction()
        {
            // Snaps back to the original relative position first, then follows from there.
            transform.position = _Parent.position + _Offset;
            var offset = transform.position - _Parent.position;
            _Update = () =>
                {
                    var targetPosition = _Parent.position + offset;
                    // Moves a fixed step toward the target each frame, for example 10 × 0.016 s
                    // gives 0.16 units, and stops on the target when it is nearer than a step.
                    transform.position = Vector3.MoveTowards(transform.position, targetPosition, _Speed * Time.deltaTime);
                };
        }

        public void FinishAction()
        {
            SetNothing();
        }
    }
}
