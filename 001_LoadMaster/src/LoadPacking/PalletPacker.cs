using System;
using System.Linq;
using LoadMaster.Compute.BaseType;
using LoadMaster.Compute;
using TypeCollections;
using PlacementLists;
using PlacementScoring;
using CargoRules;
using CargoCollections;
using CargoModels;
using ConfigCore;
using PalletPacking;
using VolumeFilling;
using VolumePlanning;

namespace LoadPacking
{
    /// <summary>
    /// Fills one pallet container. It picks a lead package and searches for the lowest stack height
    /// that still holds that package's remaining quantity, trimming any surplus. It then stacks
    /// layers of other packages above or below it and hands the leftover free space to
    /// LoadPlanner.PackPackages. The result is kept only if the pallet's fill ratio beats the
    /// minimum rate.
    /// </summary>
    internal class PalletPacker
    {
        // 运行中的启发式规则集合
        public static PlacementScoreList AllPlacements;

        // 当前的集装材
        private readonly PalletContainer _packedPallet;
        // 当前需要的装柜的货物
        private readonly Package _currentPackage;
        // 当前可用的高度
        private float _usableHeight;
        // 当前可用的重量
        private float _usableWeight;
        /// <summary>
        /// Threshold on remainBlockList.TotalVolume / ValidCapacity. The packed pallet is kept only
        /// when that ratio is strictly greater than this value.
        /// </summary>
        private readonly float _minRepackRate;
        // 需要装柜的货物
        private PackageList _toPackedPackageList;

        public PalletPacker(
            PalletContainer packedPallet,
            Package currentPackage,
            PackageList toPackedPackageList,
            float usableWeight,
            float usableHeight,
            float minRepackRate)
        {
            _packedPallet = packedPallet;
            _currentPackage = currentPackage;
            _toPackedPackageList = toPackedPackageList.Clone();
            _usableWeight = usableWeight;
            // Takes the smaller of the height left above the pallet's own height and the pallet's
            // HeightForUse. Example: usableHeight 2.4, ContainerHeight 0.15 and HeightForUse 2.0
            // give min(2.25, 2.0) = 2.0.
            _usableHeight = Math.Min(usableHeight - _packedPallet.ContainerHeight,
                packedPallet.HeightForUse);
            _minRepackRate = minRepackRate;
            //未指定货物时，寻找可装入的货物中面积最大的
            if (_currentPackage == null)
            {
                PackageList tmpPackageList = new PackageList();
                // A package qualifies when it is still in the working list with a positive
                // quantity and has at least one layer no taller than the usable height; the 0.0001
                // absorbs float rounding. Containers are not filtered here, so a package can be
                // added once per container entry, which does not change which package is largest.
                foreach (PlacementScore item in AllPlacements)
                {
                    if (_toPackedPackageList.Contains(item.GetPackage()) &&
                        _toPackedPackageList[_toPackedPackageList.IndexOf(item.GetPackage())].Quantity > 0)
                    {
                        foreach (StackLayer keyValue in item.GetPlacements())
                        {
                            if (keyValue.GetHeight() < _usableHeight + 0.0001f)
                            {
                                tmpPackageList.Add(item.GetPackage());
                                break;
                            }
                        }
                    }
                }
                if (tmpPackageList.Count > 0)
                {
                    //获取该集合中面积最大的货物
                    tmpPackageList.SortByArea();
                    //获取释放的货物
                    _currentPackage = toPackedPackageList[toPackedPackageList.IndexOf(tmpPackageList[0])];
                }
            }
        }

        /// <summary>
        /// Set only by PackNextContainer. It stays at its previous value (null at first) when no
        /// placement is found.
        /// </summary>
        internal PackedContainer PackedContainer { get; private set; }

        internal static StackLayerList PackPackageIntoVolume(Volume volume, Package package, float maxLoad)
        {
            // The volume and every cuboid of the package get the same dimension ordering before
            // the options are built. The change to the package's cuboids persists after this call.
            volume.DimMapper = PackingOrders.OrderSmallMiddleLarge;
            package.CuboidsForUse.ForEach(cuboid => cuboid.DimMapper = PackingOrders.OrderSmallMiddleLarge);
            return BlockPacker.BuildPackageOptions(volume, package, false, maxLoad, true, true);
        }

        /// <summary>
        /// Builds one score for each package and container pair, so 3 packages and 2 containers
        /// give 6 entries, then sorts them by score. Each container's volume is cloned, so the
        /// DimMapper set during packing lands on the clone and not on the container.
        /// </summary>
        internal static void BuildPlacements(ContainerList containerList, PackageList packageList)
        {
            AllPlacements = new PlacementScoreList();
            foreach (Package package in packageList)
            {
                foreach (Container container in containerList)
                {
                    var stackLayers = PackPackageIntoVolume(container.AvailableVolume.Clone(), package, container.MaxLoad);
                    var placementScore = new PlacementScore(container, package, stackLayers);
                    AllPlacements.Add(placementScore);
                }
            }
            AllPlacements.SortByScore();
        }

        public void PackNextContainer()
        {
            VolumeList volumeList = new VolumeList();
            var usableVolume = _packedPallet.AvailableVolume.Clone();
            // Limits the vertical extent of the working volume to the height still free above the
            // pallet.
            usableVolume.YSize = _usableHeight;
            usableVolume.DimMapper = PackingOrders.OrderSmallMiddleLarge;
            volumeList.Add(usableVolume);
            var placementScore =
                    AllPlacements.FindPlacement(_packedPallet, _currentPackage, _usableHeight);
            // Nothing fits, so PackedContainer is left as it was.
            if (placementScore == null)
            {
                return;
            }
            // GetEfficientPackedContainerWith clears this flag when it had to trim the lead stack.
            // TryPackWithRemainPackage then stops placing layers on top of that partial stack.
            var haveRemainSpace = true;
            var maxLoadPackedContainer =
                this.GetEfficientPackedContainerWith(
                    usableVolume,
                    placementScore,
                    ref haveRemainSpace);
            // The lead stack's height, weight and quantities must be deducted first, because
            // TryPackWithRemainPackage checks its candidate layers against these reduced values.
            _usableHeight -= maxLoadPackedContainer.GetTotalHeight();
            var blockList = maxLoadPackedContainer.BuildBlocks(usableVolume);
            _toPackedPackageList.SubtractQuantities(blockList.ToPackageList());
            _usableWeight -= blockList.TotalWeight;
            // May add layers to the stack. It deducts their height, weight and quantity itself, so
            // rebuilding the blocks below does not subtract them a second time.
            this.TryPackWithRemainPackage(ref maxLoadPackedContainer, haveRemainSpace);
            var remainBlockList = new BlockList();
            if (maxLoadPackedContainer != null && maxLoadPackedContainer.Count > 0)
            {
                // Rebuilds blocks from the final stack, which now includes any added layers. It
                // marks them with load level 4 and splits the rest of usableVolume into free
                // volumes for the general planner.
                remainBlockList = maxLoadPackedContainer.BuildBlocks(usableVolume);
                remainBlockList.SetLoadLevel(4);
                VolumePlanner.SplitFreeVolume(volumeList, remainBlockList, usableVolume);
            }
            _toPackedPackageList.SortBySequenceAndSize();
            // Packs the remaining quantities into the free volumes within the remaining weight.
            // remainBlockList is passed by ref, so it ends up holding the whole pallet's blocks.
            LoadPlanner.PackPackages(
                ref volumeList,
                ref this._toPackedPackageList,
                ref remainBlockList,
                ref _usableWeight,
                true,
                7,
                true);

            // Example: TotalVolume 1.2 over ValidCapacity 2.0 gives 0.6, which keeps the pallet
            // when _minRepackRate is 0.5. A ratio exactly equal to the rate discards it.
            if (remainBlockList != null && remainBlockList.Count > 0 && remainBlockList.TotalVolume / _packedPallet.ValidCapacity > _minRepackRate)
            {
                PackedContainer = new PackedContainer(_packedPallet, remainBlockList);
            }
            else
            {
                PackedContainer = null;
            }
        }

        /// <summary>
        /// Packs first at the full usable height and remaining weight. If that holds no more than
        /// the remaining quantity, it is returned as is and haveRemainSpace stays true. Otherwise
        /// the height search below runs.
        /// </summary>
        private StackEntryList GetEfficientPackedContainerWith(
            Volume volume,
            PlacementScore placementScore,
            ref bool haveRemainSpace)
        {
            var allQuantity = _toPackedPackageList[_toPackedPackageList.IndexOf(placementScore.GetPackage())].Quantity;
            var packedContainer = this.GetPackedContainerWith(volume, this._usableWeight, placementScore);
            if (packedContainer.TotalGoodsNumber <= allQuantity)
            {
                return packedContainer;
            }
            return this.GetEfficientPackedContainerWith(
                volume,
                placementScore,
                _toPackedPackageList,
                _usableWeight,
                allQuantity,
                ref haveRemainSpace);
        }

        /// <summary>
        /// Binary search on the height (Dim3) for the lowest height that still holds allQuantity.
        /// The lower bound is the total goods volume spread over the footprint, which no smaller
        /// height can beat. Example: unit volume 0.02, quantity 50 and footprint 1.2 x 1.0 give 1.0
        /// / 1.2 ≈ 0.833. With Dim3 at 2.0, the first probe is ≈ 1.417.
        /// </summary>
        private StackEntryList GetEfficientPackedContainerWith(Volume volume, PlacementScore placementScore, PackageList packageList, float usableWeight, int allQuantity, ref bool haveRemainSpace)
        {
            var tmpUnitArea = placementScore.GetPackage().Volume * allQuantity / (volume.Dim1 * volume.Dim2);
            var maxLoad = volume.Dim3;
            var mediumLoad = (tmpUnitArea + maxLoad) / 2f;
            var searchCount = 20;//最大搜索次数

            StackEntryList result = null;
            // Ends after 20 probes or once the midpoint drops to 0.01 or less, whichever comes
            // first.
            while (mediumLoad > 0.01 && searchCount-- > 0)//最小搜索尺寸为0.01m
            {
                var searchVolume = volume.Clone();
                searchVolume.Dim3 = mediumLoad;
                var tmpPackedContainer = this.GetPackedContainerWith(searchVolume, usableWeight, placementScore);
                // A probe that holds everything becomes the new upper bound and the current best.
                // A probe that falls short raises the lower bound.
                if (tmpPackedContainer.TotalGoodsNumber >= allQuantity)
                {
                    maxLoad = mediumLoad;
                    result = tmpPackedContainer;
                }
                else if (tmpPackedContainer.TotalGoodsNumber < allQuantity)//当搜索尺寸无法装完总数货物,则直接提升为最小分割
                {
                    tmpUnitArea = mediumLoad;
                }
                mediumLoad = (tmpUnitArea + maxLoad) / 2f;
            }
            // If no probe height held the full quantity, the full usable height is used instead.
            if (result == null)
            {
                result = this.GetPackedContainerWith(volume, usableWeight, placementScore);
            }
            // Even the lowest successful height can hold more goods than remain. In that case the
            // stack is cut to the exact count and the flag tells the caller its top is partial.
            if (result.TotalGoodsNumber > allQuantity)
            {
                haveRemainSpace = false;
                result = this.RepackPacakgedContainerFilterFitQuantity(result, allQuantity);
            }
            return result;
        }

        /// <summary>
        /// Copies whole entries while the remaining count covers them. The first entry that is too
        /// large is split into full layers plus one partial layer. Example: a 10-goods layer with
        /// count 3 against 25 remaining gives 2 full layers (20) and a partial layer of 5 with
        /// count 1. The caller only calls this when TotalGoodsNumber exceeds allQuantity.
        /// </summary>
        private StackEntryList RepackPacakgedContainerFilterFitQuantity(StackEntryList packedContainer, int allQuantity)
        {
            var reContainer = new StackEntryList();
            StackEntry currentAttachCuboid = null;
            foreach (var cuboid in packedContainer)
            {
                if (allQuantity >= cuboid.Type.GetGoodsNumber() * cuboid.GetCount())
                {
                    reContainer.Add(cuboid.Duplicate());
                    allQuantity = allQuantity - cuboid.Type.GetGoodsNumber() * cuboid.GetCount();
                    continue;
                }
                currentAttachCuboid = cuboid;
                break;
            }
            // Integer division gives the number of full layers of the overflowing entry that still
            // fit.
            var small = allQuantity / currentAttachCuboid.Type.GetGoodsNumber();
            if (small > 0)
            {
                var tmpCuboid = currentAttachCuboid.Duplicate();
                tmpCuboid.SetCount(small);
                allQuantity -= tmpCuboid.Type.GetGoodsNumber() * tmpCuboid.GetCount();
                reContainer.Add(tmpCuboid);
            }
            if (allQuantity > 0)
            {
                StackEntry c = new StackEntry(new StackLayer(
                            BlockPacker.SplitBlocksByCount(allQuantity,
                                currentAttachCuboid.Type.GetBlocks())));
                c.SetCount(1);
                reContainer.Add(c);
            }
            return reContainer;
        }

        private StackEntryList GetPackedContainerWith(
            Volume volume,
            float usableWeight,
            PlacementScore placementScore)
        {
            // Works on a Clone() of the placement's package. Its quantity is set to
            // Int32.MaxValue, so the layer combination is bounded only by volume, weight and the
            // placement's layers.
            var package = placementScore.GetPackage().Clone();
            package.Quantity = Int32.MaxValue;
            var packageList = new PackageList();
            packageList.Add(package);
            var packedContainer = BlockPacker.CombineLayers(
                volume,
                packageList,
                3,
                usableWeight,
                placementScore.GetPlacements());
            return packedContainer;
        }

        /// <summary>
        /// Collects layers of other packages for this same pallet that still have quantity and fit
        /// strictly under the current height and weight, then sorts them. It adds each layer above
        /// the last entry or below the first one, updating height, weight and quantities as it
        /// goes.
        /// </summary>
        private void TryPackWithRemainPackage(ref StackEntryList packedContainer, bool haveRemainSpace)
        {
            var packageCuboids = new StackLayerList();
            if (packedContainer == null)
            {
                packedContainer = new StackEntryList();
            }
            foreach (var item in AllPlacements)//收集与已装货物不同、且未超装的可用层
            {
                // Skips layers of the lead package, which is the package of the first entry at
                // collection time.
                if (packedContainer.Count <= 0
                    || !item.GetPackage().Equals(packedContainer[0].Type.GetPackage()))
                {
                    if (this._toPackedPackageList.Contains(item.GetPackage())
                        && this._packedPallet.Equals(item.GetContainer())
                        && this._toPackedPackageList[this._toPackedPackageList.IndexOf(item.GetPackage())].Quantity > 0)
                    {
                        foreach (var keyValue in item.GetPlacements())
                        {
                            if ((keyValue.GetHeight() < this._usableHeight)
                                && (keyValue.Weight < this._usableWeight))
                            {
                                packageCuboids.Add(keyValue);
                            }
                        }
                    }
                }
            }
            if (packageCuboids.Count > 0)
            {
                packageCuboids.SortByNegativeHeight();//排序
                foreach (var keyValue in packageCuboids)
                {
                    // Checks again, because layers placed earlier in this loop have already
                    // reduced the free height and weight.
                    if (keyValue.GetHeight() > this._usableHeight
                        || keyValue.Weight > this._usableWeight)
                    {
                        continue;
                    }
                    // Runs AssignQuantity against the working list's entry for this package. A
                    // layer is placed only when GetSequence() is positive afterwards, and that
                    // value also caps the layer count.
                    BlockPacker.AssignQuantity(keyValue, _toPackedPackageList[_toPackedPackageList.IndexOf(keyValue.GetPackage())]);
                    if (keyValue.GetSequence() > 0)
                    {
                        if (packedContainer.Count > 0)
                        {
                            // Placing on top also needs haveRemainSpace. Without it, or when the
                            // layer cannot go on the last entry, the code tries placing the layer
                            // under the first entry, which does not check the flag.
                            if (StackLayer.CanStackOn(
                                    packedContainer[packedContainer.Count - 1].Type,
                                    keyValue)
                                && haveRemainSpace)//上一个层与当前层可叠放
                            {
                                var tmpCuboid = new StackEntry(keyValue);
                                // Example: free height 1.0 and layer height 0.3 give 3, capped by
                                // a sequence of 5 to 3. Free weight 100 and layer weight 40 then
                                // cap it at 2.
                                tmpCuboid.SetCount(Math.Min(keyValue.GetSequence(),
                                    (int)(this._usableHeight / keyValue.GetHeight() + 0.0001f)));
                                tmpCuboid.SetCount(Math.Min(tmpCuboid.GetCount(),
                                    (int)(this._usableWeight / keyValue.Weight + 0.0001f)));
                                // The layer's MaxLayer is reduced by the layers of the same
                                // package already in the stack, so repeated placements share one
                                // limit.
                                var savedLayer = Math.Min(tmpCuboid.GetCount(),
                                    keyValue.GetBlocks()[0].CuboidType.MaxLayer);//最大层数限制
                                foreach (var Cuboid in packedContainer)//剔除同种货物已使用的层数
                                {
                                    if (Cuboid.Type.GetPackage().Equals(keyValue.GetPackage()))
                                    {
                                        savedLayer -= Cuboid.GetCount();
                                    }
                                }
                                tmpCuboid.SetCount(Math.Min(savedLayer, tmpCuboid.GetCount()));

                                // A count that was cut to zero or below adds nothing and deducts
                                // nothing.
                                if (tmpCuboid.GetCount() > 0)
                                {
                                    packedContainer.Add(tmpCuboid);
                                    _usableWeight -= keyValue.Weight * tmpCuboid.GetCount();
                                    _usableHeight -= keyValue.GetHeight() * tmpCuboid.GetCount();
                                    _toPackedPackageList[_toPackedPackageList.IndexOf(keyValue.GetPackage())].Quantity -= (keyValue.GetGoodsNumber() * tmpCuboid.GetCount());
                                }
                            }
                            else if (StackLayer.CanStackOn(
                                keyValue,
                                packedContainer[0].Type))
                            {
                                var tmpCuboid = new StackEntry(keyValue);
                                tmpCuboid.SetCount(Math.Min(keyValue.GetSequence(),
                                    (int)(this._usableHeight / keyValue.GetHeight() + 0.0001f)));
                                tmpCuboid.SetCount(Math.Min(tmpCuboid.GetCount(),
                                    (int)(this._usableWeight / keyValue.Weight + 0.0001f)));
                                var savedLayer = Math.Min(tmpCuboid.GetCount(),
                                    keyValue.GetBlocks()[0].CuboidType.MaxLayer);
                                foreach (var Cuboid in packedContainer)
                                {
                                    if (Cuboid.Type.GetPackage().Equals(keyValue.GetPackage()))
                                    {
                                        savedLayer -= Cuboid.GetCount();
                                    }
                                }
                                tmpCuboid.SetCount(Math.Min(savedLayer, tmpCuboid.GetCount()));

                                if (tmpCuboid.GetCount() > 0)
                                {
                                    // Inserting at index 0 puts the new layers beneath the
                                    // existing stack.
                                    packedContainer.Insert(0, tmpCuboid);
                                    _usableWeight -= keyValue.Weight * tmpCuboid.GetCount();
                                    _usableHeight -= keyValue.GetHeight() * tmpCuboid.GetCount();
                                    _toPackedPackageList[_toPackedPackageList.IndexOf(keyValue.GetPackage())].Quantity -= (keyValue.GetGoodsNumber() * tmpCuboid.GetCount());
                                }
                            }
                        }
                        else
                        {
                            // Reached only while the stack is empty. Here the layer is added
                            // without a stacking check or MaxLayer cap, and later candidates take
                            // the stacking branches above.
                            var tmpCuboid = new StackEntry(keyValue);
                            tmpCuboid.SetCount(Math.Min(keyValue.GetSequence(),
                                (int)(this._usableHeight / keyValue.GetHeight() + 0.0001f)));
                            tmpCuboid.SetCount(Math.Min(tmpCuboid.GetCount(),
                                (int)(this._usableWeight / keyValue.Weight + 0.0001f)));
                            packedContainer.Add(tmpCuboid);
                            _usableWeight -= keyValue.Weight * tmpCuboid.GetCount();
                            _usableHeight -= keyValue.GetHeight() * tmpCuboid.GetCount();
                            _toPackedPackageList[_toPackedPackageList.IndexOf(keyValue.GetPackage())].Quantity -= (keyValue.GetGoodsNumber() * tmpCuboid.GetCount());
                        }
                    }
                }
            }
        }
    }
}
