/*
 * Defines an asset that holds a list of special weapon entries. Each SpecialData entry is
 * serializable, so it is edited inside the asset, and it pairs weapon and shell prefabs with a
 * shell number, damage rate, gauge settings, shot count and shot interval.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.App
{
    [CreateAssetMenu(menuName = "Biohazard/WeaponSpecial")]
    public class DataWeaponSpecial : DataBase
    {
        public List<SpecialData>    Special;
    }

    [Serializable]
    public class SpecialData
    {
        public string           Name;
        public GameObject       PrefabWeapon;
        public GameObject       PrefabShell;
        public int              ShellNo;
        public float            DamageRate;
        public List<float>      GaugeCountRate;
        /// <summary>
        /// New entries start at 30 until the value is edited.
        /// </summary>
        public int              GaugeEnemyNum    = 30;
        public int              ShotNum;
        public float            IntervalShot;
    }
}
