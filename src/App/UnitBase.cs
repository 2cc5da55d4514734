/*
 * Base for pooled units that respond both to the pool and to the game's status stream. Activation
 * stores the finish callback and the controller's current Id. Activated then runs once Start has
 * also happened, whichever of the two comes first. Invalidation runs PreInvalidation and then
 * fires and clears that callback. Start also subscribes _ActionInit, _ActionPlay and
 * _ActionGameOver to the Init, Play and GameOver statuses; they fire only while the object is
 * active.
 */
using System;
using UnityEngine;
using UniRx;
using UnityEngine.Events;

using UnityGame.Utility;
using UnityGame.Core;
///////////////////////////////////////////////////
namespace UnityGame.App
{
	public abstract class UnitBase:ActionBase,IPooler
	{
		[SerializeField]
		protected DataBase _Asset=null;
		protected UnityAction _ActionInit;
		protected UnityAction _ActionPlay;
		protected UnityAction _ActionGameOver;
		/// <summary>
		/// A non-null value also tells Start that Activation already happened before Start ran.
		/// </summary>
		private UnityAction _Finished = null;
		protected int _Id;
		private bool _IsCallStart;
		private SpriteRenderer _SpriteMain;	// Enemyのみ使用するが、親でのアタッチを避けるためそのままにする
		protected abstract void Setup();
		
		public void Activation(UnityAction actFinished)
		{
			_Id         =GameController.Instance.Id;
			_Finished   =actFinished;
			// If Start has not run yet, Activated is deferred to the end of Start, after Setup.
			if(_IsCallStart)
			{
				Activated();
			}
		}
		public void Invalidation()
		{
			PreInvalidation();
			_Finished?.Invoke();
			_Finished=null;
		}
		protected virtual void Start()
		{
			_IsCallStart=true;
			IObservable<GameStatus> stream=GameController.Instance.StreamStatus;
			stream
				.Where(_ => gameObject.activeSelf)
				.Where(s => s == GameStatus.Init)
				.Subscribe(_ => { _ActionInit?.Invoke(); })
				.AddTo(gameObject);
			stream
				.Where(_ => gameObject.activeSelf)
				.Where(s => s == GameStatus.Play)
				.Subscribe(_ => { _ActionPlay?.Invoke(); })
				.AddTo(gameObject);
			stream
				.Where(_ => gameObject.activeSelf)
				.Where(s => s == GameStatus.GameOver)
				.Subscribe(_ => { _ActionGameOver?.Invoke(); })
				.AddTo(gameObject);
			Setup();
			if(_Finished!=null)
			{
				Activated();
			}
		}
		/// <summary>アクティブ化した時の処理</summary>
		protected virtual void Activated()
        {
            // 擬似レイヤー Enemyの背景を伯爵などが通過しないようにするためにする処理
			_SpriteMain = _SpriteMain ?? GetComponentInChildren<SpriteRenderer>();
			// Subclasses can veto the change by overriding CheckSortingOrder. The lookup above is
			// cached, so GetComponentInChildren runs only until a renderer has been found.
			if (CheckSortingOrder(_SpriteMain))
			{
				_SpriteMain.sortingOrder = GameController.Instance.Id;
			}
		}
		/// <summary>sortingOrderの適用可能チェック</summary>
		protected virtual bool CheckSortingOrder(SpriteRenderer sprite)
		{
			return sprite != null;
		}
		/// <summary>無効化する前の処理</summary>
		protected virtual void PreInvalidation()
		{
		}
	}
}
