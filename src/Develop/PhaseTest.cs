/*
 * An empty debug action class deriving from ActionBase, with no members of its own.
 */
using UnityEngine;
using UnityGame.Utility;
using UnityGame.App;
using UnityGame.App.Enemy;
using UnityGame.Core;
using UnityEngine.UI;

namespace UnityGame.Develop
{
    public class PhaseTest : ActionBase
    {
        
    }
}
