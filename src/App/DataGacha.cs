using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.App
{
    /// <summary>
    /// コインガチャ情報
    /// </summary>
    [CreateAssetMenu(menuName = "Biohazard/Gacha")]
    public class DataGacha : DataBase
    {
        /// <summary>
        /// コインガチャ確率（該当ランクの抽選枠）
        /// </summary>
        public int[] Probability;

        /// <summary>
        /// Aランク倍率
        /// </summary>
        public float CostA;

        /// <summary>
        /// Nランク倍率
        /// </summary>
        public int COstN;

        /// <summary>
        /// Cランク倍率
        /// </summary>
        public int CostC;

        /// <summary>
        /// コインガチャゲット可能販売数倍率
        /// </summary>
        public float SaleRate;

        /// <summary>
        /// Each entry pairs an item type with a count and a price.
        /// </summary>
        public List<PurchaseData> PurchaseList;
    }
}
