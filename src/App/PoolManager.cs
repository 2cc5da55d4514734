/*
 * Keeps one Pooler per prefab name under this object and discards them all when the stage index
 * changes. Setup returns the existing pool for a name, so a later call with a different num keeps
 * the first pool's size. Start seeds the stage from saved progress, so the current stage's own
 * index does not clear the pools.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App
{
	/// <summary>
	/// ゲーム内で使う弾のプールを管理する
	/// </summary>
	public class PoolManager : MonoBehaviour
	{
		private Dictionary<string, UnityGame.Utility.Pooler> _Pooler = new Dictionary<string, UnityGame.Utility.Pooler>();


		private void Start()
		{
			var stageIndex = SaveManager.Instance.Game.ProgressStageIndex;
			// ステージが切り替わったときにプールを全て削除する
			GameController.Instance.StreamStageIndex
				.Where(index => stageIndex != index)
				.Subscribe(index =>
				{
					stageIndex = index;
					// The entries are copied before calling Destroy, then cleared so the next
					// Setup builds fresh pools.
					_Pooler.ToList().ForEach(x =>
					{
						x.Value.Destroy();
					});
					_Pooler.Clear();
				});
		}


		/// <summary>
		/// プールの登録
		/// 登録済みの場合は既存のプールを返す
		/// </summary>
		public UnityGame.Utility.Pooler Setup(GameObject go, int num)
		{
			UnityGame.Utility.Pooler p = null;
			if (!_Pooler.ContainsKey(go.name))
			{
				p = new UnityGame.Utility.Pooler(go, transform, num);
				_Pooler.Add(go.name, p);
			}
			else
			{
				p = _Pooler[go.name];
			}
			return p;
		}
	}
}
