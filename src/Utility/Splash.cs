/*
 * Keeps the splash object across scene loads. When the active scene's build index changes from the
 * one seen last, it fades _Splash out over _FadeSec and then destroys itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityGame.Utility
{
	/// <summary>
	/// スプラッシュ
	/// </summary>
	public class Splash : MonoBehaviour
	{
		private int _BuildIndex = 0;
		[SerializeField] private float _FadeSec = 0.5f;
		[SerializeField] private RectTransform _Splash = null;

		/// <summary>起動時処理</summary>
		private void Awake()
		{
			// 破壊しない
			DontDestroyOnLoad(gameObject);

			_BuildIndex = SceneManager.GetActiveScene().buildIndex;
		}

		/// <summary>開始時処理</summary>
		void Start()
		{
		}

		/// <summary>更新時処理</summary>
		void Update()
		{
			// シーン遷移
			if (_BuildIndex != SceneManager.GetActiveScene().buildIndex)
			{
				// Updated at once so the fade starts only once, even though Update keeps running
				// during the fade.
				_BuildIndex = SceneManager.GetActiveScene().buildIndex;

				LeanTween.alpha(_Splash, 0f, _FadeSec).setOnComplete(() => Destroy(gameObject));
			}
		}
	}
}
