/*
 * Pools effect prefabs and places them on request. Start builds one Pooler per configured prefab.
 * Activate takes an object from the pool chosen by index, moves it to a world position and
 * optionally reparents it. It then sets OnFinished so the object is freed to that same pool when
 * its particles end.
 */
namespace UnityGame.Core.Effect
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;

    using UnityGame.Utility;

    public abstract class EffectSystem : Singleton<EffectSystem>
    {
        [Serializable]
        private class PoolData
        {
            public GameObject Prefab = null;
            public int Num = 1;
        }

        [SerializeField] private List<PoolData> _Prefabs = new List<PoolData>();

        private List<Pooler> _Pooler = new List<Pooler>();

        private void Start()
        {
            foreach (var prefab in _Prefabs)
            {
                _Pooler.Add(new UnityGame.Utility.Pooler(prefab.Prefab, transform, prefab.Num));
            }
        }

        protected void Activate(int type, Vector3 wpos, Transform parent = null)
        {
            // Out-of-range types are ignored, and so is any call made before Start has built the
            // pools.
            if (type < 0 || type >= _Pooler.Count) return;

            var go = _Pooler[type].Get(true);
            if (go != null)
            {
                go.transform.position = wpos;
                if (parent != null)
                {
                    // worldPositionStays is true, so the effect stays at wpos after reparenting.
                    go.transform.SetParent(parent, true);
                }
                go.GetComponent<EffectBase>().OnFinished = () =>
                {
                    _Pooler[type].Free(go);
                };
            }
        }
    }
}
