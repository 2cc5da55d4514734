/*
 * Abstract action that stores an ActionDataBase through SetData and passes it to the subclass's
 * StartAction(ActionDataBase) when the parameterless StartAction runs. SetData must therefore come
 * first, or the subclass receives null. GetConditionData returns null until data is set.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Utility;

namespace UnityGame.App.Action
{
	/// <summary>
	/// アクションのベースクラス
	/// </summary>
	public abstract class ActionBase : Utility.ActionBase, IAction
	{
		#region フィールド

		private ActionDataBase _Data;

		#endregion

		#region メソッド

		protected abstract void StartAction(ActionDataBase dataBase);

		public void SetData(ActionDataBase data)
		{
			_Data = data;
		}

		/// <summary>
		/// 条件データを得る
		/// </summary>
		/// <returns></returns>
		public ActionConditionData GetConditionData()
		{
			return _Data == null ? null : _Data.ActionConditionData;
		}

		/// <summary>
		/// アクション切り替えは可能か
		/// </summary>
		/// <returns>切り替え可能なら真、それ以外偽</returns>
		public bool CanChangeAction()
		{
			return IsChangeAction();
		}

		/// <summary>
		/// アクション切り替えが可能か(継承先で設定)
		/// </summary>
		/// <returns></returns>
		protected virtual bool IsChangeAction()
		{
			// By default the action can be switched at any time; ActionCircle overrides this with
			// its own flag.
			return true;
		}

		public void StartAction()
		{
			StartAction(_Data);
		}

		/// <summary>
		/// アクション消去処理
		/// </summary>
		public void FinishAction()
		{
			SetNothing();
		}
		#endregion
	}
}
