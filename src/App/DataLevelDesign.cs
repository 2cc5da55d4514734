/*
 * Level design asset created from Unity's Create menu. It holds a list of level entries, and each
 * entry has vitality and score rates, an ordered list of stages and a list of phase skip records.
 * Each stage gives a transition type, a float amount, its own rates and a prefab for its phase.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace UnityGame.App
{
    [CreateAssetMenu(menuName = "Biohazard/LevelDesign")]
    public class DataLevelDesign : DataBase
    {
        public List<LevelDesignData> LevelDesign  = new List<LevelDesignData>();
        [Serializable]
        public class StageData
        {
            public TransitionType Transition;
            public float          Amount;
            public float          VitalityRate;
            public float          ScoreRate;
            public GameObject     PrefabPhase;
            /// <summary>
            /// New stage entries start with the bonus enemy flag set to true.
            /// </summary>
            public bool           IsBonusEnemy = true;
        }
        [Serializable]
        public class PhaseSkipData
        {
            public int          PhaseNo;
            public int          SkipNo;
            public int          SpGaugeUsed;
            private CustomInteger _score;
            public CustomInteger Score { get => _score; set => _score = value; }
        }

        [Serializable]
        public class LevelDesignData
        {
            public float                VitalityRate;
            public float                ScoreRate;
            public List<StageData>      Level      = new List<StageData>();
            public List<PhaseSkipData>  PhaseSkip  = new List<PhaseSkipData>();
        }

        /// <summary>
        /// Unity stores these as their index, so reordering members changes the meaning of existing
        /// assets.
        /// </summary>
        public enum TransitionType
        {
            Score,
            Immediately,
            BossVitality,
            AllKillInPhase,
            Time
        }
    }
}
