/*
 * Data asset, creatable from the editor menu, holding game tuning values for score-to-coin
 * conversion, tutorial coins, presents, phase-skip score correction and rounding radixes. The
 * nested BonusEnemyData groups the bonus enemy's count, interval, appearance window in seconds and
 * generator objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace UnityGame.App {
	[CreateAssetMenu(menuName = "Biohazard/Game")]
	public class DataGame : DataBase {

		public float	ScoreToCoinRate;
		public int		TutorialCoin;
		public int		PresentInterval;
		public float	PresentCoinRatio;

		public int		PhaseSkipScoreCorrectionNum;

		[Serializable]
		public class BonusEnemyData {
			public int	FirstCount;
			public int	Interval;
			public float	AppearStartSec;
			public float	AppearEndSec;

			public List<GameObject>		Generatores;
		}
		public BonusEnemyData	BonusEnemy;

		/// <summary>
		/// FormerlySerializedAs keeps values that were saved under the old field names when
		/// existing assets are loaded.
		/// </summary>
		[FormerlySerializedAs("RoundVitalRate")]
		public int		RoundVitalRadix;
		[FormerlySerializedAs("RoundScoreRate")]
		public int		RoundScoreRadix;
	}
}
