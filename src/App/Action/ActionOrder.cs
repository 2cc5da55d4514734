/*
 * Base for actions driven through IActionOrder. It exposes when to start (StartType and delay),
 * OrderAction to run the subclass's StartAction, and IsDone to report completion.
 */
using UnityEngine;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
    /// <summary>
    /// アクションの親クラス
    /// </summary>
    public abstract class ActionOrder : UnityGame.Utility.ActionBase, IActionOrder
    {
        [SerializeField]
        private StartType       _StartType  = StartType.Immediately;

        [SerializeField]
        private float   _StartDelay = 0;

        private bool    _IsFinishedActionOrder;

        public void OrderAction()
        {
            StartAction();
        }

        public void DoneAction()
        {
            Done();
        }

        public bool IsDone()
        {
            return _IsFinishedActionOrder;
        }

        public StartType GetStartType()
        {
            return _StartType;
        }

        public float GetStartDelay()
        {
            return _StartDelay;
        }

        protected abstract  void StartAction();

        /// <summary>
        /// Calls SetNothing and stops coroutines before raising the flag. Nothing here clears the
        /// flag, so IsDone stays true even if OrderAction runs again.
        /// </summary>
        protected void Done()
        {
            SetNothing();
            StopAllCoroutines();
            _IsFinishedActionOrder = true;
        }
    }
}
