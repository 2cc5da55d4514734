using System;
using System.Globalization;

namespace UnityGame.App
{
	/// <summary>
	/// スコア・コイン・ダメージ・コスト用の大きな整数.
	/// Immutable (instances are shared, e.g. _VitalityMax = _Vitality = ...), compared by value, backed by a double
	/// so that lv² of a ulong level still fits; every result is truncated to a whole number.
	/// LitJson saves it as {"Value":n}.
	/// </summary>
	public class CustomInteger
	{
		/// <summary>値（LitJsonが読み書きする）</summary>
		public double Value { get; private set; }

		/// <summary>LitJson用</summary>
		public CustomInteger() {}

		/// <summary>
		/// Truncated to a whole number; near-whole values are rounded (100 × 0.29 gives 29, not 28).
		/// </summary>
		public CustomInteger(double value)
		{
			var r = Math.Round(value);
			Value = Math.Abs(value - r) <= Math.Abs(value) * 1e-12 ? r : Math.Truncate(value);
		}

		/// <summary>A float rate is read as its shortest decimal (0.7f as 0.7); whole numbers pass unchanged.</summary>
		private static double Clean(double d) => d != Math.Floor(d) && d == (float)d && Math.Abs(d) < 1e20 ? (double)(decimal)(float)d : d;

		public static implicit operator CustomInteger(double value) => new CustomInteger(value);

		public static CustomInteger operator +(CustomInteger a, CustomInteger b) => new CustomInteger(a.Value + b.Value);
		public static CustomInteger operator +(CustomInteger a, double b) => new CustomInteger(a.Value + Clean(b));
		public static CustomInteger operator +(double a, CustomInteger b) => new CustomInteger(Clean(a) + b.Value);
		public static CustomInteger operator -(CustomInteger a, CustomInteger b) => new CustomInteger(a.Value - b.Value);
		public static CustomInteger operator -(CustomInteger a, double b) => new CustomInteger(a.Value - Clean(b));
		public static CustomInteger operator -(double a, CustomInteger b) => new CustomInteger(Clean(a) - b.Value);
		public static CustomInteger operator *(CustomInteger a, CustomInteger b) => new CustomInteger(a.Value * b.Value);
		public static CustomInteger operator *(CustomInteger a, double b) => new CustomInteger(a.Value * Clean(b));
		public static CustomInteger operator *(double a, CustomInteger b) => new CustomInteger(Clean(a) * b.Value);
		public static CustomInteger operator /(CustomInteger a, CustomInteger b) => new CustomInteger(a.Value / b.Value);
		public static CustomInteger operator /(CustomInteger a, double b) => new CustomInteger(a.Value / Clean(b));
		public static CustomInteger operator -(CustomInteger a) => new CustomInteger(-a.Value);
		public static CustomInteger operator ++(CustomInteger a) => new CustomInteger(a.Value + 1);
		public static CustomInteger operator --(CustomInteger a) => new CustomInteger(a.Value - 1);

		public static bool operator <(CustomInteger a, CustomInteger b) => a.Value < b.Value;
		public static bool operator >(CustomInteger a, CustomInteger b) => a.Value > b.Value;
		public static bool operator <=(CustomInteger a, CustomInteger b) => a.Value <= b.Value;
		public static bool operator >=(CustomInteger a, CustomInteger b) => a.Value >= b.Value;
		public static bool operator ==(CustomInteger a, CustomInteger b) => ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
		public static bool operator !=(CustomInteger a, CustomInteger b) => !(a == b);

		public override bool Equals(object obj) => obj is CustomInteger c && c.Value == Value;
		public override int GetHashCode() => Value.GetHashCode();

		public static CustomInteger Max(CustomInteger a, CustomInteger b) => a >= b ? a : b;
		public static CustomInteger Min(CustomInteger a, CustomInteger b) => a <= b ? a : b;
		public static CustomInteger Pow(double x, int n) => new CustomInteger(Math.Pow(x, n));

		/// <summary>a / b as a ratio (e.g. vitality left of the maximum); 0 when b is 0.</summary>
		public static float Rate(CustomInteger a, CustomInteger b) => b.Value == 0 ? 0f : (float)(a.Value / b.Value);

		/// <summary>Every digit, e.g. "1234567".</summary>
		public override string ToString() => Value.ToString("0", CultureInfo.InvariantCulture);

		/// <summary>Same as ToUnit(false, false).</summary>
		public string ToUnit() => ToUnit(false, false);

		/// <summary>
		/// With a unit every 1000: 999 → "999", 1234 → "1.23K", 45678 → "45.6K", 1.5e6 → "1.5M", then B, T, aa, ab, ...
		/// (three digits, truncated). isShort drops the decimals ("1K", "45K"; the ranking rows, whose scores FromRank
		/// only keeps to 8 digits). isMinus puts a "-" before it (a cost to pay).
		/// </summary>
		public string ToUnit(bool isShort, bool isMinus)
		{
			var a = Math.Abs(Value);
			var u = 0;
			while (u < 110 && a >= Math.Pow(1000, u + 1)) u++;
			var text = ToString().TrimStart('-');
			if (u > 0)
			{
				var d = isShort ? 0 : a < Math.Pow(1000, u) * 10 ? 2 : a < Math.Pow(1000, u) * 100 ? 1 : 0;
				var m = Math.Floor(a / Math.Pow(10, u * 3 - d)) / Math.Pow(10, d);
				var unit = u < 5 ? " KMBT".Substring(u, 1) : $"{(char)('a' + (u - 5) / 26)}{(char)('a' + (u - 5) % 26)}";
				text = m.ToString("0.##", CultureInfo.InvariantCulture) + unit;
			}
			return (isMinus || Value < 0 ? "-" : "") + text;
		}

		/// <summary>An attack value: with units (ToUnit()) or, with isUnit false, every digit.</summary>
		public string ToAtk(bool isUnit) => isUnit ? ToUnit() : ToString();

		private const int RankDigits = 100000000;   // 10^8

		/// <summary>
		/// Packs the value into the int the ranking server sorts, keeping the order: below 10^8 it is the value itself,
		/// above it e × 10^8 + the first 8 digits, where the value is about digits × 10^e (e up to 20, so up to 10^28).
		/// </summary>
		public int ToRank()
		{
			var m = Math.Max(0, Value);
			var e = 0;
			while (m >= RankDigits && e < 20) { m = Math.Floor(m / 10); e++; }
			return e == 0 ? (int)m : e * RankDigits + (int)Math.Min(m, RankDigits - 1);
		}

		/// <summary>The value a ToRank int stands for (to 8 digits).</summary>
		public static CustomInteger FromRank(int rank) => rank < RankDigits ? rank : new CustomInteger(rank % RankDigits * Math.Pow(10, rank / RankDigits));
	}
}
