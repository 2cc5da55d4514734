// Stand-in for the "Typeface Animator" text effect (a BaseMeshEffect on a Text): Play() reveals the text over `duration`
// seconds of scaled time, fires onStart at once and onComplete when `progress` reaches 1 (setting progress = 1 shows the
// rest). Nothing is drawn, so the reveal is only the progress value; Text.text stays whole.
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TypefaceAnimator : BaseMeshEffect
{
	public float duration = 1;
	public UnityEvent onStart = new UnityEvent();
	public UnityEvent onComplete = new UnityEvent();

	float _Progress = 1;
	/// <summary>How much of the text is shown, 0 to 1.</summary>
	public float progress { get => _Progress; set => _Progress = Mathf.Clamp01(value); }

	Coroutine _Playing;

	public void Play()
	{
		if (_Playing != null) StopCoroutine(_Playing);
		_Playing = StartCoroutine(Reveal());
	}

	IEnumerator Reveal()
	{
		progress = 0;
		onStart.Invoke();
		while (progress < 1)
		{
			yield return null;
			progress += duration > 0 ? Time.deltaTime / duration : 1;
		}
		_Playing = null;
		onComplete.Invoke();
	}
}
