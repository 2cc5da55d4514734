/*
 * Holds a serialized count _Num, default 10, read through Num.
 */
using UnityEngine;

namespace UnityGame.App
{
    public class PoolSetter : MonoBehaviour
    {
        [SerializeField]
        private int _Num = 10;

        public int Num => _Num;
    }
}
