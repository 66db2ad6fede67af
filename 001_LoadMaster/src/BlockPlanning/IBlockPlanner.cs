/*
 * Contract for turning a volume load plan into a list of blocks.
 */
using LoadMaster.Compute.BaseType;
using CargoLoading;

namespace BlockPlanning
{
    internal interface IBlockPlanner
    {
        BlockList PlanBlocks(VolumeLoadPlan plan);
    }
}
