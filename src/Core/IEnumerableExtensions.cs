/*
 * FindMin and FindMax return the first element whose selected key equals the minimum or maximum,
 * so ties go to the earliest element. An empty sequence throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityGame.Core
{
	public static class IEnumerableExtensions
	{
		public static TSource FindMin<TSource, TResult>(this IEnumerable<TSource> self, Func<TSource, TResult> selector)
		{
			return self.First(v => selector(v).Equals(self.Min(selector)));
		}

		public static TSource FindMax<TSource, TResult>(this IEnumerable<TSource> self, Func<TSource, TResult> selector)
		{
			return self.First(v => selector(v).Equals(self.Max(selector)));
		}
	}
}
