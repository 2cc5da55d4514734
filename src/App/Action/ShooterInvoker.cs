/*
 * Starts and stops an enemy's shooter by the enemy's vitality rate. StartAction looks up its
 * helpers once and sets _Update to a waiting step. When the rate is inside [min, max], that step
 * passes shell parameters, orders one shot and swaps to a watching step, which calls FinishAction
 * once the rate leaves the range.
 */
using UnityEngine;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
	/// <summary>
	/// 敵が活動可能な時に表示「シューター」を攻撃開始命令を出す
	/// 活動不能となるやめる
	/// </summary>
	public class ShooterInvoker : UnityGame.Utility.ActionBase, IActionEnemy
	{
		[Range(0f, 1f)]
		[SerializeField]
		float _VitarityRateLimitMin = 0f;
		[Range(0f, 1f)]
		[SerializeField]
		float _VitarityRateLimitMax = 1f;

		[SerializeField]
		bool _IsUseExParameter = false;

		public void StartAction()
		{
			var emParam = GetComponentInParent<IDeliveryEnemyParameter>()?.GetEnemyParameter(_IsUseExParameter);
			var emProv = GetComponentInParent<EnemyProvider>();
			var shooter = GetComponent<IActionOrder>();
			var shellParam = GetComponent<IDeliveryShellEmParameter>();

			_Update = () =>
			{
				// Both limits are inclusive: with min 0 and max 0.5, an enemy at 0.8 waits and
				// starts shooting once its rate reaches 0.5.
				if (emProv.VitalityRate >= _VitarityRateLimitMin &&
					emProv.VitalityRate <= _VitarityRateLimitMax)
				{
					shellParam.SetDelivaryShellParameter
					(
						new ShellEmParameter
						{
							Damage = emParam.Vitality,
							Score = emParam.Score,
							Direction = transform.rotation * Vector3.up
						}
					);
					shooter.OrderAction();
					_Update = () =>
					{
						if (emProv.VitalityRate < _VitarityRateLimitMin ||
							emProv.VitalityRate > _VitarityRateLimitMax)
						{
							FinishAction();
						}
					};
				}
			};
		}

		public void FinishAction()
		{
			var shooter = GetComponent<IActionOrder>();
			if (null != shooter) shooter.DoneAction();
			SetNothing();
		}
	}
}
