namespace UnityGame.App.Action
{
	/// <summary>
	/// Movement types of ActionGenerator. Saved as integers: append new members at the end.
	/// </summary>
	public enum ActionType
	{
		Idol,
		Line,
		PingPong,
		ZigZag,
		Circle,
		Spiral,
		Zone,
		Curve,
	}

	/// <summary>
	/// When an ActionOrder starts (only reported through IActionOrder.GetStartType).
	/// </summary>
	public enum StartType
	{
		Immediately,
	}
}
