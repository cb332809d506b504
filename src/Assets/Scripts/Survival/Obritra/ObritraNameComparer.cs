/*
 * Matches quests by Name only, as Obritra.Equals does; a null on either side never matches.
 */
using System.Collections.Generic;

namespace Survival.Obritra
{
	public class ObritraNameComparer : IEqualityComparer<Obritra>
	{
		public bool Equals(Obritra x, Obritra y)
		{
			if (x == null || y == null)
				return false;

			return x.Name == y.Name;
		}

		public int GetHashCode(Obritra obritra)
		{
			if (ReferenceEquals(obritra, null) || obritra.Name == null)
				return 0;

			return obritra.Name.GetHashCode();
		}
	}
}
