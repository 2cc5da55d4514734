// Stand-in for the Unity engine's animation, particles and audio: no output, but their timing is kept.
// Animator runs a small state list the start gives (RuntimeAnimatorController); AudioSource is silent and plays for the
// clip's length; ParticleSystem is alive for its duration after Play.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Motion : Object { }
	public class AnimationClip : Motion { public float length = 1; public bool isLooping; }

	/// <summary>The controller a start gives an Animator: its states in order, and for each trigger the state it leads to.</summary>
	public class RuntimeAnimatorController : Object
	{
		public List<AnimationClip> States = new List<AnimationClip>();
		public Dictionary<string, string> Triggers = new Dictionary<string, string>();
		/// <summary>A state that ends (not looping) goes on to the state named here, if any.</summary>
		public Dictionary<string, string> Next = new Dictionary<string, string>();
		public AnimationClip[] animationClips => States.ToArray();
	}

	public struct AnimatorStateInfo
	{
		internal string Name;
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public bool loop { get; internal set; }
		public float speed => 1;
		public int shortNameHash => Animator.StringToHash(Name ?? "");
		public int fullPathHash => shortNameHash;
		public bool IsName(string name) => Name == name || "Base Layer." + Name == name;
		/// <summary>
		/// Always false here; Unity checks the tag set on the current state.
		/// </summary>
		public bool IsTag(string tag) => false;
	}

	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	/// <summary>The legacy animation component: it plays nothing; only being enabled or not is kept.</summary>
	public class Animation : Behaviour { }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1;
		public AnimatorUpdateMode updateMode;
		public bool applyRootMotion;
		[NonSerialized] string _State;
		[NonSerialized] float _Time;
		[NonSerialized] readonly HashSet<string> _Triggers = new HashSet<string>();
		[NonSerialized] readonly Dictionary<string, float> _Params = new Dictionary<string, float>();

		AnimationClip Clip(string name) => runtimeAnimatorController?.States.FirstOrDefault(s => s.name == name);
		string State => _State ??= runtimeAnimatorController?.States.FirstOrDefault()?.name;

		/// <summary>
		/// Unity's hash of a name is fixed from run to run, while string.GetHashCode on .NET Core
		/// can change from one process to the next, so hashes should not be stored or hard-coded.
		/// </summary>
		public static int StringToHash(string name) => name.GetHashCode();
		public void SetTrigger(string name) => _Triggers.Add(name);
		public void ResetTrigger(string name) => _Triggers.Remove(name);
		public void SetBool(string name, bool value) => _Params[name] = value ? 1 : 0;
		public bool GetBool(string name) => _Params.TryGetValue(name, out var v) && v != 0;
		public void SetInteger(string name, int value) => _Params[name] = value;
		public int GetInteger(string name) => _Params.TryGetValue(name, out var v) ? (int)v : 0;
		public void SetFloat(string name, float value) => _Params[name] = value;
		public float GetFloat(string name) => _Params.TryGetValue(name, out var v) ? v : 0;
		public void Play(string stateName, int layer = -1, float normalizedTime = 0) { _State = stateName; _Time = normalizedTime * (Clip(stateName)?.length ?? 1); }
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0) { var s = runtimeAnimatorController?.States.FirstOrDefault(x => StringToHash(x.name) == stateNameHash); if (s != null) Play(s.name, layer, normalizedTime); }
		public void Rebind() { _State = null; _Time = 0; _Triggers.Clear(); }
		public void Update(float deltaTime) => Advance(deltaTime);
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			var c = Clip(State);
			var len = c?.length ?? 1;
			return new AnimatorStateInfo { Name = State, length = len, loop = c?.isLooping ?? false, normalizedTime = len > 0 ? _Time / len : 1 };
		}

		void Update() => Advance(updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
		void Advance(float dt)
		{
			if (runtimeAnimatorController == null) return;
			foreach (var t in _Triggers.ToList())
				if (runtimeAnimatorController.Triggers.TryGetValue(t, out var to)) { _Triggers.Remove(t); Play(to); }
			_Time += dt * speed;
			var c = Clip(State);
			if (c != null && !c.isLooping && _Time >= c.length && runtimeAnimatorController.Next.TryGetValue(c.name, out var next)) Play(next);
		}
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
		public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
		/// <summary>
		/// EaseInOut is plain linear here; Unity's version eases in and out with flat tangents at
		/// both keys.
		/// </summary>
		public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => Linear(t0, v0, t1, v1);
		public static AnimationCurve Constant(float t0, float t1, float v) => Linear(t0, v, t1, v);
		public int length => keys.Length;
		/// <summary>Piecewise linear between the keys.</summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (var i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					var a = keys[i - 1]; var b = keys[i];
					return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
				}
			return keys[keys.Length - 1].value;
		}
	}

	public class ParticleSystem : Component
	{
		[Serializable]
		public struct MainModule
		{
			internal ParticleSystem System;
			public float duration { get => System._Duration; set => System._Duration = value; }
			public bool loop { get => System._Loop; set => System._Loop = value; }
			public float simulationSpeed { get; set; }
			public MinMaxCurve startLifetime { get => System._Lifetime; set => System._Lifetime = value.constant; }
			public MinMaxGradient startColor { get; set; }
			public int maxParticles { get => System._MaxParticles; set => System._MaxParticles = value; }
		}
		public struct EmissionModule
		{
			internal ParticleSystem System;
			public float rateOverTimeMultiplier { get => System._RateOverTime; set => System._RateOverTime = value; }
		}
		public struct MinMaxCurve { public float constant; public MinMaxCurve(float c) { constant = c; } public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c); }
		public struct MinMaxGradient { public Color color; public MinMaxGradient(Color c) { color = c; } public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c); }

		public float _Duration = 1, _Lifetime = 1, _RateOverTime = 10;
		public int _MaxParticles = 1000;
		public bool _Loop, playOnAwake = true;
		[NonSerialized] float _StartedAt = -1;
		[NonSerialized] bool _Stopped;
		public MainModule main => new MainModule { System = this };
		public EmissionModule emission => new EmissionModule { System = this };
		public bool isPlaying => _StartedAt >= 0 && !_Stopped && (_Loop || Time.time - _StartedAt < _Duration);
		public bool isStopped => !IsAlive();
		public float time => _StartedAt < 0 ? 0 : Time.time - _StartedAt;
		public int particleCount => IsAlive() ? 1 : 0;
		void Awake() { if (playOnAwake) Play(); }
		public void Play() => Play(true);
		public void Play(bool withChildren) { _StartedAt = Time.time; _Stopped = false; if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>()) if (c != this) c.Play(false); }
		public void Stop() => Stop(true);
		/// <summary>
		/// withChildren is ignored, so child systems go on playing; Unity's Stop(true) stops the
		/// child systems as well.
		/// </summary>
		public void Stop(bool withChildren) { if (isPlaying) _Stopped = true; }
		public void Clear() { _StartedAt = -1; }
		public void Clear(bool withChildren) => Clear();
		/// <summary>
		/// Simulate does nothing here, while Unity's Simulate advances the particles by t seconds.
		/// </summary>
		public void Simulate(float t) { }
		/// <summary>
		/// Pause does nothing here, so isPlaying and time keep running; Unity's Pause freezes the
		/// system.
		/// </summary>
		public void Pause() { }
		public bool IsAlive() => IsAlive(true);
		public bool IsAlive(bool withChildren) => _StartedAt >= 0 && (_Loop && !_Stopped || Time.time - _StartedAt < _Duration + _Lifetime)
			|| withChildren && GetComponentsInChildren<ParticleSystem>().Any(c => c != this && c.IsAlive(false));
	}

	public class AudioClip : Object
	{
		public float length = 1;
		public int frequency = 44100;
		public int samples => (int)(length * frequency);
		public int channels = 2;
		/// <summary>
		/// channels and stream are ignored, so channels stays at its default of 2; Unity's Create
		/// makes a clip with the channel count it is given.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, length = (float)lengthSamples / frequency, frequency = frequency };
	}

	public class AudioListener : Behaviour { public static float volume { get; set; } = 1; public static bool pause { get; set; } }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, mute, playOnAwake = true;
		public float spatialBlend;
		[NonSerialized] double _StartedAt = -1, _PausedAt = -1;
		public bool isPlaying => clip != null && _StartedAt >= 0 && _PausedAt < 0 && (loop || Time.realtimeSinceStartup - _StartedAt < clip.length);
		public float time { get => _StartedAt < 0 ? 0 : (float)(Time.realtimeSinceStartup - _StartedAt); set => _StartedAt = Time.realtimeSinceStartup - value; }
		void Awake() { if (playOnAwake && clip != null) Play(); }
		public void Play() { _StartedAt = Time.realtimeSinceStartup; _PausedAt = -1; }
		public void PlayDelayed(float delay) { _StartedAt = Time.realtimeSinceStartup + delay; _PausedAt = -1; }
		/// <summary>
		/// Nothing happens at all here; Unity plays the given clip once without replacing clip or
		/// stopping what is already playing.
		/// </summary>
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Stop() { _StartedAt = -1; _PausedAt = -1; }
		public void Pause() { if (_StartedAt >= 0 && _PausedAt < 0) _PausedAt = Time.realtimeSinceStartup; }
		public void UnPause() { if (_PausedAt >= 0) { _StartedAt += Time.realtimeSinceStartup - _PausedAt; _PausedAt = -1; } }
	}

	/// <summary>The old web request type; UniRx names it. Nothing here reaches a network.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		public WWW(string url) { this.url = url; }
		public string url { get; }
		public bool isDone => true;
		public string error => "No network";
		public string text => "";
		public byte[] bytes => new byte[0];
		public float progress => 1;
		public float uploadProgress => 1;
		public Dictionary<string, string> responseHeaders => new Dictionary<string, string>();
		public override bool keepWaiting => false;
		public void Dispose() { }
	}
}
