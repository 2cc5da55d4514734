/*
 * Exposes the shared effect system instance as this subclass and lets callers activate effects by
 * enum type, forwarding its integer value.
 */
using UnityEngine;
using UnityGame.Core;
using UnityGame.Core.Effect;

namespace UnityGame.App
{
    public class EffectManager : EffectSystem
    {
        public static EffectManager Instance { get => (EffectManager)Singleton<EffectSystem>.Instance; }

        public void Activate(EffectType type, Vector3 wpos, Transform parent = null) => base.Activate((int)type, wpos, parent);
    }
}
