/*
 * Computes geometry and layering for a packed unit's load blocks, and builds the caption text for
 * a block. MaxRotatedExtent and GetRotatedFootprint use the same corner-rotation scheme. An
 * axis-aligned box centred on the origin is turned about X and then about Y, and the rotated
 * corners are measured. GroupBlocksIntoLayers repeatedly calls GetUnblockedBlocks, which asks
 * IsBlockedByLower about each remaining block, so blocks are peeled off bottom-up, one pass per
 * layer. BuildBlockInfoText reads the global RenderInforDict display flags and does not call the
 * other methods.
 */
namespace PackedUnitGeometry
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Numerics;
    using LoadMaster.BusinessObject;
    using LoadMaster.Graphic;
    using LoadMaster.Localization;

    internal class PackingCalculator
    {
        /// <summary>
        /// Returns the largest absolute coordinate on any axis among the eight rotated box corners.
        /// That is the half-size of the smallest origin-centred cube that holds the rotated box.
        /// Angles are in radians, as Math.Cos and Math.Sin take them. With no rotation and sizes 2,
        /// 4 and 6, the half-sizes are 1, 2 and 3, and the result is 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float MaxRotatedExtent(float width, float height, float depth, float angleX, float angleY)
        {
            // Halving puts the box centre at the origin, so the rotation turns it in place and the
            // corners are symmetric about zero.
            float halfWidth = width / 2f;
            float halfHeight = height / 2f;
            float halfDepth = depth / 2f;

            float cosX = (float) Math.Cos((double) angleX);
            float sinX = (float) Math.Sin((double) angleX);
            float cosY = (float) Math.Cos((double) angleY);
            float sinY = (float) Math.Sin((double) angleY);

            Vector3[] corners = new Vector3[8];
            corners[0] = new Vector3(halfWidth, halfHeight, halfDepth);
            corners[1] = new Vector3(halfWidth, -halfHeight, halfDepth);
            corners[2] = new Vector3(halfWidth, halfHeight, -halfDepth);
            corners[3] = new Vector3(halfWidth, -halfHeight, -halfDepth);
            corners[4] = new Vector3(-halfWidth, halfHeight, halfDepth);
            corners[5] = new Vector3(-halfWidth, -halfHeight, halfDepth);
            corners[6] = new Vector3(-halfWidth, halfHeight, -halfDepth);
            corners[7] = new Vector3(-halfWidth, -halfHeight, -halfDepth);

            for (int i = 0; i < 8; ++i)
            {
                // The old coordinates are copied first because X is overwritten before Y and Z are
                // computed, and those formulas still need the unrotated values.
                Vector3 original = new Vector3();
                original.X = corners[i].X;
                original.Y = corners[i].Y;
                original.Z = corners[i].Z;
                // The rotation about X is applied first (y' = y·cosX − z·sinX, z' = y·sinX +
                // z·cosX). Its z' then feeds the rotation about Y, which mixes x with z'.
                corners[i].X = original.X*cosY + (original.Y*sinX + original.Z*cosX)*sinY;
                corners[i].Y = original.Y*cosX - original.Z*sinX;
                corners[i].Z = -original.X*sinY + (original.Y*sinX + original.Z*cosX)*cosY;
            }

            float maxExtent = 0f;
            foreach (Vector3 corner in corners)
            {
                // A new maximum is taken only when it beats the current one by more than 1E-06. A
                // value that exceeds it by less keeps the earlier one, so the result can sit up to
                // that margin below the true maximum.
                if (Math.Abs(corner.X) > maxExtent + 1E-06f)
                {
                    maxExtent = Math.Abs(corner.X);
                }
                if (Math.Abs(corner.Y) > maxExtent + 1E-06f)
                {
                    maxExtent = Math.Abs(corner.Y);
                }
                if (Math.Abs(corner.Z) > maxExtent + 1E-06f)
                {
                    maxExtent = Math.Abs(corner.Z);
                }
            }
            return maxExtent;
        }
        /// <summary>
        /// Writes the rotated box's half-extents along X and Y, each being the largest absolute
        /// corner coordinate on that axis. It uses the same X-then-Y rotation as MaxRotatedExtent.
        /// With both angles 0, width 2 and height 4, the outputs are 1 and 2; doubling them gives
        /// the full footprint.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void GetRotatedFootprint(float width, float height, float depth, float angleX, float angleY, ref float extentX, ref float extentY)
        {
            // The ref outputs are zeroed first because the loop below only raises them with
            // Math.Max, so a larger value passed in by the caller would otherwise survive.
            extentX = 0f;
            extentY = 0f;

            float halfWidth = width / 2f;
            float halfHeight = height / 2f;
            float halfDepth = depth / 2f;

            float cosX = (float) Math.Cos((double) angleX);
            float sinX = (float) Math.Sin((double) angleX);
            float cosY = (float) Math.Cos((double) angleY);
            float sinY = (float) Math.Sin((double) angleY);
            
            Vector3[] corners = new Vector3[8];
            corners[0] = new Vector3(halfWidth, halfHeight, halfDepth);
            corners[1] = new Vector3(halfWidth, -halfHeight, halfDepth);
            corners[2] = new Vector3(halfWidth, halfHeight, -halfDepth);
            corners[3] = new Vector3(halfWidth, -halfHeight, -halfDepth);
            corners[4] = new Vector3(-halfWidth, halfHeight, halfDepth);
            corners[5] = new Vector3(-halfWidth, -halfHeight, halfDepth);
            corners[6] = new Vector3(-halfWidth, halfHeight, -halfDepth);
            corners[7] = new Vector3(-halfWidth, -halfHeight, -halfDepth);
            
            for (int i = 0; i < 8; ++i)
            {
                Vector3 original = new Vector3();
                original.X = corners[i].X;
                original.Y = corners[i].Y;
                original.Z = corners[i].Z;
                corners[i].X = original.X*cosY + original.Y*(sinX*sinY) + original.Z*(cosX*sinY);
                corners[i].Y = original.Y*cosX + original.Z*-sinX;
                corners[i].Z = -original.X*sinY + original.Y*sinX*cosY + original.Z*cosX*cosY;
            }
            foreach (Vector3 corner in corners)
            {
                extentX = Math.Max(extentX, Math.Abs(corner.X));
                extentY = Math.Max(extentY, Math.Abs(corner.Y));
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CanStackOn(PackedUnit unit, LoadBlock block)
        {
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsFitCompatible(PackedUnit unit, LoadBlock block)
        {
            return false;
        }
        /// <summary>
        /// Joins the block fields whose display flags are set, in a fixed order: name, locate mode,
        /// packed size, pile mode, position, occupied volume, description, weight. Each field is
        /// followed by the same separator string from the string table. When ShowInformation is
        /// off, the result is an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string BuildBlockInfoText(LoadBlock block)
        {
            StringBuilder builder = new StringBuilder();
            if (RenderInforDict.ShowInformation)
            {
                if (RenderInforDict.DisplayInformationDict[TextureType.ShowName])
                {
                    builder.Append(block.GoodsName);
                    builder.Append(ColumnKeys.StringTable.GetString(61694));
                }
                if (RenderInforDict.DisplayInformationDict[TextureType.ShowLocateMode])
                {
                    builder.Append(block.LocMode);
                    builder.Append(ColumnKeys.StringTable.GetString(61694));
                }
                if (RenderInforDict.DisplayInformationDict[TextureType.ShowPackedSize])
                {
                    builder.Append(block.PackSize);
                    builder.Append(ColumnKeys.StringTable.GetString(61694));
                }
                if (RenderInforDict.DisplayInformationDict[TextureType.ShowPileMode])
                {
                    builder.Append(block.PileMode);
                    builder.Append(ColumnKeys.StringTable.GetString(61694));
                }
                if (RenderInforDict.DisplayInformationDict[TextureType.ShowPosition])
                {
                    builder.Append(block.Position);
                    builder.Append(ColumnKeys.StringTable.GetString(61694));
                }
                if (RenderInforDict.DisplayInformationDict[TextureType.ShowOccupiedDimention])
                {
                    builder.Append(block.VolumeOccupied);
                    builder.Append(ColumnKeys.StringTable.GetString(61694));
                }
                if (RenderInforDict.DisplayInformationDict[TextureType.ShowDescription])
                {
                    builder.Append(block.GoodsDescription);
                    builder.Append(ColumnKeys.StringTable.GetString(61694));
                }
                if (RenderInforDict.DisplayInformationDict[TextureType.ShowWeight])
                {
                    // Weight is shown per item, as the block's Weight divided by GoodsNumber and
                    // formatted by SmartUnit. It comes after a label and a second string-table
                    // entry.
                    builder.Append(ApplicationStrings.Weight + ColumnKeys.StringTable.GetString(64034));
                    builder.Append(SmartUnit.Instance.GetWeightWithFitAccuacy(block.Weight/block.GoodsNumber));
                    builder.Append(ColumnKeys.StringTable.GetString(61694));
                }
            }
            return builder.ToString();
        }
        /// <summary>
        /// Returns lists of indices into unit.LoadBlocks, one list per layer, bottom layer first.
        /// Each pass takes every remaining block that has no other remaining block at or below its
        /// height overlapping it in X and Z. Those blocks are removed, and the pass repeats. For
        /// example, if A sits on the floor under B and C stands beside A on the floor, the first
        /// pass yields A and C, and the second yields B. A unit with no blocks gives an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<List<int>> GroupBlocksIntoLayers(PackedUnit unit)
        {
            List<List<int>> layers = new List<List<int>>();
            List<int> remaining = new List<int>();
            for (int index = 0; index < unit.LoadBlocks.Count; index++)
            {
                remaining.Add(index);
            }
            // Each non-empty pass removes at least one index, so the loop ends. It also ends when
            // indices remain but every one of them is blocked by another remaining block.
            while (true)
            {
                List<int> layer = GetUnblockedBlocks(unit.LoadBlocks, remaining);
                if (layer.Count == 0)
                {
                    break;
                }
                // Removal happens after the layer is collected, so all blocks in one pass are
                // judged against the same remaining set.
                foreach (int blockIndex in layer)
                {
                    remaining.Remove(blockIndex);
                }
                layers.Add(layer);
            }
            return layers;
        }
        /// <summary>
        /// Keeps, in their original order, the candidates that IsBlockedByLower does not reject.
        /// The same candidate list is passed along, so only blocks not yet assigned to a layer can
        /// block.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<int> GetUnblockedBlocks(IList<LoadBlock> blocks, List<int> candidates)
        {
            List<int> result = new List<int>();
            foreach (int index in candidates)
            {
                if (IsBlockedByLower(blocks, candidates, index))
                {
                    continue;
                }
                result.Add(index);
            }
            return result;
        }
        /// <summary>
        /// Returns true when some other candidate lies at or below this block and overlaps its area
        /// in both X and Z. Indices are compared, so a block never blocks itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsBlockedByLower(IList<LoadBlock> blocks, List<int> candidates, int index)
        {
            LoadBlock block = blocks[index];
            foreach (int otherIndex in candidates)
            {
                if (otherIndex != index)
                {
                    LoadBlock other = blocks[otherIndex];
                    // The 0.0001 tolerance makes a block at the same height, or up to 0.0001
                    // higher, count as lower as well.
                    if (other.YPos < block.YPos + 0.0001f)
                    {
                        // Overlap length on an axis is the smaller end minus the larger start.
                        // Blocks that only touch do not count: X spans 0–2 and 2–4 give 2 − 2 = 0,
                        // which is not above 1E-07.
                        if (
                            Math.Min(other.XEnd, block.XEnd) - Math.Max(other.XPos, block.XPos) >
                            1E-07f)
                        {
                            if (
                                Math.Min(other.ZEnd, block.ZEnd) - Math.Max(other.ZPos, block.ZPos) > 1E-07f)
                            {
                                return true;
                            }
                            continue;
                        }
                        continue;
                    }
                }
            }
            return false;
        }
    }
}
