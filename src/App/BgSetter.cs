/*
 * Swaps the stage background whenever the game controller's stage index changes. It takes the
 * StageSetting at that index and sets the lower sprite. It shows or hides every upper renderer,
 * sets its sprite and sends it the alpha. It places and scales the first upper renderer, and hides
 * the second and third for center-only stages. Particle count and emission rate are scaled by the
 * stage's ratio, always from the defaults read once in Start, so ratios never compound.
 */
namespace UnityGame.App
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;
    using UnityEngine.UI;

    using UniRx;

    using UnityGame.Core;

    public class BgSetter : MonoBehaviour
    {
        [Serializable]
        public class StageSetting
        {
            public Sprite BgLower = null;
            public Sprite BgUpper = null;
            public float BgUpperAlpha = 0.8f;
            public Vector2 BgCenterOffset = Vector2.zero;
            public Vector2 BgCenterScale = Vector2.one;
            public bool IsBgCenterOnly = false;
            public float ParticleRatio = 1f;
        }

        [SerializeField] private StageSetting[] _StageSettings = null;
        [SerializeField] private SpriteRenderer _SpriteBgLower = null;
        [SerializeField] private List<SpriteRenderer> _SpriteBgUpper = null;
        [SerializeField] private ParticleSystem _Particle = null;

        private void Start()
        {
            // Starts at 0, so an index of 0 is filtered out and stage 0's settings are never
            // applied here.
            var stageIndex = 0;

            // These module structs are handles onto the particle system, so setting their
            // properties later inside the lambda changes the system itself.
            var mainParticle = _Particle.main;
            var emission = _Particle.emission;

            var defaultParticles = mainParticle.maxParticles;
            var defaultRate = emission.rateOverTimeMultiplier;

            Singleton<GameController>.Instance.StreamStageIndex
            .Where((no) => stageIndex != no)
            .Subscribe((no) =>
            {
                stageIndex = no;

                var setting = _StageSettings[stageIndex];

                _SpriteBgLower.sprite = setting.BgLower;

                _SpriteBgUpper.ForEach((x) =>
                {
                    x.enabled = setting.BgUpper != null;
                    if (setting.BgUpper != null)
                    {
                        x.sprite = setting.BgUpper;
                    }
                    x.gameObject.SendEvent(setting.BgUpperAlpha);
                });

                // Index 0 acts as the center sprite. The list needs at least three entries for
                // indices 1 and 2 below.
                _SpriteBgUpper[0].transform.localPosition = setting.BgCenterOffset;
                _SpriteBgUpper[0].transform.localScale = setting.BgCenterScale;

                _SpriteBgUpper[1].enabled = !setting.IsBgCenterOnly;
                _SpriteBgUpper[2].enabled = !setting.IsBgCenterOnly;

                // E.g. 100 default particles at ratio 0.25 give 25, and 10 at 0.25 give
                // CeilToInt(2.5) = 3. Rounding up keeps at least one particle for any positive
                // ratio.
                mainParticle.maxParticles = Mathf.CeilToInt(defaultParticles * setting.ParticleRatio);
                emission.rateOverTimeMultiplier = defaultRate * setting.ParticleRatio;
            });
        }
    }
}
