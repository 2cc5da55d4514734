/*
 * Weapon turning patterns driven by the orbit settings: a steady spin about Z, and a swing across
 * an arc centred on zero.
 */
using System;
using UnityEngine;

namespace UnityGame.App.Action.Weapon
{
	public class WeaponActionRotation : WeaponActionBase
	{
		protected override void Setup()
		{
			_Update = () =>
			{
				transform.Rotate
				(
					Vector3.forward * _WeaponParam.Orbit.Speed * Time.deltaTime
				);
			};
		}
	}

	public class WeaponActionRotationPingPong : WeaponActionBase
	{
		protected override void Setup()
		{
			var timer = 0f;
			var angle = _WeaponParam.Orbit.Angle;
			// With Angle 90 and Speed 90 the timer gains 0.5 per second, so z moves from 45 to -45
			// in 2 s and back in 2 more. Unlike the spin, these values are read only once here.
			var speed = _WeaponParam.Orbit.Speed / 180f;

			_Update = () =>
			{
				timer = Mathf.Repeat(timer + speed * Time.deltaTime, 2f);
				var pingPong = Mathf.Cos(timer * Mathf.PI) * 0.5f + 0.5f;
				var euler = transform.localEulerAngles;
				euler.z = Mathf.Lerp(-angle * 0.5f, angle * 0.5f, pingPong);
				transform.localEulerAngles = euler;
			};
		}
	}
}
