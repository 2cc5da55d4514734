using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.App.Scenario
{
	/// <summary>
	/// The "ScenarioText" scene, which Eventer loads additively after setting its TextEventData: the
	/// lines are shown one by one in _Text, a tap shows the next one, and the tap after the last
	/// sets TextEventData back to null, which ends Eventer's wait (Eventer then unloads the scene).
	/// </summary>
	public class ScenarioText : MonoBehaviour
	{
		/// <summary>セリフ</summary>
		[SerializeField]
		private Text _Text = null;

		private Eventer _Eventer = null;

		/// <summary>次に表示する行</summary>
		private int _Index = 0;

		/// <summary>Set by a press made while the scene is open, so a press held from before is ignored.</summary>
		private bool _IsDown = false;

		private void Start()
		{
			_Eventer = FindObjectOfType<Eventer>();
			Next();
		}

		private void Update()
		{
			if (Input.GetMouseButtonDown(0))
			{
				_IsDown = true;
			}
			if (_IsDown && Input.GetMouseButtonUp(0))
			{
				_IsDown = false;
				Next();
			}
		}

		/// <summary>
		/// 次の行, or after the last line the end of the text.
		/// </summary>
		private void Next()
		{
			var lines = _Eventer != null ? _Eventer.TextEventData : null;
			if (lines != null && _Index < lines.Count)
			{
				_Text.text = lines[_Index++];
				return;
			}

			if (_Eventer != null)
			{
				_Eventer.TextEventData = null;
			}
			enabled = false;
		}
	}
}
