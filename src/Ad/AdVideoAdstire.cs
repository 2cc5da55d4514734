/*
 * AdVideo subclass that keeps its ad spot number and media user id as constants beside its Setup,
 * Load and Show overrides.
 */
using UnityEngine;
using UnityGame.App;
using UnityEngine.Events;

namespace UnityGame.Ad
{
	public class AdVideoAdstire : AdVideo
	{
		const int Spot = 1;							//拠点
		const string MediaUserId = "";	//メディアユーザID

		protected override void Setup()
		{
		}

		protected override void Load()
		{
		}

		protected override void Show()
		{
		}
	}
}
