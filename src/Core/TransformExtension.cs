using UnityEngine;

namespace UnityGame.Core
{
	/// <summary>
	/// One-axis setters: each changes one value and keeps the others. Position is the world
	/// position, scale the local scale.
	/// </summary>
	public static class TransformExtension
	{
		/// <summary>
		/// Position is a struct returned by value, so assigning t.position.x directly would not
		/// compile. Every setter here copies the value, changes one axis and writes the whole
		/// vector back.
		/// </summary>
		public static void SetPositionX(this Transform t, float x)
		{
			var pos = t.position;
			pos.x = x;
			t.position = pos;
		}

		public static void SetPositionY(this Transform t, float y)
		{
			var pos = t.position;
			pos.y = y;
			t.position = pos;
		}

		public static void AddPositionY(this Transform t, float y)
		{
			// Adds in world space. For example, y 2 plus 0.5 gives 2.5; x and z stay as they are.
			t.SetPositionY(t.position.y + y);
		}

		public static void SetScale(this Transform t, float x, float y, float z)
		{
			// Replaces all three axes, unlike the one-axis setters below.
			t.localScale = new Vector3(x, y, z);
		}

		public static void SetScaleX(this Transform t, float x)
		{
			var scale = t.localScale;
			scale.x = x;
			t.localScale = scale;
		}

		public static void SetScaleY(this Transform t, float y)
		{
			var scale = t.localScale;
			scale.y = y;
			t.localScale = scale;
		}

		public static void SetScaleZ(this Transform t, float z)
		{
			var scale = t.localScale;
			scale.z = z;
			t.localScale = scale;
		}

		/// <summary>
		/// x and y are written back as Unity reports them, which can be a different but equal
		/// rotation from the one last set.
		/// </summary>
		public static void SetLocalEulerAngleZ(this Transform t, float z)
		{
			var angles = t.localEulerAngles;
			angles.z = z;
			t.localEulerAngles = angles;
		}

		public static void SetAnchoredPositionX(this RectTransform t, float x)
		{
			var pos = t.anchoredPosition;
			pos.x = x;
			t.anchoredPosition = pos;
		}

		public static void SetAnchoredPositionY(this RectTransform t, float y)
		{
			var pos = t.anchoredPosition;
			pos.y = y;
			t.anchoredPosition = pos;
		}

		public static void AddAnchoredPositionX(this RectTransform t, float x)
		{
			t.SetAnchoredPositionX(t.anchoredPosition.x + x);
		}

		public static void AddAnchoredPositionY(this RectTransform t, float y)
		{
			t.SetAnchoredPositionY(t.anchoredPosition.y + y);
		}
	}
}
