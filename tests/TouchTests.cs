using System;
using System.Collections.Generic;
using System.IO;
using Thread = System.Threading.Thread;
using Start;
using StandIn;
using UniRx;
using UnityEngine;
using UnityGame.Touch;
using UnityGame.Utility;
using Xunit;

namespace Tests
{
	/// <summary>The touch parts and the timer no object uses, each on a small object in a scene of its own, played by the device.</summary>
	public class TouchTests
	{
		/// <summary>A scene with the camera of the game (1 unit = 120 px) and a 1x1 box at the centre (540 960) carrying T.</summary>
		static (Device device, T part) Scene<T>() where T : Component
		{
			Engine.Reset();
			T part = null;
			Engine.RegisterScene("Touch", () =>
			{
				var camera = Build.Object("Main Camera", null, typeof(Camera));
				camera.tag = "MainCamera";
				camera.transform.position = new Vector3(0, 0, -10);
				camera.GetComponent<Camera>().orthographicSize = 8;
				part = Build.Object("Box", null, typeof(BoxCollider2D)).AddComponent<T>();
			});
			var device = new Device(TextWriter.Null);
			Engine.Boot();
			Engine.Step();
			return (device, part);
		}

		static List<Vector3> Record(IObservable<Vector3> stream)
		{
			var list = new List<Vector3>();
			stream.Subscribe(list.Add);
			return list;
		}

		[Fact]
		public void Touch2DReportsADownAndUpOnItsColliderOnly()
		{
			var (device, touch) = Scene<Touch2D>();
			var down = Record(touch.OnTouchDown());
			var up = Record(touch.OnTouchUp());
			device.Run("tap 100 100");
			device.Run("tap 540 960");
			Assert.Equal(new[] { Vector3.zero }, down);
			Assert.Equal(down, up);
			// A press on the box released off it ends the touch without an up.
			device.Run("drag 540 960 100 100 0.2");
			Assert.Equal(2, down.Count);
			Assert.Single(up);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Drag2DNoColliderReportsADragAnywhereFromItsStartToItsEnd()
		{
			var (device, drag) = Scene<Drag2DNoCollider>();
			var start = Record(drag.OnDragStart());
			var moves = Record(drag.OnDrag());
			var end = Record(drag.OnDragEnd());
			device.Run("drag 100 100 300 400 0.2");
			// A moment later: the watch is set again after the first drag's end, through UniRx's dispatcher (made on first use).
			device.Run("wait 0.1");
			device.Run("drag 100 100 300 400 0.2");
			var from = Camera.main.ScreenToWorldPoint(new Vector3(100, 100));
			var to = Camera.main.ScreenToWorldPoint(new Vector3(300, 400));
			Assert.Equal(new[] { from, from }, start);
			Assert.Equal(new[] { to, to }, end);
			Assert.InRange(moves.Count, 10, 30);
			Assert.Equal(to, moves[moves.Count - 1]);
			Assert.Empty(Engine.Errors);
		}

		// TimeInterval measures on UniRx's scheduler clock (wall time), so these wait really: the gap before a pair must
		// exceed 0.3 s, the pair's own gap stays under it (frames here take microseconds).
		[Fact]
		public void DoubleTouch2DReportsTheSecondOfTwoQuickTapsOnItsCollider()
		{
			var (device, touch) = Scene<DoubleTouch2D>();
			var down = Record(touch.OnDoubleTouchDown());
			var up = Record(touch.OnDoubleTouchUp());
			Thread.Sleep(350);
			device.Run("tap 100 100");
			device.Run("tap 540 960");
			Assert.Empty(down);
			device.Run("tap 540 960");
			device.Run("tap 540 960");
			Assert.Equal(new[] { Vector3.zero }, down);
			Assert.Equal(down, up);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void DoubleClickReportsTheSecondOfTwoQuickPressesAnywhereButNotAThird()
		{
			var (device, click) = Scene<DoubleClick>();
			var down = Record(click.OnDoubleClickDown());
			var up = Record(click.OnDoubleClickUp());
			Thread.Sleep(350);
			device.Run("tap 100 200");
			device.Run("tap 300 400");
			device.Run("tap 500 600");
			Assert.Equal(new[] { new Vector3(300, 400, 0) }, down);
			Assert.Equal(down, up);
			// Two presses with a long gap between them are no double click.
			Thread.Sleep(350);
			device.Run("tap 100 200");
			Thread.Sleep(350);
			device.Run("tap 100 200");
			Assert.Single(down);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TimerCallsBackOnceAfterItsGameSecondsAndRemovesWhatItAdded()
		{
			var (device, box) = Scene<BoxCollider2D>();
			var calls = new List<string>();
			Timer.Set(0.5f, () => calls.Add("own"));
			Timer.Set(box.gameObject, 1f, () => calls.Add("box"));
			device.Run("wait 0.4");
			Assert.Empty(calls);
			Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Timer>().Length);
			device.Run("wait 0.2");
			Assert.Equal(new[] { "own" }, calls);
			Assert.Null(GameObject.Find("New Game Object"));
			device.Run("wait 1");
			Assert.Equal(new[] { "own", "box" }, calls);
			Assert.True(box);
			Assert.Null(box.GetComponent<Timer>());
			Assert.Empty(Engine.Errors);
		}
	}
}
