/*
 * Turns a finished list of loaded containers into a planning result. Blocks holding nested units
 * or combined SKUs are broken into single-item blocks. Each of these gets a fresh clone of the
 * nested load, linked by a new Guid and collected as interim units. Unit SKU blocks are recorded
 * in the packed SKU list. The passed containers are changed in place: their Blocks are replaced,
 * and their statistics are not recomputed.
 */
using System;
using MixPallets;

namespace LoadMaster.Compute.BaseType
{
    public class PlanningResult
    {
        private PackedContainerList _inerimPackedUnits;
        private readonly PackedContainerList _packedContainers;
        private readonly PackageList _packedSkuList;

        /// <summary>
        /// Empty result: no splitting happens, and all three lists start empty.
        /// </summary>
        public PlanningResult()
        {
            this.InerimPackedUnits = new PackedContainerList();
            this._packedContainers = new PackedContainerList();
            this._packedSkuList = new PackageList();
        }
        public PlanningResult(PackedContainerList packedContainers)
        {
            this.InerimPackedUnits = new PackedContainerList();
            this._packedContainers = packedContainers;
            this._packedSkuList = new PackageList();
            this.SplitNestedBlocks();
        }

        /// <summary>
        /// Packplan in process.
        /// </summary>
        public PackedContainerList InerimPackedUnits
        {
            get
            {
                return this._inerimPackedUnits;
            }
            private set
            {
                this._inerimPackedUnits = value;
            }
        }

        /// <summary>
        /// All the packed containers.
        /// </summary>
        public PackedContainerList PackedContainers
        {
            get
            {
                return this._packedContainers;
            }
        }

        /// <summary>
        /// All the complete packed sku.
        /// </summary>
        public PackageList PackedSKUList
        {
            get
            {
                return this._packedSkuList;
            }
        }

        /// <summary>
        /// Rebuilds every container's block list. For example, a nested block of 2×1×3 becomes six
        /// single blocks, each offset by its grid index times the unit size, and six cloned nested
        /// units are added. Other blocks stay whole and are tagged with their package's ID.
        /// </summary>
        private void SplitNestedBlocks()
        {
            this.InerimPackedUnits = new PackedContainerList();
            foreach (PackedContainer packedContainer in this.PackedContainers)
            {
                BlockList blockList = new BlockList();
                foreach (Block block in packedContainer.Blocks)
                {
                    Package package = block.CuboidType.PackageType;
                    if (package is NestedContainerPackage || package.CaseType == EncaseType.CombineSKU)
                    {
                        for (int i = 0; i < block.XNum; i++)
                        {
                            for (int j = 0; j < block.YNum; j++)
                            {
                                for (int k = 0; k < block.ZNum; k++)
                                {
                                    Block block2 = block.Clone();
                                    block2.XNum = 1;
                                    block2.YNum = 1;
                                    block2.ZNum = 1;
                                    block2.XPos = block.XPos + i * block2.XSize;
                                    block2.YPos = block.YPos + j * block2.YSize;
                                    block2.ZPos = block.ZPos + k * block2.ZSize;
                                    block2.NestPackedUnitRef = Guid.NewGuid();
                                    blockList.Add(block2);
                                    // The cloned nested load would share its source's ID, so it
                                    // takes the new block's reference Guid. This makes each placed
                                    // copy a distinct unit that can be looked up from its block.
                                    PackedContainer packedContainer2 = package.NestUnit.Clone();
                                    packedContainer2.ID = block2.NestPackedUnitRef;
                                    this.InerimPackedUnits.Add(packedContainer2);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (package.CaseType == EncaseType.UnitSKU)
                        {
                            this.PackedSKUList.AddPackage(block.ToPackage());
                        }
                        // This tags the block object that is kept, so the caller's block also
                        // carries the package ID.
                        block.NestPackedUnitRef = package.ID;
                        blockList.Add(block);
                    }
                }
                // The old block list is dropped; totals such as VolumeRate were computed before
                // the split and are left as they were.
                packedContainer.Blocks = blockList;
            }
        }
    }
}
