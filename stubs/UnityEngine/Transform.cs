// Stand-in for the Unity engine's Transform and RectTransform (local and world position, z-rotation, scale, hierarchy).
// There is no layout engine: a RectTransform's anchoredPosition is its local position.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform _Parent;
		[NonSerialized] internal readonly List<Transform> _Children = new List<Transform>();
		Vector3 _LocalPosition;
		Quaternion _LocalRotation = Quaternion.identity;
		Vector3 _LocalScale = Vector3.one;

		internal void CopyFrom(Transform t)
		{
			_LocalPosition = t._LocalPosition; _LocalRotation = t._LocalRotation; _LocalScale = t._LocalScale;
			_Parent = t._Parent;
			if (_Parent != null) _Parent._Children[_Parent._Children.IndexOf(t)] = this;
			_Children.AddRange(t._Children);
			foreach (var c in _Children) c._Parent = this;
		}

		public Vector3 localPosition { get => _LocalPosition; set => _LocalPosition = value; }
		public Quaternion localRotation { get => _LocalRotation; set => _LocalRotation = value; }
		public Vector3 localScale { get => _LocalScale; set => _LocalScale = value; }
		public Vector3 localEulerAngles { get => _LocalRotation.eulerAngles; set => _LocalRotation = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => _Parent != null ? _Parent.TransformPoint(_LocalPosition) : _LocalPosition;
			set => _LocalPosition = _Parent != null ? _Parent.InverseTransformPoint(value) : value;
		}
		public Quaternion rotation
		{
			get => _Parent != null ? _Parent.rotation * _LocalRotation : _LocalRotation;
			set => _LocalRotation = _Parent != null ? Quaternion.Inverse(_Parent.rotation) * value : value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => _Parent != null ? Vector3.Scale(_Parent.lossyScale, _LocalScale) : _LocalScale;

		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p)
		{
			var local = _LocalPosition + _LocalRotation * Vector3.Scale(_LocalScale, p);
			return _Parent != null ? _Parent.TransformPoint(local) : local;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var q = _Parent != null ? _Parent.InverseTransformPoint(p) : p;
			var v = Quaternion.Inverse(_LocalRotation) * (q - _LocalPosition);
			return new Vector3(Div(v.x, _LocalScale.x), Div(v.y, _LocalScale.y), Div(v.z, _LocalScale.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

		public void Translate(Vector3 d) => Translate(d, Space.Self);
		public void Translate(Vector3 d, Space space) => position += space == Space.Self ? rotation * d : d;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
		public void Rotate(Vector3 euler, Space space)
		{
			var q = Quaternion.Euler(euler);
			if (space == Space.Self) _LocalRotation = _LocalRotation * q; else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		public void Rotate(Vector3 axis, float angle) => _LocalRotation = _LocalRotation * Quaternion.AngleAxis(angle, axis);
		/// <summary>
		/// This does nothing, whereas Unity turns the transform to face the target.
		/// </summary>
		public void LookAt(Vector3 target) { }

		public Transform parent { get => _Parent; set => SetParent(value); }
		public Transform root { get { var t = this; while (t._Parent != null) t = t._Parent; return t; } }
		public int childCount => _Children.Count;
		public Transform GetChild(int i) => _Children[i];
		public int GetSiblingIndex() => _Parent != null ? _Parent._Children.IndexOf(this) : 0;
		public void SetSiblingIndex(int i) { if (_Parent == null) return; _Parent._Children.Remove(this); _Parent._Children.Insert(Math.Min(Math.Max(i, 0), _Parent._Children.Count), this); }
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t._Parent) if (t == p) return true; return false; }
		public IEnumerator GetEnumerator() => _Children.ToArray().GetEnumerator();

		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				Transform found = null;
				foreach (var c in t._Children) if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _Parent) return;
			var pos = position; var rot = rotation; var scale = lossyScale;
			var scene = root.gameObject._Scene;
			if (_Parent != null) _Parent._Children.Remove(this);
			_Parent = p;
			if (p != null) { p._Children.Add(this); gameObject._Scene = null; }
			else gameObject._Scene = scene;
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				var ps = p != null ? p.lossyScale : Vector3.one;
				_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.RefreshActive(gameObject);
		}
		internal void CopyLocal(Transform t) { _LocalPosition = t._LocalPosition; _LocalRotation = t._LocalRotation; _LocalScale = t._LocalScale; if (t is RectTransform a && this is RectTransform b) { b.anchorMin = a.anchorMin; b.anchorMax = a.anchorMax; b.pivot = a.pivot; b.sizeDelta = a.sizeDelta; } }
		internal void SetParentRaw(Transform p)
		{
			var scene = root.gameObject._Scene;
			_Parent?._Children.Remove(this);
			_Parent = p;
			if (p != null) { p._Children.Add(this); gameObject._Scene = null; } else gameObject._Scene = scene;
		}
		public void DetachChildren() { foreach (var c in _Children.ToArray()) c.SetParent(null); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
		/// <summary>
		/// Like rect, these offsets ignore the anchors and so match Unity only when anchorMin
		/// equals anchorMax.
		/// </summary>
		public Vector2 offsetMin { get => anchoredPosition - Vector2.Scale(sizeDelta, pivot); set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); } }
		public Vector2 offsetMax { get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); } }
		/// <summary>
		/// The size here is sizeDelta alone. Unity adds the parent's size times (anchorMax -
		/// anchorMin), so the two agree only when the anchors coincide, as they do with the
		/// defaults.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
		/// <summary>
		/// This writes size straight into sizeDelta. Unity subtracts the anchored share of the
		/// parent's size, so the result agrees only when the anchors coincide.
		/// </summary>
		public void SetSizeWithCurrentAnchors(Axis axis, float size) { if (axis == Axis.Horizontal) sizeDelta = new Vector2(size, sizeDelta.y); else sizeDelta = new Vector2(sizeDelta.x, size); }
		public void GetWorldCorners(Vector3[] corners)
		{
			var r = rect;
			corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin)); corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
			corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax)); corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
		}
		public enum Axis { Horizontal, Vertical }
	}
}
