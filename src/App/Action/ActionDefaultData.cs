/*
 * Action data type that adds no members to ActionDataBase.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
    public class ActionDefaultData : ActionDataBase
    {
    }
}
