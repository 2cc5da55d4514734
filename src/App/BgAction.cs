/*
 * Tilts the object on its Z axis to _RotZ when the game controller reports a boss appearing, and
 * rotates it back to its starting angle when the boss leaves.
 */
namespace UnityGame.App
{
    using UnityEngine;

    using UniRx;

    using UnityGame.Core;

    public class BgAction : MonoBehaviour
    {
        [SerializeField] private float _RotZ = -30f;
        [SerializeField] private float _ChangeSce = 0.7f;

        private void Start()
        {
            // Captured once in Start, so the return angle is always the initial rotation.
            var defaultRotZ = transform.rotation.eulerAngles.z;

            Singleton<GameController>.Instance.StreamEvent
            .Where(s => s == GameEvent.BossAppear)
            .Subscribe((_) =>
            {
                PlayAnim(_RotZ);
            });

            Singleton<GameController>.Instance.StreamEvent
            .Where(s => s == GameEvent.BossDissapear)
            .Subscribe((_) =>
            {
                PlayAnim(defaultRotZ);
            });
        }

        private void PlayAnim(float rot)
        {
            // Cancelling first stops an unfinished rotation from fighting the new one when events
            // come quickly.
            LeanTween.cancel(gameObject);
            LeanTween.rotateZ(gameObject, rot, _ChangeSce);
        }
    }
}
