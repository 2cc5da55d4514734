using UnityEngine;
using UnityGame.App;

namespace UnityGame.App.Action.Shell
{
	/// <summary>
	/// 屈折運動
	/// Moves straight and bounces sideways (the x of its direction flips): first after
	/// ShellData.RefractionSec, then each time it has covered ShellData.CrossDistance, so shots of
	/// mirrored barrels zigzag across each other.
	/// </summary>
	public class ShellActionRefraction : ShellActionStraight
	{
		/// <summary>経過時間 (until the first bounce)</summary>
		private float _Timer;
		/// <summary>前回のバウンドからの移動距離 (negative before the first bounce)</summary>
		private float _Distance;

		/// <summary>
		/// 開始時の挙動
		/// </summary>
		protected override void StartAction()
		{
			_Timer = 0;
			_Distance = -1;
			base.StartAction();
		}

		/// <summary>
		/// 移動してバウンドする
		/// </summary>
		protected override void Move(float distance)
		{
			base.Move(distance);

			bool isBound;
			if (_Distance < 0)
			{
				_Timer += Time.deltaTime;
				isBound = _ShellParam.Data.RefractionSec <= _Timer;
			}
			else
			{
				_Distance += distance;
				isBound = _ShellParam.Data.CrossDistance <= _Distance;
			}

			if (isBound)
			{
				_Dir.x = -_Dir.x;
				_Distance = 0;
				UpdateAngle();
			}
		}
	}
}
