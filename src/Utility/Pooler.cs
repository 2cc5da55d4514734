using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Utility
{
	/// <summary>
	/// A pooled object: Activation starts one use and gets the callback that gives it back to
	/// the pool; Invalidation ends the use.
	/// </summary>
	public interface IPooler
	{
		void Activation(UnityAction onFinished);
		void Invalidation();
	}

	/// <summary>
	/// Copies of one prefab kept under a parent. A copy is free while it is inactive.
	/// </summary>
	public class Pooler
	{
		private GameObject _Prefab;
		private Transform _Parent;
		private List<GameObject> _Objects = new List<GameObject>();

		/// <summary>
		/// Makes num copies under parent at once (their Awake runs), then hides them.
		/// </summary>
		public Pooler(GameObject prefab, Transform parent, int num)
		{
			_Prefab = prefab;
			_Parent = parent;
			for (int i = 0; i < num; ++i)
			{
				Create();
			}
		}

		/// <summary>
		/// Hands out a free copy, activated. When every copy is in use, isLimit gives null and
		/// otherwise a new copy is made.
		/// </summary>
		public GameObject Get(bool isLimit)
		{
			// Copies destroyed with a parent they were moved under drop out of the pool.
			_Objects.RemoveAll(go => go == null);
			GameObject obj = _Objects.Find(go => !go.activeSelf);
			if (obj == null)
			{
				if (isLimit)
				{
					return null;
				}
				obj = Create();
			}
			obj.SetActive(true);
			return obj;
		}

		/// <summary>
		/// Hides the copy and puts it back under the pool's parent.
		/// </summary>
		public void Free(GameObject obj)
		{
			if (obj == null)
			{
				return;
			}
			obj.SetActive(false);
			obj.transform.SetParent(_Parent, false);
		}

		/// <summary>
		/// Destroys every copy.
		/// </summary>
		public void Destroy()
		{
			_Objects.ForEach(go => Object.Destroy(go));
			_Objects.Clear();
		}

		private GameObject Create()
		{
			GameObject obj = Object.Instantiate(_Prefab, _Parent);
			obj.SetActive(false);
			_Objects.Add(obj);
			return obj;
		}
	}
}
