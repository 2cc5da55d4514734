/*
 * Pooled effect that restarts all its particle systems whenever enabled.
 */
namespace UnityGame.Core.Effect
{
    using UnityEngine;

    public class EffectParticle : EffectBase
    {
        private void OnEnable()
        {
            _Particles.ForEach((p) => p.Play());
        }
    }
}
