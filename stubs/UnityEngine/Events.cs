// Stand-in for UnityEngine.Events: UnityEvent with runtime listeners and persistent (inspector-wired) calls, which
// Instantiate copies the way Unity's serializer does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	/// <summary>A call wired in the inspector: a method by name on a target object, with an optional fixed argument.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public string stringArgument;
		public int intArgument;
		public bool hasArgument;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		public List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		[NonSerialized] protected List<Delegate> _Listeners = new List<Delegate>();

		/// <summary>Wires a call as the inspector does (used by the start's scene builders).</summary>
		public void AddPersistentListener(Object target, string methodName) => m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		public void AddPersistentListener(Object target, string methodName, int argument) => m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, intArgument = argument, hasArgument = true });
		public void AddPersistentListener(Object target, string methodName, string argument) => m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, stringArgument = argument, hasArgument = true });
		public int GetPersistentEventCount() => m_PersistentCalls.Count;
		public void RemoveAllListeners() => _Listeners.Clear();

		protected void InvokeAll(object[] args)
		{
			foreach (var call in m_PersistentCalls.ToArray())
			{
				if (!call.target) continue;
				var ms = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == call.methodName).ToList();
				// Picks a method by name and parameter count, then falls back to any method of
				// that name. Unity resolves a persistent call by its exact argument types.
				var m0 = ms.FirstOrDefault(m => m.GetParameters().Length == (call.hasArgument ? 1 : args.Length)) ?? ms.FirstOrDefault();
				if (m0 == null) { Debug.LogError("Missing method " + call.methodName + " on " + call.target); continue; }
				object[] a = call.hasArgument ? new object[] { m0.GetParameters()[0].ParameterType == typeof(string) ? (object)call.stringArgument : call.intArgument } : m0.GetParameters().Length == 0 ? null : args;
				// A throwing call is reported and the remaining calls still run. In Unity the
				// exception leaves Invoke and the later listeners are skipped.
				try { m0.Invoke(call.target, a); }
				catch (TargetInvocationException e) { StandIn.Engine.Report(e.InnerException); }
			}
			foreach (var l in _Listeners.ToArray())
			{
				try { l.DynamicInvoke(args); }
				catch (TargetInvocationException e) { StandIn.Engine.Report(e.InnerException); }
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => _Listeners.Add(call);
		public void RemoveListener(UnityAction call) => _Listeners.Remove(call);
		public void Invoke() => InvokeAll(new object[0]);
	}
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => _Listeners.Add(call);
		public void RemoveListener(UnityAction<T0> call) => _Listeners.Remove(call);
		public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 });
	}
	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) => _Listeners.Add(call);
		public void RemoveListener(UnityAction<T0, T1> call) => _Listeners.Remove(call);
		public void Invoke(T0 arg0, T1 arg1) => InvokeAll(new object[] { arg0, arg1 });
	}
	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) => _Listeners.Add(call);
		public void RemoveListener(UnityAction<T0, T1, T2> call) => _Listeners.Remove(call);
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) => InvokeAll(new object[] { arg0, arg1, arg2 });
	}
	[Serializable]
	public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2, T3> call) => _Listeners.Add(call);
		public void RemoveListener(UnityAction<T0, T1, T2, T3> call) => _Listeners.Remove(call);
		public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) => InvokeAll(new object[] { arg0, arg1, arg2, arg3 });
	}
}
