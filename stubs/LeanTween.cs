// Stand-in for LeanTween (Dented Pixel): the tweens the game calls, really run frame by frame by a hidden runner object.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

public enum LeanTweenType { notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInSine, easeOutSine, easeInOutSine, easeOutBack, easeInBack, easeInOutBack, punch, easeShake, once, clamp, pingPong }

public class LTDescr
{
	static int _Counter;
	public readonly int uniqueId = ++_Counter;
	public int id => uniqueId;
	internal GameObject Target;
	internal float Time, Passed, Delay, Overshoot = 1;
	internal int Loops = 1;
	internal bool PingPong, IgnoreTimeScale, Started, Forward = true;
	internal LeanTweenType Ease = LeanTweenType.linear;
	internal Func<float> From;
	internal float FromValue, ToValue;
	internal Action<float> Apply;
	internal Action OnStart, OnComplete;
	internal Action<float> OnUpdate;
	internal Action<object> OnCompleteParam;
	internal object OnCompleteParamValue;

	public LTDescr setOnComplete(Action a) { OnComplete = a; return this; }
	public LTDescr setOnComplete(Action<object> a, object param = null) { OnCompleteParam = a; OnCompleteParamValue = param; return this; }
	public LTDescr setOnStart(Action a) { OnStart = a; return this; }
	public LTDescr setOnUpdate(Action<float> a) { OnUpdate = a; return this; }
	public LTDescr setDelay(float d) { Delay = d; return this; }
	public LTDescr setLoopCount(int n) { Loops = n; return this; }
	public LTDescr setLoopPingPong() { PingPong = true; Loops = -1; return this; }
	public LTDescr setLoopPingPong(int n) { PingPong = true; Loops = n <= 0 ? -1 : n * 2; return this; }
	public LTDescr setLoopClamp() { Loops = -1; return this; }
	public LTDescr setEase(LeanTweenType t) { Ease = t; return this; }
	public LTDescr setEaseLinear() => setEase(LeanTweenType.linear);
	public LTDescr setEaseOutBack() => setEase(LeanTweenType.easeOutBack);
	public LTDescr setEaseInSine() => setEase(LeanTweenType.easeInSine);
	public LTDescr setEaseOutQuad() => setEase(LeanTweenType.easeOutQuad);
	public LTDescr setEaseShake() => setEase(LeanTweenType.easeShake);
	public LTDescr setOvershoot(float o) { Overshoot = o; return this; }
	public LTDescr setIgnoreTimeScale(bool b) { IgnoreTimeScale = b; return this; }

	internal float Eval(float t)
	{
		switch (Ease)
		{
			case LeanTweenType.easeInSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
			case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeOutQuad: return t * (2 - t);
			case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
			case LeanTweenType.easeOutBack: { var s = 1.70158f * Overshoot; t -= 1; return t * t * ((s + 1) * t + s) + 1; }
			case LeanTweenType.easeInBack: { var s = 1.70158f * Overshoot; return t * t * ((s + 1) * t - s); }
			case LeanTweenType.easeShake:
			// Here punch and easeShake both follow one triangle wave that runs from 0 up to 1,
			// down to -1 and back to 0 over the tween. LeanTween instead drives these two eases
			// from its own curves.
			case LeanTweenType.punch: return t < 0.25f ? t * 4 : t < 0.75f ? 1 - (t - 0.25f) * 4 : (t - 0.75f) * 4 - 1;
			// In this stub every ease type not listed above runs linear, among them the cubic
			// eases, easeInOutSine and easeInOutBack, all of which LeanTween shapes.
			default: return t;
		}
	}

	/// <summary>Advances by dt; returns false when the tween is over.</summary>
	internal bool Tick(float dt)
	{
		if (Target is object && !Target) return false;
		if (Delay > 0) { Delay -= dt; if (Delay > 0) return true; dt = -Delay; }
		if (!Started) { Started = true; if (From != null) FromValue = From(); OnStart?.Invoke(); }
		Passed += dt;
		var r = Time <= 0 ? 1 : Mathf.Clamp01(Passed / Time);
		var e = Eval(Forward ? r : 1 - r);
		var v = FromValue + (ToValue - FromValue) * e;
		Apply?.Invoke(v);
		OnUpdate?.Invoke(v);
		if (r < 1) return true;
		if (Loops > 0) Loops--;
		if (Loops == 0) return false;
		Passed = 0;
		if (PingPong) Forward = !Forward;
		return true;
	}

	internal void Complete() { OnComplete?.Invoke(); OnCompleteParam?.Invoke(OnCompleteParamValue); }
}

public static class LeanTween
{
	sealed class Runner : MonoBehaviour
	{
		void Update()
		{
			foreach (var t in _Tweens.ToArray())
			{
				if (!_Tweens.Contains(t)) continue;
				bool alive;
				try { alive = t.Tick(t.IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime); }
				catch (Exception e) { Engine.Report(e); alive = false; }
				if (alive) continue;
				_Tweens.Remove(t);
				try { t.Complete(); } catch (Exception e) { Engine.Report(e); }
			}
		}
	}

	static readonly List<LTDescr> _Tweens = new List<LTDescr>();
	static Runner _Runner;
	static LeanTween() { Engine.ResetStatics += () => { _Tweens.Clear(); _Runner = null; }; }

	public static int tweensRunning => _Tweens.Count;

	static LTDescr Push(GameObject target, float time, Func<float> from, float to, Action<float> apply)
	{
		if (!_Runner)
		{
			var go = new GameObject("~LeanTween") { hideFlags = HideFlags.HideAndDontSave };
			Object.DontDestroyOnLoad(go);
			_Runner = go.AddComponent<Runner>();
		}
		var d = new LTDescr { Target = target, Time = time, From = from, ToValue = to, Apply = apply };
		_Tweens.Add(d);
		return d;
	}

	// A vector tween runs a ratio 0..1 and lerps between the captured start and the target.
	static LTDescr PushVector(GameObject target, float time, Func<Vector3> get, Vector3 to, Action<Vector3> set)
	{
		var from = Vector3.zero;
		return Push(target, time, () => { from = get(); return 0; }, 1, r => set(from + (to - from) * r));
	}

	public static LTDescr value(float from, float to, float time) => Push(null, time, null, to, null).WithFrom(from);
	public static LTDescr value(GameObject go, float from, float to, float time) => Push(go, time, null, to, null).WithFrom(from);
	public static LTDescr value(GameObject go, Action<float> callOnUpdate, float from, float to, float time) => Push(go, time, null, to, callOnUpdate).WithFrom(from);
	static LTDescr WithFrom(this LTDescr d, float from) { d.FromValue = from; return d; }

	static IEnumerable<Graphic> Graphics(GameObject go) => go.GetComponentsInChildren<Graphic>(true);
	public static LTDescr alpha(RectTransform rt, float to, float time) =>
		Push(rt.gameObject, time, () => Graphics(rt.gameObject).FirstOrDefault()?.color.a ?? 1, to, a => { foreach (var g in Graphics(rt.gameObject)) { var c = g.color; c.a = a; g.color = c; } });
	public static LTDescr alpha(GameObject go, float to, float time) =>
		Push(go, time, () => go.GetComponentInChildren<SpriteRenderer>(true)?.color.a ?? Graphics(go).FirstOrDefault()?.color.a ?? 1, to, a =>
		{
			foreach (var s in go.GetComponentsInChildren<SpriteRenderer>(true)) { var c = s.color; c.a = a; s.color = c; }
			foreach (var g in Graphics(go)) { var c = g.color; c.a = a; g.color = c; }
		});
	public static LTDescr alphaCanvas(CanvasGroup group, float to, float time) => Push(group.gameObject, time, () => group.alpha, to, a => group.alpha = a);

	public static LTDescr scale(GameObject go, Vector3 to, float time) => PushVector(go, time, () => go.transform.localScale, to, v => go.transform.localScale = v);
	public static LTDescr scale(RectTransform rt, Vector3 to, float time) => scale(rt.gameObject, to, time);
	public static LTDescr move(GameObject go, Vector3 to, float time) => PushVector(go, time, () => go.transform.position, to, v => go.transform.position = v);
	public static LTDescr move(GameObject go, Vector2 to, float time) => move(go, new Vector3(to.x, to.y, go.transform.position.z), time);
	public static LTDescr move(RectTransform rt, Vector3 to, float time) => PushVector(rt.gameObject, time, () => rt.anchoredPosition3D, to, v => rt.anchoredPosition3D = v);
	public static LTDescr moveLocal(GameObject go, Vector3 to, float time) => PushVector(go, time, () => go.transform.localPosition, to, v => go.transform.localPosition = v);
	public static LTDescr moveX(GameObject go, float to, float time) => Push(go, time, () => go.transform.position.x, to, x => { var p = go.transform.position; p.x = x; go.transform.position = p; });
	public static LTDescr moveY(GameObject go, float to, float time) => Push(go, time, () => go.transform.position.y, to, y => { var p = go.transform.position; p.y = y; go.transform.position = p; });
	public static LTDescr moveX(RectTransform rt, float to, float time) => Push(rt.gameObject, time, () => rt.anchoredPosition.x, to, x => rt.anchoredPosition = new Vector2(x, rt.anchoredPosition.y));
	public static LTDescr moveY(RectTransform rt, float to, float time) => Push(rt.gameObject, time, () => rt.anchoredPosition.y, to, y => rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, y));
	public static LTDescr rotateZ(GameObject go, float to, float time) => Push(go, time, () => go.transform.localEulerAngles.z, to, z => { var e = go.transform.localEulerAngles; e.z = z; go.transform.localEulerAngles = e; });

	static void Cancel(Func<LTDescr, bool> which, bool callOnComplete)
	{
		foreach (var t in _Tweens.Where(which).ToList())
		{
			_Tweens.Remove(t);
			if (callOnComplete) t.Complete();
		}
	}
	public static void cancel(GameObject go) => cancel(go, false);
	public static void cancel(GameObject go, bool callOnComplete) => Cancel(t => ReferenceEquals(t.Target, go), callOnComplete);
	public static void cancel(RectTransform rt) => cancel(rt.gameObject, false);
	public static void cancel(RectTransform rt, bool callOnComplete) => cancel(rt.gameObject, callOnComplete);
	public static void cancel(int uniqueId) => cancel(uniqueId, false);
	public static void cancel(int uniqueId, bool callOnComplete) => Cancel(t => t.uniqueId == uniqueId, callOnComplete);
	public static void cancelAll() => cancelAll(false);
	public static void cancelAll(bool callComplete) => Cancel(t => true, callComplete);
	public static bool isTweening(GameObject go) => _Tweens.Any(t => ReferenceEquals(t.Target, go));
	public static bool isTweening(int uniqueId) => _Tweens.Any(t => t.uniqueId == uniqueId);
}
