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
                    var wk = targetPosition - transform.position;
                    // Moves a fixed step toward the target each frame. For example, 10 × 0.016 s
                    // gives 0.16 units. At zero distance, normalized is zero, so the object stays
                    // put.
                    transform.position += wk.normalized * _Speed * Time.deltaTime;
                };
        }

        public void FinishAction()
        {
            SetNothing();
        }
    }
}
