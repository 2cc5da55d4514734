// Stand-in for the Unity engine's Input: one finger, which the start's device moves; the mouse follows it as Unity's
// touch-to-mouse simulation does.
using System;
using StandIn;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition => position;
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static bool _Down, _WasDown;
		static Vector2 _Pos, _LastPos;
		static Input() { Engine.ResetStatics += () => { _Down = _WasDown = false; _Pos = _LastPos = Vector2.zero; }; }

		/// <summary>The device's finger for the coming frame (set by the start before each frame).</summary>
		public static void SetFinger(bool down, Vector2 position)
		{
			_WasDown = _Down; _LastPos = _Pos;
			_Down = down;
			if (down || _WasDown) _Pos = position;
		}

		public static Vector3 mousePosition => _Pos;
		public static bool GetMouseButton(int button) => button == 0 && _Down;
		public static bool GetMouseButtonDown(int button) => button == 0 && _Down && !_WasDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && !_Down && _WasDown;
		public static bool touchSupported => true;
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool mousePresent => false;
		public static int touchCount => _Down || _WasDown ? 1 : 0;
		public static Touch GetTouch(int index)
		{
			if (touchCount == 0) throw new ArgumentException("Index out of bounds.");
			var phase = !_Down ? TouchPhase.Ended : !_WasDown ? TouchPhase.Began : _Pos != _LastPos ? TouchPhase.Moved : TouchPhase.Stationary;
			return new Touch { fingerId = 0, position = _Pos, deltaPosition = _WasDown ? _Pos - _LastPos : Vector2.zero, deltaTime = Time.deltaTime, tapCount = 1, phase = phase };
		}
		public static Touch[] touches => touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) };
		/// <summary>
		/// Keys are never reported pressed in this stub, while Unity's GetKey, GetKeyDown and
		/// GetKeyUp read the keyboard.
		/// </summary>
		public static bool GetKey(KeyCode key) => false;
		public static bool GetKeyDown(KeyCode key) => false;
		public static bool GetKeyUp(KeyCode key) => false;
		/// <summary>
		/// Every axis reads 0 here; Unity throws an ArgumentException for an axis name that is not
		/// set up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName) => 0;
	}
}
