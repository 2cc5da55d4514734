using System;
using UniRx;

namespace UnityGame.App.Action
{
	/// <summary>
	/// A component an enemy starts when it is activated and finishes when it is invalidated
	/// (UnitEnemyDirector, UnitEnemyDiamond, ActionGeneratorInvoker).
	/// </summary>
	public interface IActionEnemy
	{
		void StartAction();
		void FinishAction();
	}

	/// <summary>
	/// A movement added by ActionGenerator (App.Action.ActionBase), run one at a time by
	/// ActionDirector. Not an IActionEnemy, so the invoker does not start it by itself.
	/// </summary>
	public interface IAction
	{
		void SetData(ActionDataBase data);
		void StartAction();
		void FinishAction();
		ActionConditionData GetConditionData();
		bool CanChangeAction();
	}

	/// <summary>
	/// An action ordered from outside (ActionOrder, ordered by ShooterInvoker).
	/// </summary>
	public interface IActionOrder
	{
		void OrderAction();
		void DoneAction();
		bool IsDone();
		StartType GetStartType();
		float GetStartDelay();
	}

	/// <summary>
	/// The shooter's death action, run by UnitEnemyGroup before its enemy goes back to the pool.
	/// </summary>
	public interface IActionDirector
	{
		void DeadAction();
	}

	/// <summary>
	/// One value per volley fired (Shooter), read by ActionEventBase.
	/// </summary>
	public interface IObservableShot
	{
		IObservable<Unit> OnShot();
	}
}
