/*
 * Serializable purchase entry of item type, quantity and price, listed in DataGacha.
 */
using System;
using UnityEngine;

namespace UnityGame.App
{
    [Serializable]
    public class PurchaseData
    {
        public PurchaseItemType Type;
        public int Num;
        public int Price;
    }
}
