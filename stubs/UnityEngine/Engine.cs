// Stand-in for the Unity player loop: scenes, life-cycle messages, the frame, coroutines, Invoke and Destroy.
// The start (and the tests) drive it: register scenes and resources, load scene 0, then Step() frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Engine
	{
		public sealed class SceneData
		{
			public string Name; public int BuildIndex; public bool IsLoaded; public int Handle;
			public readonly List<GameObject> Roots = new List<GameObject>();
		}

		static readonly List<(string name, Action build)> _Registered = new List<(string, Action)>();
		static readonly Dictionary<string, Func<Object>> _Resources = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> _LoadedResources = new Dictionary<string, Object>();
		static readonly List<GameObject> _All = new List<GameObject>();
		static readonly List<SceneData> _Scenes = new List<SceneData>();
		static readonly List<(Object obj, float time)> _Destroys = new List<(Object, float)>();
		static readonly List<(MonoBehaviour mb, string name, float time, float repeat)> _Invokes = new List<(MonoBehaviour, string, float, float)>();
		static readonly List<MonoBehaviour> _PendingStart = new List<MonoBehaviour>();
		static readonly HashSet<Behaviour> _Started = new HashSet<Behaviour>();
		static readonly List<Action> _PendingLoads = new List<Action>();
		static SceneData _Building;
		static int _Order, _SceneHandle;

		/// <summary>Script execution order (Unity's project setting), by type name; default 0.</summary>
		public static readonly Dictionary<string, int> ExecutionOrder = new Dictionary<string, int>();
		/// <summary>Exceptions thrown by game scripts: logged, as Unity does, and kept here.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>Runs at the start of each frame before the scripts (the start's input device and the physics hook).</summary>
		public static event Action BeforeFrame;
		public static SceneData DontDestroyScene { get; private set; }
		public static SceneData ActiveScene { get; internal set; }
		public static IReadOnlyList<SceneData> Scenes => _Scenes;

		internal static int NextOrder() => ++_Order;

		/// <summary>Forgets every scene, object and setting: a new run of the player. The old objects are destroyed with
		/// each one's components last added first, so what a script ties to its object's end (UniRx's AddTo) is let go
		/// before its update trigger completes (else the player's Drag2D, whose Repeat resubscribes to that completed
		/// stream, recurses without end).</summary>
		public static void Reset()
		{
			foreach (var g in _All.Where(g => !g._Destroyed && g.transform.parent == null).ToList()) DestroyNow(g);
			_Registered.Clear(); _Resources.Clear(); _LoadedResources.Clear(); _All.Clear(); _Scenes.Clear();
			_Destroys.Clear(); _Invokes.Clear(); _PendingStart.Clear(); _Started.Clear(); _PendingLoads.Clear();
			ExecutionOrder.Clear(); Errors.Clear(); BeforeFrame = null; _Building = null;
			Time.Reset();
			DontDestroyScene = new SceneData { Name = "DontDestroyOnLoad", BuildIndex = -1, IsLoaded = true, Handle = ++_SceneHandle };
			ActiveScene = null;
			ResetStatics?.Invoke();
		}
		/// <summary>Stand-ins with static state hook in here to be cleared on Reset.</summary>
		public static event Action ResetStatics;

		public static void RegisterScene(string name, Action build) => _Registered.Add((name, build));
		public static void RegisterResource(string path, Func<Object> build) => _Resources[path] = build;
		public static int SceneCount => _Registered.Count;
		public static int SceneIndex(string name) => _Registered.FindIndex(s => s.name == name);

		internal static Object LoadResource(string path)
		{
			if (_LoadedResources.TryGetValue(path, out var o)) return o;
			if (!_Resources.TryGetValue(path, out var build)) return null;
			return _LoadedResources[path] = BuildPrefab(build);
		}

		/// <summary>Builds an asset: objects made inside belong to no scene and get no messages until instantiated.</summary>
		public static T BuildPrefab<T>(Func<T> build)
		{
			var old = _Building;
			_Building = new SceneData { Name = "Prefab", BuildIndex = -2 };
			try { return build(); } finally { _Building = old; }
		}

		// ---------------------------------------------------------------- objects
		internal static void Created(GameObject go)
		{
			_All.Add(go);
			go._Scene = _Building ?? ActiveScene ?? DontDestroyScene;
			go._ActiveNotified = go.activeInHierarchy;
		}

		/// <summary>The objects of the loaded scenes (those being destroyed are inactive to finds: see DestroyNow).</summary>
		internal static IEnumerable<GameObject> AllLive() => _All.Where(g => !g._Destroyed && InLoadedScene(g)).ToArray();
		static bool InLoadedScene(GameObject g) { var s = g.transform.root.gameObject._Scene; return s != null && s.IsLoaded; }
		public static IEnumerable<SceneData> LoadedScenes => _Scenes.Where(s => s.IsLoaded);

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (typeof(GameObject) == type) return AllLive().Where(g => g.activeInHierarchy);
			// Only ScriptableObjects loaded as resources are found here, while Unity also returns
			// those made at run time with ScriptableObject.CreateInstance.
			if (typeof(ScriptableObject).IsAssignableFrom(type)) return _LoadedResources.Values.Where(type.IsInstanceOfType);
			return AllLive().Where(g => g.activeInHierarchy).SelectMany(g => g.Live).Where(type.IsInstanceOfType).Cast<Object>();
		}

		public static IEnumerable<GameObject> RootsOf(SceneData s) => _All.Where(g => !g._Destroyed && g._Scene == s && g.transform.parent == null);

		internal static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			go = go.transform.root.gameObject;
			var was = go._Scene;
			go._Scene = DontDestroyScene;
			if (was != null && !was.IsLoaded) return;
			RefreshActive(go);
		}

		static int OrderOf(Component c) => ExecutionOrder.TryGetValue(c.GetType().Name, out var o) ? o : 0;
		/// <summary>
		/// Unity fixes no order among scripts of the same execution order; here they run in the
		/// order their objects were made.
		/// </summary>
		static IEnumerable<T> Sorted<T>(IEnumerable<T> cs) where T : Component => cs.OrderBy(OrderOf).ThenBy(c => c.gameObject._Order);

		/// <summary>Tells components of the hierarchy under go that it turned active or inactive.</summary>
		internal static void RefreshActive(GameObject go)
		{
			var changed = go.SelfAndDescendants(true).Where(g => g._ActiveNotified != g.activeInHierarchy).ToList();
			foreach (var g in changed) g._ActiveNotified = g.activeInHierarchy;
			var comps = changed.SelectMany(g => g._Components).ToList();
			foreach (var c in comps.Where(c => c.gameObject._ActiveNotified))
				if (!c._Destroyed && c.gameObject.activeInHierarchy) Awaken(c);
			foreach (var c in comps.Where(c => !c.gameObject._ActiveNotified))
				if (c is Behaviour b && b._EnableNotified) Disable(b);
		}

		static readonly HashSet<Component> _Awoken = new HashSet<Component>();
		internal static void Awaken(Component c)
		{
			if (c is not Behaviour b) return;
			if (_Awoken.Add(c)) Call(b, "Awake", null, optional: true);
			if (!c._Destroyed && b.enabled && b.gameObject.activeInHierarchy && !b._EnableNotified) Enable(b);
		}
		static void Enable(Behaviour b)
		{
			b._EnableNotified = true;
			Call(b, "OnEnable", null, optional: true);
			if (b is MonoBehaviour mb && !_Started.Contains(b) && !_PendingStart.Contains(mb)) _PendingStart.Add(mb);
		}
		static void Disable(Behaviour b)
		{
			b._EnableNotified = false;
			if (b is MonoBehaviour mb && !b.gameObject.activeInHierarchy) foreach (var co in mb._Coroutines.ToArray()) co.Stop();
			Call(b, "OnDisable", null, optional: true);
		}
		internal static void EnabledChanged(Behaviour b)
		{
			if (b._GameObject == null || !b.gameObject._ActiveNotified || !_Awoken.Contains(b)) return;
			if (b.enabled && !b._EnableNotified) Enable(b);
			else if (!b.enabled && b._EnableNotified) Disable(b);
		}

		// ---------------------------------------------------------------- messages
		static readonly Dictionary<(Type, string), MethodInfo> _Methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Find(Type type, string name)
		{
			if (_Methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return _Methods[(type, name)] = m;
		}

		/// <summary>Calls a message by name, as Unity does: an exception is logged and the frame goes on.</summary>
		public static object Call(Component c, string name, object arg, bool optional = false)
		{
			var m = Find(c.GetType(), name);
			if (m == null) return null;
			var ps = m.GetParameters();
			try { return m.Invoke(c, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) }); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}
		public static void Report(Exception e)
		{
			Errors.Add(e);
			// Only the first six lines of the exception's text are printed, where Unity's console
			// keeps the whole stack trace.
			Console.Error.WriteLine("Exception: " + string.Join("\n", e.ToString().Split('\n').Take(6)));
		}

		/// <summary>Sends a message to every enabled behaviour of the loaded scenes.</summary>
		public static void Broadcast(string name, object arg = null)
		{
			foreach (var b in Sorted(AllLive().Where(g => g.activeInHierarchy).SelectMany(g => g.Live).OfType<MonoBehaviour>()).ToList())
				if (!b._Destroyed && b.isActiveAndEnabled) Call(b, name, arg);
		}

		// ---------------------------------------------------------------- scenes
		internal static void LoadScene(int index, bool additive, Action<SceneData> loaded = null)
		{
			if (index < 0 || index >= _Registered.Count) throw new ArgumentException("Scene with build index " + index + " is not registered.");
			_PendingLoads.Add(() => { var s = DoLoad(index, additive); loaded?.Invoke(s); });
		}
		static SceneData DoLoad(int index, bool additive)
		{
			if (!additive)
				foreach (var s in _Scenes.Where(s => s.IsLoaded).ToList()) Unload(s);
			var scene = new SceneData { Name = _Registered[index].name, BuildIndex = index, Handle = ++_SceneHandle };
			_Scenes.Add(scene);
			if (!additive || ActiveScene == null || !ActiveScene.IsLoaded) ActiveScene = scene;
			var old = _Building;
			_Building = scene;
			try { _Registered[index].build(); }
			finally { _Building = old; }
			scene.IsLoaded = true;
			var roots = RootsOf(scene).ToList();
			var all = roots.SelectMany(r => r.SelfAndDescendants(true)).ToList();
			foreach (var g in all) g._ActiveNotified = g.activeInHierarchy;
			foreach (var c in Sorted(all.Where(g => g._ActiveNotified).SelectMany(g => g._Components)).ToList())
				if (!c._Destroyed && c.gameObject.activeInHierarchy) Awaken(c);
			return scene;
		}
		internal static void Unload(SceneData s)
		{
			foreach (var root in RootsOf(s).ToList()) DestroyNow(root);
			s.IsLoaded = false;
			_Scenes.Remove(s);
			if (ActiveScene == s) ActiveScene = _Scenes.LastOrDefault(x => x.IsLoaded);
		}
		internal static SceneData SceneByName(string name) => _Scenes.LastOrDefault(s => s.IsLoaded && s.Name == name);

		/// <summary>Loads scene 0, as the player does at launch.</summary>
		public static void Boot()
		{
			LoadScene(0, false);
			RunPendingLoads();
		}
		static void RunPendingLoads()
		{
			while (_PendingLoads.Count > 0)
			{
				var l = _PendingLoads[0];
				_PendingLoads.RemoveAt(0);
				l();
			}
		}

		// ---------------------------------------------------------------- the frame
		public static void Step()
		{
			Time.BeginFrame();
			RunPendingLoads();
			BeforeFrame?.Invoke();
			RunStarts();
			// One physics step runs per frame and no FixedUpdate message is sent, unlike Unity,
			// which calls FixedUpdate zero or more times a frame on a fixed time step.
			Physics2D.Step();
			RunStarts();
			Dispatch("Update");
			RunInvokes();
			Coroutine.RunPhase(Coroutine.Phase.Update);
			RunStarts();
			Dispatch("LateUpdate");
			Coroutine.RunPhase(Coroutine.Phase.EndOfFrame);
			RunDestroys();
		}

		/// <summary>Runs frames until the given game seconds (scaled by nothing: real frames of 1/targetFrameRate) have passed.</summary>
		public static void Run(float seconds)
		{
			var end = Time.unscaledTime + seconds - Time.FrameLength / 2;
			while (Time.unscaledTime < end) Step();
		}

		static void RunStarts()
		{
			while (_PendingStart.Count > 0)
			{
				var list = Sorted(_PendingStart.ToList()).ToList();
				_PendingStart.Clear();
				foreach (var b in list)
					if (!b._Destroyed && b.isActiveAndEnabled && _Started.Add(b))
						if (Call(b, "Start", null, optional: true) is IEnumerator e) b.StartCoroutine(e);
			}
		}

		/// <summary>A frame message to the enabled scripts, and to the engine's own components that run each frame (Animator).</summary>
		static void Dispatch(string message)
		{
			var list = Sorted(AllLive().Where(g => g.activeInHierarchy).SelectMany(g => g._Components).OfType<Behaviour>()
				.Where(b => Find(b.GetType(), message) != null)).ToList();
			foreach (var b in list)
				if (!b._Destroyed && b.isActiveAndEnabled && (_Started.Contains(b) || !(b is MonoBehaviour))) Call(b, message, null);
		}

		// ---------------------------------------------------------------- destroy
		internal static void ScheduleDestroy(Object o, float t) => _Destroys.Add((o, Time.time + t));
		static void RunDestroys()
		{
			var due = _Destroys.Where(d => d.time <= Time.time + 1e-6f).ToList();
			_Destroys.RemoveAll(d => d.time <= Time.time + 1e-6f);
			foreach (var d in due) if (d.obj) DestroyNow(d.obj);
		}
		internal static void DestroyNow(Object o)
		{
			switch (o)
			{
				case GameObject go:
					var gos = go.SelfAndDescendants(true).ToList();
					// Being destroyed, the objects are already inactive to lookups (FindObjectOfType) in OnDisable/OnDestroy.
					foreach (var g in gos) g._Dying = true;
					foreach (var g in gos)
						foreach (var c in g._Components.OfType<Behaviour>().Where(b => b._EnableNotified).ToList()) Disable(c);
					// Components are torn down last-added first, as Unity does.
					foreach (var g in gos)
						foreach (var c in g._Components.AsEnumerable().Reverse().ToList()) { if (_Awoken.Contains(c)) Call(c, "OnDestroy", null, optional: true); Kill(c); }
					foreach (var g in gos) g._Destroyed = true;
					go.transform._Parent?._Children.Remove(go.transform);
					_All.RemoveAll(g => g._Destroyed);
					break;
				// Destroying a Transform does nothing here, where Unity refuses it and logs an
				// error.
				case Transform _:
					break;
				case Component c:
					if (c is Behaviour b && b._EnableNotified) Disable(b);
					if (_Awoken.Contains(c)) Call(c, "OnDestroy", null, optional: true);
					Kill(c);
					c.gameObject._Components.Remove(c);
					break;
				default:
					o._Destroyed = true;
					break;
			}
		}
		static void Kill(Component c)
		{
			c._Destroyed = true;
			_Awoken.Remove(c); _Started.Remove(c as Behaviour);
			if (c is MonoBehaviour mb) { foreach (var co in mb._Coroutines.ToArray()) co.Stop(); _Invokes.RemoveAll(i => i.mb == mb); }
		}

		// ---------------------------------------------------------------- coroutines and Invoke
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(mb, routine);
			mb._Coroutines.Add(co);
			co.Advance();
			return co;
		}
		internal static void Invoke(MonoBehaviour mb, string name, float t, float repeat) => _Invokes.Add((mb, name, Time.time + t, repeat));
		internal static void CancelInvoke(MonoBehaviour mb, string name) => _Invokes.RemoveAll(i => i.mb == mb && (name == null || i.name == name));
		internal static bool IsInvoking(MonoBehaviour mb, string name) => _Invokes.Any(i => i.mb == mb && i.name == name);
		static void RunInvokes()
		{
			foreach (var i in _Invokes.Where(i => i.time <= Time.time + 1e-6f).ToList())
			{
				_Invokes.Remove(i);
				if (i.repeat > 0) _Invokes.Add((i.mb, i.name, i.time + i.repeat, i.repeat));
				if (i.mb) Call(i.mb, i.name, null);
			}
		}
	}
}

