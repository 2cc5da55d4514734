using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Start
{
	/// <summary>The phone: one finger driven by typed commands, and a screen printed as text.</summary>
	public sealed class Device
	{
		readonly TextWriter _Out;
		bool _Down;
		Vector2 _Pos;

		public Device(TextWriter output)
		{
			_Out = output;
			Engine.BeforeFrame += () => Input.SetFinger(_Down, _Pos);
		}

		static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

		/// <summary>Runs one command line; false when it is not understood.</summary>
		public bool Run(string line)
		{
			var a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0 || a[0].StartsWith("#")) return true;
			switch (a[0])
			{
				case "wait": Engine.Run(F(a[1])); return true;
				case "tap": Press(new Vector2(F(a[1]), F(a[2]))); Release(); return true;
				case "hold": Press(new Vector2(F(a[1]), F(a[2]))); Engine.Run(F(a[3])); Release(); return true;
				case "drag": Drag(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[3]), F(a[4])), F(a[5])); return true;
				case "click": Click(string.Join(" ", a.Skip(1))); return true;
				case "press": Click(string.Join(" ", a.Skip(1).Take(a.Length - 2)), F(a[a.Length - 1])); return true;
				case "pause": Engine.Broadcast("OnApplicationPause", true); Engine.Step(); return true;
				case "resume": Engine.Broadcast("OnApplicationPause", false); Engine.Step(); return true;
				case "screen": _Out.Write(Screen()); return true;
				case "alert" when a.Length > 1: Alert(a[1]); return true;
				default: return false;
			}
		}

		void Press(Vector2 p) { _Pos = p; _Down = true; Engine.Step(); }
		void Release() { _Down = false; Engine.Step(); }

		void Drag(Vector2 from, Vector2 to, float sec)
		{
			Press(from);
			var start = Time.unscaledTime;
			var end = start + sec;
			while (Time.unscaledTime < end - 1e-4f)
			{
				_Pos = Vector2.Lerp(from, to, (Time.unscaledTime + Time.unscaledDeltaTime - start) / Mathf.Max(sec, 1e-4f));
				Engine.Step();
			}
			_Pos = to;
			Release();
		}

		/// <summary>
		/// The EventSystem's hit on the active UI object (or 3D collider) named so: pointer down, held for `hold` seconds
		/// (one frame when 0), up and click. A name may be a path tail ("WeaponList/2"), where a number is the child at
		/// that sibling index.
		/// </summary>
		public void Click(string name, float hold = 0)
		{
			var path = name.Split('/');
			var target = GameObject.FindObjectsOfType<Transform>().Where(t => t is RectTransform || t.GetComponent<Collider>() != null).Select(r => r.gameObject)
				.LastOrDefault(g => g.activeInHierarchy && Matches(g.transform, path, path.Length - 1));
			if (target == null) { _Out.WriteLine("no active UI object named " + name); return; }
			var data = new PointerEventData(EventSystem.current) { position = _Pos, button = PointerEventData.InputButton.Left };
			data.pointerPress = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
			if (hold > 0) Engine.Run(hold); else Engine.Step();
			ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
			ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
			Engine.Step();
		}

		/// <summary>The user answers the open native alert with button index (the plugin's UnitySendMessage).</summary>
		void Alert(string index)
		{
			var target = Plugins.PendingAlert;
			Plugins.PendingAlert = null;
			if (target == null) { _Out.WriteLine("no alert open"); return; }
			GameObject.Find(target.Value.obj)?.SendMessage(target.Value.method, index);
			Engine.Step();
		}

		static bool Matches(Transform t, string[] path, int i) =>
			i < 0 || t != null && (t.name == path[i] || i > 0 && int.TryParse(path[i], out var n) && t.GetSiblingIndex() == n) && Matches(t.parent, path, i - 1);

		static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

		static bool Visible(Graphic g) =>
			g.isActiveAndEnabled && g.color.a > 0 && g.GetComponentsInParent<CanvasGroup>().All(c => c.alpha > 0);

		/// <summary>What the screen shows: the open screens, the visible texts, the player, and the units by tag.</summary>
		public static string Screen()
		{
			var sb = new StringBuilder();
			sb.AppendLine($"== screen (t={Time.time:F2}s, scene {UnityEngine.SceneManagement.SceneManager.GetActiveScene().name})");
			var open = GameObject.FindObjectsOfType<UnityGame.Core.UI.UIBase>().Where(u => u.IsShow).Select(u => u.name).ToList();
			if (open.Count > 0) sb.AppendLine("open: " + string.Join(", ", open));
			foreach (var t in GameObject.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text) && Visible(t)))
				sb.AppendLine(Path(t.transform) + ": " + t.text.Replace("\n", "\\n"));
			var player = GameObject.FindWithTag("Unit/Player");
			if (player != null && Camera.main != null)
			{
				var p = Camera.main.WorldToScreenPoint(player.transform.position);
				sb.AppendLine($"player: {p.x:F0} {p.y:F0}");
			}
			foreach (var s in GameObject.FindObjectsOfType<UnityGame.App.Sample.SampleSwipe>())
			{
				var p = Camera.main.WorldToScreenPoint(s.transform.position);
				sb.AppendLine($"sprite {s.name}: {p.x:F0} {p.y:F0}");
			}
			var fade = GameObject.FindObjectOfType<UnityGame.Core.FadeManager>();
			if (fade != null && Field<float>(fade, "_FadeAlpha") > 0)
				sb.AppendLine($"fade: {(Field<float>(fade, "_Color") > 0 ? "white" : "black")} {Field<float>(fade, "_FadeAlpha"):F2}");
			foreach (var g in GameObject.FindObjectsOfType<GameObject>().Where(g => g.tag.StartsWith("Unit/")).GroupBy(g => g.tag).OrderBy(g => g.Key))
				sb.AppendLine($"{g.Key}: {g.Count()}");
			return sb.ToString();
		}

		/// <summary>The fade's overlay is drawn in OnGUI, which draws nothing here: read what it would draw.</summary>
		static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o);
	}
}
