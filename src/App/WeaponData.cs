/*
 * Serializable weapon records with per-barrel angle and offset. WeaponName returns Name when
 * AppLanguage.Language is Japanese and Name_en for any other language.
 */
using System;
using UnityEngine;
using UnityGame.App;

namespace UnityGame.App
{
	[Serializable]
	public class BarrelData
	{
		public float Angle;
		public Vector2 Offset;
	}

	[Serializable]
	public class WeaponData
	{
		public int No;
		public string Name;
		public string Name_en;
		public GameObject PrefabShell;
		public int ShellNo;
		public string OrbitName;
		public Rarity Rarity;
		public SpecialType Special;
		public float IntervalShot;
		public DamageRatioType DamageRatio;
		public float Scale;

		public string WeaponName => AppLanguage.Language == SystemLanguage.Japanese ? Name : Name_en;
	}
}
