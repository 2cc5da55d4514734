/*
 * An empty action class deriving from ActionBase, with no members of its own.
 */
using System;
using UnityEngine;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
    public class WeaponTest : UnityGame.Utility.ActionBase
    {

    }
}
