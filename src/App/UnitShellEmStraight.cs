/*
 * Enemy shell flying along its fixed direction: each frame it moves, decelerates, re-aims, and is
 * invalidated once it is off screen.
 */
using UnityEngine;

namespace UnityGame.App
{
		public class UnitShellEmStraight : UnitShellEmBase
		{
				protected override void Activated ()
				{
						base.Activated ();
						_Update = delegate {
								UpdatePosition ();
								UpdateDecelerationSpeed ();
								UpdateAngle ();
								CheckOuterScreen ();
						};
				}
		}
}
