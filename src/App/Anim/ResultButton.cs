/*
 * Each time the object is enabled, it pops in from 0.01 scale to full size with an ease-out-back
 * overshoot after _Delay. Disabling cancels the tween.
 */
namespace UnityGame.App.Anim
{
    using UnityEngine;

    public class ResultButton : MonoBehaviour
    {
        [SerializeField] private float _Delay = 0f;
        [SerializeField] private float _Sec = 0.3f;

        private void OnEnable()
        {
            transform.localScale = Vector3.one * 0.01f;

            LeanTween.scale(gameObject, Vector3.one, _Sec)
            .setDelay(_Delay)
            .setEaseOutBack();
        }

        private void OnDisable()
        {
            LeanTween.cancel(gameObject);
        }
    }
}
