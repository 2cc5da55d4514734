using UnityEngine;
using UnityGame.App;

namespace UnityGame.App.Action.Shell
{
	/// <summary>
	/// 両側レーザー挙動
	/// A laser along the shell direction and a second one the opposite way (AddAngle 180), each
	/// stopping at its wall.
	/// </summary>
	public class ShellActionBothSideLaser : ShellActionLaser
	{
		/// <summary>
		/// 初期化
		/// The opposite beam is a copy of the laser sprite object, next to it under the same parent.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			var laser = _LaserData[0];
			var render = Instantiate(laser.Render.gameObject, laser.Render.transform.parent).GetComponent<SpriteRenderer>();
			_LaserData.Add(new LaserData() { Render = render, InitHeight = laser.InitHeight, AddAngle = 180 });
		}
	}
}
