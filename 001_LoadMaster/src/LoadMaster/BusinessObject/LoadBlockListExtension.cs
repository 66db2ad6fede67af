/*
 * Computes the span a list of load blocks occupies on each axis: the Max methods take the largest
 * end coordinate, the Min methods the smallest start position, and a Min and Max pair together
 * bound one axis.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace LoadMaster.BusinessObject
{
    public static class LoadBlockListExtension
    {

        /// <summary>
        /// NoInlining keeps the JIT from inlining these calls, so each stays its own stack frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float MaxXOccupied(this IList<LoadBlock> blocks)
        {
            // Max on an empty sequence throws InvalidOperationException, so this guard returns 0
            // instead; an empty or null list then reads like blocks ending at 0.
            if (blocks == null || blocks.Count == 0)
            {
                return 0;
            }
            return blocks.Select(r => r.XEnd).Max();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float MaxYOccupied(this IList<LoadBlock> blocks)
        {
            if (blocks == null || blocks.Count == 0)
            {
                return 0;
            }
            return blocks.Select(r => r.YEnd).Max();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float MaxZOccupied(this IList<LoadBlock> blocks)
        {
            if (blocks == null || blocks.Count == 0)
            {
                return 0;
            }
            return blocks.Select(r => r.ZEnd).Max();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float MinZOccupied(this IList<LoadBlock> blocks)
        {
            if (blocks == null || blocks.Count == 0)
            {
                return 0;
            }
            // Uses ZPos, the start, not ZEnd: blocks at ZPos 3 and 1 give 1.
            return blocks.Select(r => r.ZPos).Min();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float MinXOccupied(this IList<LoadBlock> blocks)
        {
            if (blocks == null || blocks.Count == 0)
            {
                return 0;
            }
            return blocks.Select(r => r.XPos).Min();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float MinYOccupied(this IList<LoadBlock> blocks)
        {
            if (blocks == null || blocks.Count == 0)
            {
                return 0;
            }
            return blocks.Select(r => r.YPos).Min();
        }
    }
}
