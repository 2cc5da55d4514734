/*
 * Scrolls the _MainTex offset of this mesh's material by _Speed units per second on each axis,
 * wrapping into [0, 1). The material instance taken in Awake is destroyed along with the object.
 */
using UnityEngine;

namespace UnityGame.Utility
{
	/// <summary>
	/// UVスクロール
	/// </summary>
	public class ScrollUV : MonoBehaviour
	{
		private const string TextureName = "_MainTex";

		private Material _Mat;
		[SerializeField] private Vector2 _Speed = Vector2.zero;

		private bool _IsActive = true;

		/// <summary>起動時処理</summary>
		private void Awake()
		{
			// Reading .material gives this renderer its own copy, so other objects using the same
			// material do not scroll.
			_Mat = GetComponent<MeshRenderer>().material;
		}

		/// <summary>開始時処理</summary>
		void Start()
		{
		}

		/// <summary>The material instance made in Awake goes with this object.</summary>
		private void OnDestroy()
		{
			Destroy(_Mat);
		}

		/// <summary>更新時処理</summary>
		void Update()
		{
			if (_IsActive)
			{
				Vector2 offset = _Mat.GetTextureOffset(TextureName);
				// For example, an offset of 0.95 plus 0.2 × 0.5 s gives 1.05, which wraps to 0.05.
				offset.x = Mathf.Repeat(offset.x + Time.deltaTime * _Speed.x, 1);
				offset.y = Mathf.Repeat(offset.y + Time.deltaTime * _Speed.y, 1);
				_Mat.SetTextureOffset(TextureName, offset);
			}
		}
	}
}
