using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.Core
{
	/// <summary>
	/// Receives GameObjectExtension.SendEvent().
	/// </summary>
	public interface IReceiveEvent
	{
		void OnReceive();
	}

	/// <summary>
	/// Receives GameObjectExtension.SendEvent(object).
	/// </summary>
	public interface IRecieveEventObject
	{
		void OnReceive(object obj);
	}

	public static class GameObjectExtension
	{
		/// <summary>
		/// The first descendant (at any depth, inactive ones too) with that name, or null.
		/// </summary>
		public static GameObject FindObject(this GameObject go, string name)
		{
			for (int i = 0; i < go.transform.childCount; ++i)
			{
				var t = go.transform.GetChild(i);
				if (t.name == name)
				{
					return t.gameObject;
				}
				var found = t.gameObject.FindObject(name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// The same search as FindObject.
		/// </summary>
		public static GameObject FindEx(this GameObject go, string name)
		{
			return go.FindObject(name);
		}

		/// <summary>The components below are null when absent.</summary>
		public static Text GetText(this GameObject go)
		{
			return go.GetComponent<Text>();
		}

		public static Image GetImage(this GameObject go)
		{
			return go.GetComponent<Image>();
		}

		public static Button GetButton(this GameObject go)
		{
			return go.GetComponent<Button>();
		}

		public static SpriteRenderer GetSpriteRenderer(this GameObject go)
		{
			return go.GetComponent<SpriteRenderer>();
		}

		public static RectTransform GetRectTransform(this GameObject go)
		{
			return go.GetComponent<RectTransform>();
		}

		/// <summary>
		/// Calls OnReceive on every IReceiveEvent component of the object.
		/// </summary>
		public static void SendEvent(this GameObject go)
		{
			foreach (var receiver in go.GetComponents<IReceiveEvent>())
			{
				receiver.OnReceive();
			}
		}

		/// <summary>
		/// Calls OnReceive(obj) on every IRecieveEventObject component of the object.
		/// </summary>
		public static void SendEvent(this GameObject go, object obj)
		{
			foreach (var receiver in go.GetComponents<IRecieveEventObject>())
			{
				receiver.OnReceive(obj);
			}
		}
	}
}
