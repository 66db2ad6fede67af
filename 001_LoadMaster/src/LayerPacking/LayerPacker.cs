using BlockSlicing;
using LoadMaster.Compute.BaseType;

namespace LayerPacking
{
    /// <summary>
    /// Fills one free space with the packages, layer by layer, within a weight limit.
    /// </summary>
    internal static class LayerPacker
    {
        internal static BlockList FillByWeightLimit(Volume volume, PackageList packages, float maxWeight)
        {
            VolumeList rest;
            return PackingHeuristics.PackGreedyByWeight(packages, volume, maxWeight, new BlockList(), true, false, out rest);
        }
    }
}
