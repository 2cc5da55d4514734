/*
 * An enemy driven by its attached IActionEnemy components, which are started on activation and
 * finished before invalidation. It removes itself on reaching the dead zone, or after entering the
 * screen and leaving it again, unless IsDivisionType holds. CheckSortingOrder blocks sorting-order
 * changes on objects that carry ActionStageBoss.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.App.Action;
using UnityGame.Core;

namespace UnityGame.App {
    /// <summary>演出者の敵</summary>
    public class UnitEnemyDirector : UnitEnemyBase {
        private List<IActionEnemy> _Actiones = new List<IActionEnemy>();
        private bool _IsStageBoss = false;
        protected override void Awake()
        {
            base.Awake();
            _Actiones=GetComponents<IActionEnemy>().ToList();
            _IsStageBoss = GetComponent<ActionStageBoss>() != null;
        }
        protected override void Activated()
        {
            base.Activated();
			// アタッチアクションを開始
			bool isInnner=false;
			_Update=() =>
			{
                // While IsDivisionType is true the whole check is skipped, so isInnner never
                // advances and neither off-screen nor dead-zone removal happens.
                if (IsDivisionType)
                {
                    return;
                }
                bool isOuter = IsOuterScreen();
                if (IsDeadZone() || (isInnner && isOuter))
                {
                    Invalidation();
                }
                else if (!isInnner && !isOuter)
                {
                    isInnner=true;
                }
            };
			_Actiones.ForEach(act => act.StartAction());
        }
        protected override void PreInvalidation()
        {
			base.PreInvalidation();
			SetNothing();
			// アタッチアクションを終了
			_Actiones.ForEach(act => act.FinishAction());
        }

        protected override bool CheckSortingOrder(SpriteRenderer sprite)
        {
            return base.CheckSortingOrder(sprite) && !_IsStageBoss;
        }
    }
}
