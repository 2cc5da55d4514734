/*
 * Mutable generic pair with two read-write properties. Analytics.SendEvent takes these as event
 * parameter name/value pairs.
 */
namespace UnityGame.Utility
{
    using System.Diagnostics;

    public class Param2<T1, T2>
    {
        public Param2(T1 t1, T2 t2)
        {
            Param0 = t1;
            Param1 = t2;
        }

        /// <summary>
        /// DebuggerBrowsable Never hides the backing field, so debuggers show only the Param0
        /// property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T1 _Param0;
        public T1 Param0
        {
            get { return _Param0; }
            set { _Param0 = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T2 _Param1;
        public T2 Param1
        {
            get { return _Param1; }
            set { _Param1 = value; }
        }
    }
}
