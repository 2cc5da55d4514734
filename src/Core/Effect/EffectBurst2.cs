/*
 * Burst effect whose extra _Ball1 object shows only while a float, streamed from the object tagged
 * CountDown, is below _Ball1Sec.
 */
namespace UnityGame.Core.Effect
{
    using UnityEngine;

    using UniRx;

    using UnityGame.App;

    public class EffectBurst2 : EffectBase
    {
        [SerializeField] private GameObject _Ball1 = null;
        [SerializeField] private float _Ball1Sec = 5f;

        private float _Sec;

        protected override void Awake()
        {
            base.Awake();

            var target = GameObject.FindGameObjectWithTag("CountDown");
            // Without a CountDown object _Sec stays 0, so the ball shows whenever _Ball1Sec is
            // positive.
            if (target == null) return;

            target.GetComponent<IObservablePropFloat>().OnStreamPropFloat().Subscribe(v => _Sec = v);
        }

        private void OnEnable()
        {
            _Ball1.SetActive(_Sec < _Ball1Sec);
            _Particles.ForEach((p) => p.Play());
        }
    }
}
