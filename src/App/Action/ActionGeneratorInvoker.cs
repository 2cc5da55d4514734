/*
 * Starts and stops every enemy action under this object as a group. StartAction first turns each
 * ActionGenerator on this object or its children into a configured action component. It then
 * starts each IActionEnemy on child objects and remembers it, so FinishAction stops exactly those
 * and empties the list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
    public class ActionGeneratorInvoker : UnityGame.Utility.ActionBase, IActionEnemy
    {
        private List<IActionEnemy> _ListActionEnemy = new List<IActionEnemy>();

        public void StartAction()
        {
            // 子を含めたGameObject上にあるActionGeneratorを取得して，スクリプトを生成して関連付けする
            var generators = GetComponentsInChildren<ActionGenerator>().ToList();
            generators.ForEach(g =>
                    {
                        var data = g.GetActionData();
                        var action = g.AddComponent(g.gameObject);
                        if (action == null)
                        {
                            return;
                        }

                        action.SetData(data);
                    });

            // Components on this object itself are excluded, including this invoker, so
            // StartAction does not call itself.
            var actionList = GetComponentsInChildren<IActionEnemy>().Where(act => { return (act as Component).gameObject != gameObject; }).ToList();
            actionList.ForEach(action =>
                    {
                        // アクションを開始する
                        action.StartAction();
                        _ListActionEnemy.Add(action);
                    });
        }

        public void FinishAction()
        {
            _ListActionEnemy.ForEach(action =>
                    {
                        action.FinishAction();
                    });

            // リストをクリアする
            _ListActionEnemy.Clear();
        }
    }
}
