/*
 * Treats two sale parameter entries as equal when their categories match, so hashed collections
 * keep one entry per category; a null entry hashes to zero.
 */
using System.Collections.Generic;
using Survival.Interface.Game.Sales;

namespace Survival.Interface.Game.Sales
{
	public class ShopItemsByCategoryComparer : IEqualityComparer<CategorySaleParams>
	{
		public bool Equals(CategorySaleParams x, CategorySaleParams y)
		{
			if (x.SaleCategory == y.SaleCategory)
			{
				return true;
			}
			return false;
		}

		public int GetHashCode(CategorySaleParams saleParams)
		{
			if (object.ReferenceEquals(saleParams, null))
			{
				return 0;
			}
			return saleParams.SaleCategory.GetHashCode();
		}
	}
}
