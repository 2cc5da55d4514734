/*
 * Mutable holder for three values of any types. Numbering starts at 0, so t1 goes into Param0.
 */
namespace UnityGame.Utility
{
	/// <summary>パラメータ3つ保持</summary>
	public class Param3<T1, T2, T3>
	{
		public Param3(T1 t1, T2 t2, T3 t3)
		{
			Param0 = t1;
			Param1 = t2;
			Param2 = t3;
		}

		public T1 Param0 { get; set; }

		public T2 Param1 { get; set; }

		public T3 Param2 { get; set; }
	}
}
