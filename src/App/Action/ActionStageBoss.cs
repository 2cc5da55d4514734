/*
 * Boss action for a stage: alongside the ActionBoss behaviour it sends GameEvent.StageBoss on
 * start and GameEvent.StageClear once the boss is killed, and it logs the EnemyProvider's
 * VitalityMax at start and finish.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Core;

namespace UnityGame.App.Action
{
    public class ActionStageBoss : ActionBoss
    {
        protected override void StartActionEx()
        {
            base.StartActionEx();
            Singleton<GameController>.Instance.SendEvent(GameEvent.StageBoss);
            Debug.Log($"boss start maxhp : {GetComponent<EnemyProvider>().VitalityMax}");
        }

        protected override void FinishActionEx()
        {
            base.FinishActionEx();
            Debug.Log($"boss end maxhp : {GetComponent<EnemyProvider>().VitalityMax}");
        }

        protected override void KillBoss()
        {
            // StageClear is sent only after the base kill handling returns.
            base.KillBoss();
            Singleton<GameController>.Instance.SendEvent(GameEvent.StageClear);
        }
    }
}
