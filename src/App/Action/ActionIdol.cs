/*
 * Action whose StartAction is empty, adding no movement of its own.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
    public class ActionIdol : ActionBase, IAction
    {
        protected override void StartAction(ActionDataBase dataBase)
        {
        }
    }
}
