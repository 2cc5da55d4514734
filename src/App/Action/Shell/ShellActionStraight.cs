using UnityEngine;
using UnityGame.App;
using UnityGame.Utility;

namespace UnityGame.App.Action.Shell
{
	/// <summary>
	/// 直進運動
	/// Used for the Normal and Through shell types.
	/// </summary>
	public class ShellActionStraight : ShellActionBase
	{
		/// <summary>進む向き</summary>
		protected Vector3 _Dir;

		/// <summary>
		/// 開始時の挙動
		/// </summary>
		protected override void StartAction()
		{
			base.StartAction();

			// The barrel direction turns with the weapon (ShellParameter.Parent), so rotating
			// orbits sweep their shots. Shells without a weapon (specials) keep the direction.
			_Dir = _ShellParam.Parent == null ? _ShellParam.Direction : _ShellParam.Parent.rotation * _ShellParam.Direction;
			UpdateAngle();

			_Update = () =>
			{
				Move(_ShellParam.Data.Speed * Time.deltaTime);
				// 画面外に出たら消える
				if (IsOuterScreen())
				{
					Dead();
				}
			};
		}

		/// <summary>
		/// 移動する
		/// </summary>
		/// <param name="distance">このフレームで進む距離</param>
		protected virtual void Move(float distance)
		{
			transform.position += _Dir * distance;
		}

		/// <summary>
		/// 進む向きに合わせて回転する (the shell's up points along _Dir)
		/// </summary>
		protected void UpdateAngle()
		{
			transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(_Dir.y, _Dir.x) * Mathf.Rad2Deg - 90);
		}
	}
}
