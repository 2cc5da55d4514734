namespace UnityGame.App
{
	/// <summary>
	/// The round's status, sent by GameController.SendStatus.
	/// </summary>
	public enum GameStatus
	{
		Init,
		Play,
		GameOver,
		Retry,
	}

	/// <summary>
	/// Game events, sent by GameController.SendEvent.
	/// </summary>
	public enum GameEvent
	{
		WaitTap,
		Death,
		SpecialAttack,
		SpecialAttackFinished,
		BossAppear,
		BossDissapear,
		StageBoss,
		StageClear,
		StageClearEventFinished,
		ScenarioFinished,
		TutorialFinished,
	}

	/// <summary>
	/// UI events, sent by UIManager.SendEvent.
	/// </summary>
	public enum UIEvent
	{
		Result,
		ResultEventEnd,
		ReturnResult,
		Present,
		ShowGacha,
		HideGacha,
	}

	/// <summary>
	/// Effects of EffectManager. The value indexes EffectSystem's prefab list, so the list keeps
	/// this order.
	/// </summary>
	public enum EffectType
	{
		Kill,
		HitMark,
	}

	/// <summary>
	/// Kinds of player shot (ShellData.Type). Saved as integers: append new members at the end.
	/// </summary>
	public enum ShellType
	{
		Normal,
		Laser,
		Refraction,
		Reflection,
		Through,
		BothSideLaser,
		FullScreen,
	}

	/// <summary>
	/// Barrel motion of an orbit (OrbitData.WeaponAction). None leaves the weapon fixed and fires
	/// every barrel at once; Delay staggers the barrels by Speed times their index.
	/// </summary>
	public enum WeaponActionType
	{
		None,
		Rotation,
		RotationPingPong,
		Delay,
	}

	/// <summary>
	/// Weapon rarity (WeaponData.Rarity); a higher value is rarer.
	/// </summary>
	public enum Rarity
	{
		N,
		R,
		SR,
		SSR,
	}

	/// <summary>
	/// Special attack of a weapon (WeaponData.Special). The value indexes DataWeaponSpecial.Special,
	/// whose entries carry the UnitWeaponSp1, Sp2 and Sp3 prefabs in this order.
	/// </summary>
	public enum SpecialType
	{
		Sp1,
		Sp2,
		Sp3,
	}

	/// <summary>
	/// Damage growth of a weapon (WeaponData.DamageRatio). The value indexes DataWeaponBasic's
	/// DamageRatio and DamageRatioSub lists.
	/// </summary>
	public enum DamageRatioType
	{
		A,
		B,
		C,
	}

	/// <summary>
	/// What a purchase gives (PurchaseData.Type).
	/// </summary>
	public enum PurchaseItemType
	{
		Coin,
		GachaTicket,
	}
}
