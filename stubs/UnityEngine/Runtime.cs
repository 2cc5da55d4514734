// Stand-in for the Unity engine's runtime services: coroutines and yield instructions, Time, Application, Screen,
// Debug, SceneManager, Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using Object = UnityEngine.Object;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float Seconds; public WaitForSeconds(float seconds) { Seconds = seconds; } }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}
	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float _End;
		public WaitForSecondsRealtime(float time) { _End = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup < _End;
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> _P; public WaitUntil(Func<bool> predicate) { _P = predicate; }
		public override bool keepWaiting => !_P();
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> _P; public WaitWhile(Func<bool> predicate) { _P = predicate; }
		public override bool keepWaiting => _P();
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress jumps from 0 straight to 1, where Unity reports values in between.
		/// allowSceneActivation is kept but never holds a load back as it does in Unity.
		/// </summary>
		public float progress => isDone ? 1 : 0;
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		/// <summary>
		/// An operation can already be finished when the caller gets it, as UnloadUnusedAssets and
		/// UnloadSceneAsync return it. A handler added to completed after that never runs here,
		/// whereas Unity calls such a handler at once.
		/// </summary>
		public event Action<AsyncOperation> completed;
		internal void Finish() { isDone = true; completed?.Invoke(this); }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Phase { Update, EndOfFrame }
		static readonly List<Coroutine> _Running = new List<Coroutine>();
		static Coroutine() { Engine.ResetStatics += () => _Running.Clear(); }

		readonly MonoBehaviour _Owner;
		readonly Stack<IEnumerator> _Stack = new Stack<IEnumerator>();
		internal readonly IEnumerator Root;
		internal bool Done;
		Phase _Phase;
		int _Frame;
		double _ResumeAt;
		Coroutine _WaitCo;
		AsyncOperation _WaitOp;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_Owner = owner; Root = routine; _Stack.Push(routine);
			_Running.Add(this);
		}

		internal void Stop()
		{
			Done = true;
			_Running.Remove(this);
			_Owner._Coroutines.Remove(this);
		}

		internal void Advance()
		{
			while (!Done)
			{
				var top = _Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Engine.Report(e); Stop(); return; }
				if (Done) return;
				if (!moved)
				{
					_Stack.Pop();
					if (_Stack.Count == 0) { Stop(); return; }
					continue;
				}
				_Phase = Phase.Update; _Frame = Time.frameCount; _ResumeAt = 0; _WaitCo = null; _WaitOp = null;
				// WaitForFixedUpdate and any value not matched below resume in the update phase of
				// a later frame, whereas Unity resumes after the next FixedUpdate.
				switch (top.Current)
				{
					case IEnumerator nested: _Stack.Push(nested); continue;
					case WaitForEndOfFrame _: _Phase = Phase.EndOfFrame; break;
					case WaitForSeconds w: _ResumeAt = Time.timeAsDouble + w.Seconds; break;
					case Coroutine c: _WaitCo = c; break;
					case AsyncOperation op: _WaitOp = op; break;
				}
				return;
			}
		}

		bool Ready(Phase phase) => !Done && _Phase == phase && (phase == Phase.EndOfFrame || _Frame < Time.frameCount)
			&& Time.timeAsDouble + 1e-6 >= _ResumeAt && (_WaitCo == null || _WaitCo.Done) && (_WaitOp == null || _WaitOp.isDone);

		internal static void RunPhase(Phase phase)
		{
			foreach (var c in _Running.ToArray())
				if (c.Ready(phase)) c.Advance();
		}
	}

	public static class Time
	{
		static double _Time, _Unscaled;
		static float _Delta;
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; private set; }
		/// <summary>
		/// Every frame lasts FrameLength (1/60 s unless targetFrameRate is above zero), not the
		/// measured frame time Unity uses.
		/// </summary>
		public static float deltaTime => _Delta * timeScale;
		public static float unscaledDeltaTime => _Delta;
		/// <summary>
		/// Here smoothDeltaTime is not smoothed, fixedTime follows time instead of stepping by
		/// fixedDeltaTime, and timeSinceLevelLoad never resets on a scene load, all unlike Unity.
		/// </summary>
		public static float smoothDeltaTime => deltaTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime => (float)_Time;
		public static float time => (float)_Time;
		public static double timeAsDouble => _Time;
		public static float unscaledTime => (float)_Unscaled;
		/// <summary>
		/// This advances with the simulated frames, not the wall clock as in Unity, so
		/// WaitForSecondsRealtime counts frames of FrameLength.
		/// </summary>
		public static float realtimeSinceStartup => (float)_Unscaled;
		public static float timeSinceLevelLoad => (float)_Time;
		internal static float FrameLength => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
		internal static void Reset() { _Time = _Unscaled = 0; _Delta = 0; frameCount = 0; timeScale = 1; }
		internal static void BeginFrame()
		{
			frameCount++;
			_Delta = FrameLength;
			_Time += deltaTime;
			_Unscaled += _Delta;
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

	public static class Application
	{
		static string _DataPath;
		/// <summary>The app's files folder; the start chooses it.</summary>
		public static string persistentDataPath { get { if (_DataPath == null) PersistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "data"); return _DataPath; } }
		public static string PersistentDataPath { set { _DataPath = value; Directory.CreateDirectory(value); } }
		/// <summary>
		/// Unity gives these paths separate folders, but here they all return the persistent data
		/// folder.
		/// </summary>
		public static string temporaryCachePath => persistentDataPath;
		public static string dataPath => persistentDataPath;
		public static string streamingAssetsPath => persistentDataPath;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string identifier { get; set; } = "com.example.shooter";
		public static string productName { get; set; } = "Shooter";
		public static string version { get; set; } = "1.0";
		public static string unityVersion => "2018.4.0f1";
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
		public static int targetFrameRate { get; set; } = -1;
		public static bool isPlaying => true;
		public static bool isEditor => false;
		public static bool isMobilePlatform => true;
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool runInBackground { get; set; }
		public static event Action quitting;
		public static event Action<string, string, LogType> logMessageReceived;
		internal static void Log(string message, string stack, LogType type) => logMessageReceived?.Invoke(message, stack, type);
		/// <summary>
		/// This only raises quitting and the process keeps running, whereas a Unity player exits.
		/// </summary>
		public static void Quit() => quitting?.Invoke();
		/// <summary>
		/// This only logs the address and does not open it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
	}

	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static float dpi { get; set; } = 420;
		public static Rect safeArea => new Rect(0, 0, width, height);
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; }
	}
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
	public static class QualitySettings { public static int vSyncCount { get; set; } }

	public enum LogType { Error, Assert, Warning, Log, Exception }
	public interface ILogger { bool logEnabled { get; set; } }
	public static class Debug
	{
		sealed class Logger : ILogger { public bool logEnabled { get; set; } = true; }
		public static ILogger unityLogger { get; } = new Logger();
		static Debug() => Engine.ResetStatics += () => unityLogger.logEnabled = true;
		public static bool isDebugBuild => true;
		static void Write(LogType type, object message)
		{
			if (!unityLogger.logEnabled && type != LogType.Exception) return;
			Console.Error.WriteLine((type == LogType.Log ? "" : type + ": ") + message);
			// Listeners get an empty stack trace, where Unity passes one.
			Application.Log(message?.ToString(), "", type);
		}
		public static void Log(object message) => Write(LogType.Log, message);
		public static void Log(object message, Object context) => Write(LogType.Log, message);
		public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
		public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
		public static void LogError(object message) => Write(LogType.Error, message);
		public static void LogError(object message, Object context) => Write(LogType.Error, message);
		public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
		public static void LogException(Exception exception) => Engine.Report(exception);
		public static void LogException(Exception exception, Object context) => Engine.Report(exception);
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
		/// <summary>
		/// Unity logs this with LogType.Assert, but here it is logged as an Error with a fixed
		/// message.
		/// </summary>
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
	}

	public static class Resources
	{
		public static Object Load(string path) => Engine.LoadResource(path);
		public static T Load<T>(string path) where T : Object => Engine.LoadResource(path) as T;
		/// <summary>
		/// The type argument is ignored, whereas Unity returns only an asset of that type.
		/// </summary>
		public static Object Load(string path, Type type) => Engine.LoadResource(path);
		/// <summary>
		/// This finishes at once and unloads nothing.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal readonly Engine.SceneData Data;
		internal Scene(Engine.SceneData data) { Data = data; }
		public int buildIndex => Data?.BuildIndex ?? -1;
		public string name => Data?.Name;
		public bool isLoaded => Data != null && Data.IsLoaded;
		public bool IsValid() => Data != null;
		public int handle => Data?.Handle ?? 0;
		public int rootCount => GetRootGameObjects().Length;
		public GameObject[] GetRootGameObjects() => Data == null ? new GameObject[0] : Engine.RootsOf(Data).ToArray();
		public static bool operator ==(Scene a, Scene b) => a.Data == b.Data;
		public static bool operator !=(Scene a, Scene b) => a.Data != b.Data;
		public override bool Equals(object o) => o is Scene s && s == this;
		public override int GetHashCode() => Data?.Handle ?? 0;
	}

	public static class SceneManager
	{
		public static int sceneCount => Engine.LoadedScenes.Count();
		public static int sceneCountInBuildSettings => Engine.SceneCount;
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		static SceneManager() { Engine.ResetStatics += () => { sceneLoaded = null; sceneUnloaded = null; }; }

		public static Scene GetActiveScene() => new Scene(Engine.ActiveScene);
		public static bool SetActiveScene(Scene scene) { if (!scene.isLoaded) return false; Engine.ActiveScene = scene.Data; return true; }
		public static Scene GetSceneByName(string name) => new Scene(Engine.SceneByName(name));
		public static Scene GetSceneAt(int index) => new Scene(Engine.LoadedScenes.ElementAt(index));

		public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(Index(sceneName), mode);
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadSceneAsync(sceneBuildIndex, mode);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(Index(sceneName), mode);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			var op = new AsyncOperation();
			Engine.LoadScene(sceneBuildIndex, mode == LoadSceneMode.Additive, s => { sceneLoaded?.Invoke(new Scene(s), mode); op.Finish(); });
			return op;
		}
		static int Index(string name)
		{
			var i = Engine.SceneIndex(name);
			if (i < 0) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return i;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(new Scene(Engine.LoadedScenes.LastOrDefault(s => s.BuildIndex == sceneBuildIndex)));
		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			if (!scene.isLoaded) throw new ArgumentException("Scene to unload is invalid");
			var op = new AsyncOperation();
			Engine.Unload(scene.Data);
			sceneUnloaded?.Invoke(scene);
			op.Finish();
			return op;
		}
	}
}
