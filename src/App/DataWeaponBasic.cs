/*
 * An editor-created asset of shared weapon numbers: the cost ratio and initial cost, which default
 * to 1 and 10, a base damage value and two ratio lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.App
{
    [CreateAssetMenu(menuName = "Biohazard/WeaponBasic")]
    public class DataWeaponBasic : DataBase
    {
        public float                CostRatio       = 1.0f;
        public float                CostInitValue   = 10.0f;
        public int                  Damage;
        public List<float>          DamageRatio;
        public List<float>          DamageRatioSub;
    }
}
