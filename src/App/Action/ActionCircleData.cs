/*
 * Serializable settings for a circle action: an ordering mode, per-shot circle entries, and a
 * runtime generator flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityGame.App;
using UnityGame.Core;

namespace UnityGame.App.Action
{
	[System.Serializable]
	public class ActionCircleData : ActionDataBase
	{
		public enum OrderType
		{
			Normal,
			Reverse,
			Random,
		}
		public OrderType Order;
		public List<CircleData> CircleDataList = new List<CircleData>();

		public bool IsGeneratorCircle
		{
			get;
			set;
		}

		/// <summary>所属Actionのクローンを返す</summary>
    	public ActionCircleData Clone()
    	{
	        // MemberwiseClone is shallow, so the clone and the original share one CircleDataList.
	        return MemberwiseClone() as ActionCircleData;
    	}
	}
}
