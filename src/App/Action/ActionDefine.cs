using UnityEngine;
using UnityGame.Core;
using UnityGame.Core.Action;
using System;

namespace UnityGame.App.Action
{
    public class ActionDefine
    {
    }
}
