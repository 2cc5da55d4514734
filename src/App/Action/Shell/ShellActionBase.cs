using UnityEngine;
using UnityGame.App;
using UnityGame.Utility;

namespace UnityGame.App.Action.Shell
{
	/// <summary>
	/// 照射物の挙動のベースクラス
	/// UnitShell adds one subclass by ShellType, hands it the ShellParameter, starts it on each
	/// activation and finishes it on invalidation or game over.
	/// </summary>
	public abstract class ShellActionBase : UnityGame.Utility.ActionBase, IActionShell, IDeliveryShellParameter
	{
		/// <summary>照射物パラメータ</summary>
		protected ShellParameter _ShellParam;

		/// <summary>
		/// 照射物パラメータをセットする
		/// </summary>
		public void SetDelivaryShellParameter(ShellParameter param)
		{
			_ShellParam = param;
		}

		/// <summary>
		/// 照射物の挙動を開始する
		/// </summary>
		public void StartShell()
		{
			StartAction();
		}

		/// <summary>
		/// 照射物の挙動を終了する
		/// </summary>
		public void FinishShell()
		{
			FinishAction();
		}

		/// <summary>
		/// 開始時の挙動
		/// </summary>
		protected virtual void StartAction()
		{
		}

		/// <summary>
		/// 終了時の挙動
		/// A pooled shell keeps no per-frame work from its last use.
		/// </summary>
		protected virtual void FinishAction()
		{
			SetNothing();
		}

		/// <summary>
		/// 消滅する
		/// Invalidates the shell unit, which finishes this action and returns the shell to its pool.
		/// </summary>
		protected void Dead()
		{
			GetComponent<IPooler>()?.Invalidation();
		}
	}
}
