/*
 * Adds a packing goods item to a list, merging it by ID into any existing entry by summing
 * quantities.
 */
using System.Collections.Generic;
using System.Linq;
using Csla;
using LoadMaster.BusinessObject;
using LoadMaster.DataAccess;
using LoadMaster.Dto;
using LoadMaster.Dal;

namespace PackingExtensions
{
    static class PackingGoodsListExtensions
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddOrMergeGoods(this List<LoadMaster.BusinessObject.PackingGoods> goodsList, LoadMaster.BusinessObject.PackingGoods goods)
		{
            // The list must hold at most one entry per ID, or SingleOrDefault throws
            // InvalidOperationException.
            var existingGoods = goodsList.SingleOrDefault(item => item.ID == goods.ID);
            if (existingGoods != null)
            {
                // The incoming object is discarded here: existing quantity 3 plus incoming 2
                // leaves one entry with 5.
                existingGoods.Quantity = existingGoods.Quantity + goods.Quantity;
            }
            else
            {
                goodsList.Add(goods);
            }
		}
    }
}
