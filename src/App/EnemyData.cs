/*
 * Serializable per-enemy stats stored in the DataEnemy list. The attribute lets Unity save them
 * inside that asset.
 */
using System;

namespace UnityGame.App {

	[Serializable]
	public class EnemyData {

		public int No;
		public int Vitality;
		public int Score;
		public float ShellVitalityRate;		// 殻撃ち時に吸収されるHP倍率
		public float ShellScoreRate;		// 殻撃ち時に得られるスコア倍率
		public bool IsBoss;

		public float ShellVitalityRateEx;		// 殻撃ち時に吸収されるHP倍率
		public float ShellScoreRateEx;			// 殻撃ち時に得られるスコア倍率
	}
}
