/*
 * Packs all of the board's packages into its whole volume in one greedy pass, using a cloned
 * package list and the clearance as the weight allowance, and returns the placed blocks.
 */
namespace SinglePacking
{
    using BlockPlanning;
    using CargoLoading;
    using LoadMaster.Compute.BaseType;
    using VolumeFilling;

    internal class SingleVolumePacker : IBlockPlanner
    {
        public BlockList PlanBlocks(VolumeLoadPlan partitionBoard)
        {
            Volume volume = partitionBoard.GetVolume().Clone();
            PackageList packageListSortedbySetup = partitionBoard.GetPackages().Clone();
            float weight = partitionBoard.GetClearance();

            VolumeList volumeArray = new VolumeList() { volume };
            BlockList blocksInBoard = new BlockList();


            

            BlockList totalBlockList = LoadPlanner.PackVolumesGreedily(ref volumeArray, ref packageListSortedbySetup, ref blocksInBoard, ref weight);
           // The space list, as left by the by-ref packing call, is stored back on the board.
           partitionBoard.SetVolumes(volumeArray);

            return totalBlockList;
        }

      

     

       




    }

   
}
