using UnityEngine.Events;

namespace UnityGame.Utility
{
	/// <summary>
	/// 汎用型イベント
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class Event<T> : UnityEvent<T>
	{
	}

	/// <summary>
	/// 汎用型イベント
	/// </summary>
	public class Event : UnityEvent
	{
	}
}
