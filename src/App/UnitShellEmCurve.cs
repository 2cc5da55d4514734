/*
 * Enemy shell that bends its path. At activation it takes a vector perpendicular to its start
 * direction, and each frame it adds that vector, scaled by _Rate and time, then renormalizes
 * before moving, decelerating, re-aiming and checking the screen edge.
 */
using UnityEngine;

namespace UnityGame.App
{
		public class UnitShellEmCurve : UnitShellEmBase
		{
				[SerializeField]
				private bool
						_IsReverse;
				private Vector3 _AddDir;
				[SerializeField]
				private float
						_Rate = 1.0f;

				protected override void Activated ()
				{
						base.Activated ();
						// Crossing with forward gives an in-plane perpendicular; _IsReverse turns
						// it to the other side.
						_AddDir = Vector3.Cross (_Dir, _IsReverse ? -Vector3.forward : Vector3.forward);
						_Update = delegate {
								UpdateCurve ();
								UpdatePosition ();
								UpdateDecelerationSpeed ();
								UpdateAngle ();
								CheckOuterScreen ();
						};
				}

				private void UpdateCurve ()
				{
						_Dir += _AddDir * _Rate * Time.deltaTime;
						_Dir.Normalize ();
				}
		}
}
