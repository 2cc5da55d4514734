/*
 * Base for pooled effect objects. Awake collects every child ParticleSystem and deactivates the
 * object. Each frame, Update checks whether any of them is still alive. Once none are, it invokes
 * OnFinished and deactivates itself, which is how EffectSystem gets the object back into its pool.
 */
namespace UnityGame.Core.Effect
{
    using System.Collections.Generic;
    using System.Linq;

    using UnityEngine;

    public abstract class EffectBase : MonoBehaviour
    {
        protected List<ParticleSystem> _Particles = new List<ParticleSystem>();

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private UnityEngine.Events.UnityAction _OnFinished = null;
        public UnityEngine.Events.UnityAction OnFinished
        {
            get { return _OnFinished; }
            set { _OnFinished = value; }
        }

        protected virtual void Awake()
        {
            _Particles = GetComponentsInChildren<ParticleSystem>().ToList();
            gameObject.SetActive(false);
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
            var isAlive = false;
            _Particles.ForEach((p) =>
            {
                // IsAlive(true) also counts child particle systems, so a system whose children are
                // still playing keeps the effect running.
                if (p.IsAlive(true))
                {
                    isAlive = true;
                }
            });

            if (isAlive == false)
            {
                // Called before deactivation, while the object is still active.
                if (OnFinished != null) OnFinished();
                gameObject.SetActive(false);
            }
        }
    }
}
