/*
 * Declares an empty class in the action namespace, with no members.
 */
using UnityEngine;
using UnityGame.Core;
using System;

namespace UnityGame.App.Action
{
    public class ActionDefine
    {
    }
}
