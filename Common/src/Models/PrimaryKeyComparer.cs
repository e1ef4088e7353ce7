/*
 * Treats models as equal when their Id values match, and uses Id as the hash code.
 */
using System.Collections.Generic;

namespace Common.Models
{
	public class PrimaryKeyComparer<T> : EqualityComparer<T> where T : ISQLiteModel
	{
		public override bool Equals(T x, T y)
		{
			return x.Id == y.Id;
		}

		public override int GetHashCode(T obj)
		{
			return obj.Id;
		}
	}
}
