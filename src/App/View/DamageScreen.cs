/*
 * Plays the "IsPlay" animator trigger on this object each time the game controller's event stream
 * emits GameEvent.Death.
 */
using UnityGame.Core;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace UnityGame.App.View
{
	/// <summary>
	/// 画面汚れ演出.
	/// </summary>
	public class DamageScreen : MonoBehaviour
	{
		private void Start()
		{
			// The Animator is looked up once here and captured by the subscription.
			Animator anim = GetComponent<Animator>();

			GameController.Instance.StreamEvent
				.Where(s => s == GameEvent.Death)
				.Subscribe(_ => 
					{
						anim.SetTrigger("IsPlay");
					});
		}
	}
}
