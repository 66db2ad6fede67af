/*
 * Holds the free spaces of a load plan and rearranges them: sorting, splitting stacked overlaps,
 * merging like neighbours, trimming to limits and filtering. Each sort first writes a SortKey into
 * every Volume and then calls Sort, which orders through Volume's IComparable and so by that key.
 * Spaces are usually retired by setting the consumed flag instead of being removed. Most queries
 * skip consumed ones, and RemoveEmpty, FilterOpen and the zero-capacity filter drop them. Split
 * and trim methods mutate the Volume objects in place and append new ones, so any other list
 * holding the same objects sees the changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace LoadMaster.Compute.BaseType
{
    /// <summary>
    /// Object defining a collection of Volume objects
    /// </summary>
    public class VolumeList : List<Volume>
    {
        #region Properties
        public float RightBorder
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Takes every volume into account, consumed ones included. An empty list gives 0.
                float max = 0;
                foreach (Volume v in this)
                {
                    max = Math.Max(v.XEnd, max);
                }

                return max;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal float GetTotalCapacity()
        {
            float total = 0;
            foreach (Volume v in this)
            {
                if (!v.IsConsumed())
                {
                    // Only open volumes are summed.
                    total += v.Capacity;
                }
            }

            return total;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal float MaxOpenYEnd()
        {
            // Starts from 0, so an empty list or a list with only consumed volumes returns 0.
            float max = 0;
            foreach (Volume v in this)
            {
                if (!v.IsConsumed())
                {
                    max = Math.Max(max, v.YEnd);
                }
            }

            return max;
        }

        internal float MaxPackHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                float max = 0;
                foreach (Volume v in this)
                {
                    if (!v.IsConsumed())
                    {
                        max = Math.Max(max, v.YSize);
                    }
                }

                return max;
            }
        }
        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SortByCapacity()
        {
            foreach (Volume v in this)
            {
                // Negating the capacity puts the largest first. Adding 1000000 to consumed ones
                // moves them behind the open ones as long as capacities differ by less than that.
                // For example, open capacity 50 gives -50 and consumed capacity 80 gives 999920.
                v.SortKey = -v.Capacity;

                if (v.IsConsumed())
                {
                    v.SortKey += 1000000;
                }
            }

            Sort();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VolumeList Clone()
        {
            VolumeList nvl = new VolumeList();
            foreach (Volume v in this)
            {
                nvl.Add(v.Clone());
            }

            return (nvl);

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SplitOverlaps()
        {
            Volume v1 = null;
            Volume v2 = null;

            // Each step marks both chosen volumes consumed and appends new pieces.
            // Find_intersection ignores consumed volumes, so the loop ends once no open pair
            // satisfies IsAdjacentAlongY.
            while (Find_intersection(ref v1, ref v2))
            {
                SubtractVolume(v1, v2);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Find_intersection(ref Volume v1, ref Volume v2)
        {
            foreach (Volume v in this)
            {
                // Orders higher YPos first, then larger ZEnd. For example, YPos 2 with ZEnd 5
                // gives -2005, which sorts before YPos 1 with ZEnd 10 at -1010.
                v.SortKey = (-v.YPos) * 1000 - v.ZEnd;
            }

            this.Sort();

            foreach (Volume v in this)
            {
                if (!v.IsConsumed())
                {
                    foreach (Volume z in this)
                    {
                        // Uses Equals rather than reference identity, so a distinct volume with
                        // the same geometry and consumed state is also skipped as a partner.
                        if (!z.IsConsumed() && !z.Equals(v))
                        {
                            if (v.IsAdjacentAlongY(z))
                            {
                                v1 = v;
                                v2 = z;
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SubtractVolume(Volume v1, Volume v2)
        {
            //Build a new volume
            float xPos = Math.Max(v1.XPos, v2.XPos);

            float xSize = Math.Min(v1.XEnd, v2.XEnd) - xPos;

            float zPos = Math.Max(v1.ZPos, v2.ZPos);

            float zSize = Math.Min(v1.ZEnd, v2.ZEnd) - zPos;

            float yPos = v2.YPos;

            float ySize = v2.YSize + v1.YSize;

            Volume vn = new Volume(xPos, yPos, zPos, xSize, ySize, zSize, v2.LoadBearingLevel);

            Add(vn);

            // The pieces left over from each original are added back as clones, which keep the
            // original's Y range and level. Z pieces before and after the overlap span the
            // original's full X extent; X pieces to the left and right are limited to the
            // overlap's Z range. Example: v1 X 0..10, Z 0..4 and v2 X 2..8, Z 0..6 give vn X 2..8,
            // Z 0..4, plus v2's Z 4..6 and v1's X 0..2 and X 8..10.
            if (v2.ZPos < zPos - 0.0001f)
            {
                Volume vz = v2.Clone();
                vz.ZSize = zPos - vz.ZPos;
                Add(vz);
            }

            if (v1.ZPos < zPos - 0.0001f)
            {
                Volume vz = v1.Clone();
                vz.ZSize = zPos - vz.ZPos;
                Add(vz);
            }

            if (v2.ZEnd > vn.ZEnd + 0.0001f)
            {
                Volume vz = v2.Clone();
                vz.ZPos = vn.ZEnd;
                vz.ZSize = v2.ZEnd - vz.ZPos;
                Add(vz);
            }

            if (v1.ZEnd > vn.ZEnd + 0.0001f)
            {
                Volume vz = v1.Clone();
                vz.ZPos = vn.ZEnd;
                vz.ZSize = v1.ZEnd - vz.ZPos;
                Add(vz);
            }

            if (v2.XPos < vn.XPos - 0.0001f)
            {
                Volume vz = v2.Clone();
                vz.XSize = vn.XPos - v2.XPos;

                vz.ZPos = vn.ZPos;
                vz.ZSize = vn.ZSize;
                Add(vz);
            }

            if (v1.XPos < vn.XPos - 0.0001f)
            {
                Volume vz = v1.Clone();
                vz.XSize = vn.XPos - v1.XPos;

                vz.ZPos = vn.ZPos;
                vz.ZSize = vn.ZSize;
                Add(vz);
            }

            if (v2.XEnd > vn.XEnd + 0.0001f)
            {
                Volume vz = v2.Clone();
                vz.XPos = vn.XEnd;
                vz.XSize = v2.XEnd - vn.XEnd;

                vz.ZPos = vn.ZPos;
                vz.ZSize = vn.ZSize;
                Add(vz);
            }

            if (v1.XEnd > vn.XEnd + 0.0001f)
            {
                Volume vz = v1.Clone();
                vz.XPos = vn.XEnd;
                vz.XSize = v1.XEnd - vn.XEnd;

                vz.ZPos = vn.ZPos;
                vz.ZSize = vn.ZSize;
                Add(vz);
            }

            // The originals stay in the list but are retired, so later searches and capacity sums
            // ignore them.
            v1.SetConsumed(true);
            v2.SetConsumed(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void MergeZSimilarNeighbours()
        {
            Volume v2 = null;
            // Each open volume absorbs at most one neighbour per call. In a chain of three, the
            // first absorbs the second and the third stays separate until a later call.
            foreach (Volume v1 in this)
            {
                if (!v1.IsConsumed())
                {
                    v2 = GetZDirSimilarNeighbourVolume(v1);
                    if (v2 != null)
                    {
                        MergeZdirVolumes(v1, v2);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Volume GetZDirSimilarNeighbourVolume(Volume vOri)
        {
            foreach (Volume v in this)
            {
                // A neighbour must match in X, Y, XSize and YSize within 0.0001 and start where
                // vOri ends in Z.
                if (!v.IsConsumed() && v.XPos - vOri.XPos > -0.0001f && v.XPos - vOri.XPos < 0.0001f
                    && v.YPos - vOri.YPos > -0.0001f && v.YPos - vOri.YPos < 0.0001f
                    && v.XSize - vOri.XSize > -0.0001f && v.XSize - vOri.XSize < 0.0001f
                    && v.YSize - vOri.YSize > -0.0001f && v.YSize - vOri.YSize < 0.0001f
                    && v.ZPos - (vOri.ZPos + vOri.ZSize) > -0.0001f && v.ZPos - (vOri.ZPos + vOri.ZSize) < 0.0001f)
                {
                    return v;
                }
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MergeZdirVolumes(Volume v1, Volume v2)
        {
            // The found neighbour starts at v1's ZEnd, so v1 normally has the lower ZPos and
            // grows. The smaller load-bearing level of the two is kept so the merged space
            // promises no more than its weaker part.
            if (v1.ZPos < v2.ZPos)
            {
                v1.ZSize += v2.ZSize;

                v1.LoadBearingLevel = Math.Min(v1.LoadBearingLevel, v2.LoadBearingLevel);

                v2.SetConsumed(true);
            }
            else
            {
                v2.ZSize += v1.ZSize;

                v2.LoadBearingLevel = Math.Min(v1.LoadBearingLevel, v2.LoadBearingLevel);

                v1.SetConsumed(true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MergeXDirSimilarNeighbourVolumes()
        {
            Volume v2 = null;
            foreach (Volume v1 in this)
            {
                if (!v1.IsConsumed())
                {
                    v2 = GetXDirSimilarNeighbourVolume(v1);
                    if (v2 != null)
                    {
                        MergeXdirVolumes(v1, v2);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Volume GetXDirSimilarNeighbourVolume(Volume vOri)
        {
            foreach (Volume v in this)
            {
                // Same test as the Z case with the roles of X and Z swapped: the neighbour must
                // start at vOri's XEnd.
                if (!v.IsConsumed() && v.ZPos - vOri.ZPos > -0.0001f && v.ZPos - vOri.ZPos < 0.0001f
                    && v.YPos - vOri.YPos > -0.0001f && v.YPos - vOri.YPos < 0.0001f
                    && v.ZSize - vOri.ZSize > -0.0001f && v.ZSize - vOri.ZSize < 0.0001f
                    && v.YSize - vOri.YSize > -0.0001f && v.YSize - vOri.YSize < 0.0001f
                    && v.XPos - (vOri.XPos + vOri.XSize) > -0.0001f && v.XPos - (vOri.XPos + vOri.XSize) < 0.0001f)
                {
                    return v;
                }
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MergeXdirVolumes(Volume v1, Volume v2)
        {
            // The neighbour was found at v1's XEnd, so v1 is always the one extended and v2 is
            // retired.
            v1.XSize += v2.XSize;

            v1.LoadBearingLevel = Math.Min(v1.LoadBearingLevel, v2.LoadBearingLevel);

            v2.SetConsumed(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SortByXPos()
        {
            foreach (Volume v in this)
            {
                v.SortKey = v.XPos;
            }

            Sort();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Volume IterateFirstVolume()
        {
            // Reorders the whole list as a side effect and returns the largest open volume, or
            // null if none is open.
            SortByCapacity();

            foreach (Volume v in this)
            {
                if (!v.IsConsumed())
                {
                    return v;
                }
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RefreshRestLayers(BlockList blocksHadPacked)
        {
            // A null or empty block list leaves every volume's layer limits as they were.
            if (blocksHadPacked == null || blocksHadPacked.Count <= 0)
                return;

            foreach (Volume v in this)
            {
                // Volumes with YPos below 0.0001 are skipped, so floor-level spaces keep their
                // current limits.
                if (!v.IsConsumed() && v.YPos >= 0.0001f)
                {
                    v.RefreshRestLayerState(blocksHadPacked);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void TrimToZLimit(float maxWidth)
        {
            foreach (Volume v in this)
            {
                if (v.ZEnd > maxWidth + 0.0001f)
                {
                    // Clamps ZEnd to maxWidth. A volume starting beyond the limit gets a negative
                    // size and is retired: ZPos 12, ZSize 3, maxWidth 10 gives ZSize -2. A size of
                    // exactly 0 is not retired here.
                    v.ZSize = maxWidth - v.ZPos;
                }

                if (v.ZSize < -0.0001f)
                {
                    v.SetConsumed(true);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Volume GetTopmostOpenVolume()
        {
            foreach (Volume v in this)
            {
                // Negating ZPos puts the largest ZPos first, and consumed volumes are pushed
                // behind. The result is the open volume with the greatest ZPos, and the list stays
                // reordered.
                v.SortKey = -v.ZPos;

                if (v.IsConsumed())
                {
                    v.SortKey += 1000000;
                }
            }

            Sort();

            foreach (Volume v in this)
            {
                if (!v.IsConsumed())
                {
                    return v;
                }
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RemoveVolumes(VolumeList otherList)
        {
            foreach (Volume v1 in otherList)
            {
                // Contains and Remove go by Volume.Equals, so each entry removes the first volume
                // here with equal geometry and consumed state, which need not be the same object.
                if (this.Contains(v1))
                {
                    this.Remove(v1);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void TrimToXLimit(float maxLength)
        {
            foreach (Volume v in this)
            {
                if (v.XEnd > maxLength + 0.0001f)
                {
                    // Works like TrimToZLimit along X: ZPos 12 becomes XPos 12, maxLength takes
                    // the place of maxWidth, and a size below -0.0001 retires the volume.
                    v.XSize = maxLength - v.XPos;
                }

                if (v.XSize < -0.0001f)
                {
                    v.SetConsumed(true);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static VolumeList FilterOpen(VolumeList blankVols)
        {
            // The new list holds the same Volume objects, not copies.
            VolumeList vl = new VolumeList();

            foreach (Volume v in blankVols)
            {
                if (!v.IsConsumed())
                {
                    vl.Add(v);
                }
            }

            return vl;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SortByZYX()
        {
            //Sorted by the depth from the outside
            foreach (Volume v in this)
            {
                // The weights order by ZPos first, then YPos, then XPos.
                v.SortKey = v.ZPos * 10000000000 + v.YPos * 100000 + v.XPos;
            }

            Sort();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Translate(float x, float y, float z)
        {
            foreach (Volume v in this)
            {
                v.XPos = v.XPos + x;
                v.YPos = v.YPos + y;
                v.ZPos = v.ZPos + z;
            }
        }

        /// <summary>
        /// The open volumes of the list, with neighbours of like size along Z and X joined.
        /// </summary>
        internal static VolumeList MergeGaps(VolumeList volumes)
        {
            // The filtered list shares its Volume objects with the input, so the merges also
            // resize and retire those objects as seen from the input list.
            VolumeList merged = GetValidVolumeList_AbandonZeroCapacity(volumes);
            merged.MergeZSimilarNeighbours();
            merged.MergeXDirSimilarNeighbourVolumes();
            return merged;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static VolumeList GetValidVolumeList_AbandonZeroCapacity(VolumeList blankVols)
        {
            VolumeList vl = new VolumeList();

            foreach (Volume v in blankVols)
            {
                // Drops consumed volumes and those with capacity below 0.0001, including the zero
                // and negative sizes left by the trim methods.
                if (!v.IsConsumed() && v.Capacity >= 0.0001f)
                {
                    vl.Add(v);
                }
            }

            return vl;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SortByZThenX()
        {
            //Sorted by the depth from the outside
            foreach (Volume v in this)
            {
                // Orders by ZPos first and then by XPos.
                v.SortKey = v.ZPos * 1000000 + v.XPos;
            }

            Sort();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void TrimToYLimit(float stackHeight)
        {
            foreach (Volume v in this)
            {
                // Cuts the top down to stackHeight. A volume starting above it ends up with a
                // negative YSize: YPos 5, YSize 2 and stackHeight 4 give -1. It is not marked
                // consumed here.
                v.YSize = Math.Min(v.YEnd, stackHeight) - v.YPos;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ExtendTopVolumes(float packageHeight)
        {
            // Only open volumes whose top is within 0.0001 of the highest open top are raised,
            // each by packageHeight.
            float Max = MaxOpenYEnd();
            foreach (Volume v in this)
            {
                if (!v.IsConsumed() && v.YEnd >= Max - 0.0001f)
                {
                    v.YSize += packageHeight;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool OverlapsAnyVolume(VolumeList supports)
        {
            foreach (Volume v in this)
            {
                // Consumed volumes on either side are also tested, and the first overlap found
                // returns true.
                foreach (Volume c in supports)
                {
                    if (v.OverlapsVolume(c))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool OverlapsVolume(Volume supports)
        {
            foreach (Volume v in this)
            {
                if (v.OverlapsVolume(supports))
                {
                    return true;
                }
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool OverlapsBlocks(BlockList supports)
        {
            foreach (Volume v in this)
            {
                // Each block is passed to Volume.OverlapsVolume in the same way as a volume.
                foreach (Block c in supports)
                {
                    if (v.OverlapsVolume(c))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RemoveEmpty()
        {
            // Matches are collected first and removed afterwards, because removing from a List<T>
            // while enumerating it with foreach throws. Remove uses Equals, so it takes out the
            // first equal volume.
            VolumeList zeroVolumes = new VolumeList();
            foreach (Volume v in this)
            {
                // Consumed volumes and volumes with any side below 0.00001 are removed, so
                // negative sizes left by trimming go too.
                if (v.IsConsumed() || v.XSize < 0.00001f || v.YSize < 0.00001f || v.ZSize < 0.00001f)
                {
                    zeroVolumes.Add(v);
                }
            }

            foreach (Volume v in zeroVolumes)
            {
                Remove(v);
            }
        }
        #endregion

    }
}
