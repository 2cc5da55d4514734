/*
 * Zooms an orthographic camera out to _ZoomOutSize when a boss appears, and back to its starting
 * size when the boss leaves, tweening linearly over _ChangeSec. Every tween step writes both the
 * camera size and a ReactiveProperty. Other components read that property through
 * IObservablePropFloat to follow the current size.
 */
namespace UnityGame.App
{
    using System;
    using UnityEngine;

    using UniRx;

    using UnityGame.Core;

    public class CameraZoom : MonoBehaviour, IObservablePropFloat
    {
        [SerializeField] private float _ZoomOutSize = 9.6f;
        [SerializeField] private float _ChangeSec = 0.5f;

        private ReactiveProperty<float> _OrthographicSize = new ReactiveProperty<float>();

        /// <summary>
        /// -1 until the first zoom. It then holds the running tween's id so the next zoom can
        /// cancel it.
        /// </summary>
        private int _LeanTweenUniqueId = -1;

        private void Start()
        {
            var camera = GetComponent<Camera>();
            var defaultSize = camera.orthographicSize;

            Singleton<GameController>.Instance.StreamEvent
            .Where(s => s == GameEvent.BossAppear)
            .Subscribe((_) =>
            {
                AnimCamera(_ZoomOutSize);
            });

            Singleton<GameController>.Instance.StreamEvent
            .Where(s => s == GameEvent.BossDissapear)
            .Subscribe((_) =>
            {
                AnimCamera(defaultSize);
            });

            // Seeds the stream with the starting size before any boss event.
            _OrthographicSize.Value = defaultSize;
        }

        private void AnimCamera(float size)
        {
            var camera = GetComponent<Camera>();

            // Cancelling first lets a zoom that starts mid-tween begin from the current size
            // instead of two tweens writing the camera at once.
            LeanTween.cancel(_LeanTweenUniqueId);
            var tween = LeanTween.value(camera.orthographicSize, size, _ChangeSec)
                .setOnUpdate((float v) =>
                {
                    _OrthographicSize.Value = camera.orthographicSize = v;
                })
                .setEaseLinear()
                ;

            _LeanTweenUniqueId = tween.uniqueId;
        }

        // IObservablePropFloat
        public IObservable<float> OnStreamPropFloat()
        {
            return _OrthographicSize;
        }
    }
}
