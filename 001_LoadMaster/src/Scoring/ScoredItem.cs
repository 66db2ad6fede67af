/*
 * Pairs a stack entry with a stack layer. The gap is fixed at construction as the entry type's
 * volume minus the layer's volume. A separate, settable score drives sorting.
 */
using System;

using CargoModels;
using CargoRules;

namespace Scoring
{
    class ScoredItem : IComparable
    {
        //------------ ctor --------
        internal ScoredItem(StackEntry item, StackLayer rank)
        {
            // Stores the result of Duplicate() rather than the entry passed in.
            this.SetItem(item.Duplicate());
            this.SetRank(rank);
            this.gap = item.Type.GetVolume() - rank.GetVolume();
        }
        //------------ ctor end --------


        public StackLayer Rank()
        {
            return this.rank;
        }
        public void SetRank(StackLayer value)
        {
            rank = value; //Container
        }

        public StackEntry Item()
        {
            return this.item;
        }
        public void SetItem(StackEntry value)
        {
            item = value; //cuboid
        }

        public float GetGap()
        {
            return this.gap;
        }

        public double Score()
        {
            return this.score;
        }
        public void SetScore(double value)
        {
            this.score = value;
        }

        int IComparable.CompareTo(object obj)
        {
            // Casts without checking, so a non-ScoredItem argument throws InvalidCastException.
            return this.CompareByScore((ScoredItem)obj);
        }
        public int CompareByScore(ScoredItem other)
        {
            // Scores within 0.0001 of each other compare equal: 2.00005 against 2.0 gives 0, while
            // 2.001 against 2.0 gives 1. Sorting is therefore ascending by score.
            double thisNumber = this.Score() - other.Score();

            if (thisNumber > 0.0001f)
                return 1;
            if (thisNumber < -0.0001f)
                return -1;
            return 0;
        }


        //-----------_data---------------
        private StackLayer rank;//Container

        private StackEntry item;//BoxType

        private readonly float gap;
        private double score;
    }
}
