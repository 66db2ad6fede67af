/*
 * Pairs of scored items and stack layers, searched by the ID of either side. Each lookup returns
 * the first match in list order, or null. ScaleAndSort copies each pair's gap into its score and
 * sorts by score.
 */
using System;
using System.Collections.Generic;

using CargoModels;
using CargoRules;
using Scoring;

namespace ItemCollections
{
    class ScoredItemList : List<ScoredItem>
    {
        internal StackLayer FindRankByItemId(int id)
        {
            foreach (ScoredItem obj in this)
            {
                if (obj.Item().Type.ID == id)
                {
                    return obj.Rank();
                }
            }
            return null;
        }

        internal StackEntry FindItemByRankId(int id)
        {
            foreach (ScoredItem obj in this)
            {
                if (obj.Rank().ID == id)
                {
                    return obj.Item();
                }
            }
            return null;
        }

        internal void ScaleAndSort()
        {
            foreach (ScoredItem obj in this)
            {
                obj.SetScore((float)obj.GetGap());
            }
            // Sorting uses ScoredItem's score comparison, so the order is ascending by gap.
            this.Sort();
        }
    }
}
