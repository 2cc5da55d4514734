/*
 * Pulses the Body child, or this object if it has none, by tweening its scale up and back in an
 * endless loop after a random delay.
 */
using UnityEngine;

namespace UnityGame.App.Action
{
    public class ActionScalePingPong : MonoBehaviour,
        IActionEnemy
    {
        private GameObject  _Body;
        private Vector3     _DefaultScale;

        [SerializeField]
        private float   _MaxSize    = 1.1f;

        [SerializeField]
        private float   _Sec        = 0.2f;

        [SerializeField]
        private float   _DelayMin    = 0.0f;

        [SerializeField]
        private float   _DelayMax    = 0.0f;

        private void Awake()
        {
            _Body = transform.Find("Body")?.gameObject ?? gameObject;
            _DefaultScale = _Body.transform.localScale;
        }

        public void StartAction()
        {
            _Body.transform.localScale = _DefaultScale;
            // The target is a uniform scale of _MaxSize, not a multiple of the default, so a body
            // at scale 2 shrinks to 1.1 and back.
            LeanTween.scale(_Body, Vector3.one * _MaxSize, _Sec).setLoopPingPong().setDelay(Random.Range(_DelayMin, _DelayMax));
        }

        public void FinishAction()
        {
            // Cancelling leaves the scale where the tween stopped; the next StartAction restores
            // the default.
            LeanTween.cancel(_Body);
        }
    }
}
