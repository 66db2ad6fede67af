/*
 * Builds and queries candidate placements of packages in containers, and turns a package list into
 * order items in which suite members are grouped. LoadCoupleDict's constructor tries every package
 * against every container and runs the block packer for each pair that passes the volume and
 * weight checks. Each resulting PlacementScore object goes into both a per-package list and a
 * per-container list, and each list is then sorted. OrderItemList splits suite members out of a
 * cloned package list, can expand suites back into packages, and compares items by density.
 */
namespace PlacementLists {
    internal class PlacementScoreList : System.Collections.Generic.List<PlacementScoring.PlacementScore> {

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal PlacementScoring.PlacementScore FindPlacement(LoadMaster.Compute.BaseType.Container container, LoadMaster.Compute.BaseType.Package package, float maxHeight) {
            foreach (PlacementScoring.PlacementScore score in this) {
                if (!(score.GetPackage().Equals(package) && score.GetContainer().Equals(container)))
                    continue;
                bool flag = false;
                foreach (CargoRules.StackLayer layer in score.GetPlacements()) {
                    // The small tolerance lets a layer of exactly the limit pass despite float
                    // rounding; for example, a height of 2.4 passes against a limit of 2.4.
                    if (layer.GetHeight() < maxHeight + 0.0001f) {
                        flag = true;
                    }
                }
                if (flag) {
                    return score;
                }
            }
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal PlacementScoreList ForContainer(LoadMaster.Compute.BaseType.Container container) {
            PlacementScoreList result = new PlacementScoreList();
            foreach (PlacementScoring.PlacementScore score in this) {
                if (score.GetContainer().Equals(container)) {
                    result.Add(score);
                }
            }
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SortByScore() {
            foreach (PlacementScoring.PlacementScore score in this) {
                // Negating the fill ratio means that an ascending sort on the score puts the
                // highest fill ratio first; for example, ratios 0.9 and 0.6 become scores -0.9 and
                // -0.6.
                score.SetScore(-score.GetAreaFillRatio());
            }
            Sort();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal PlacementScoreList ForPackage(LoadMaster.Compute.BaseType.Package package) {
            PlacementScoreList result = new PlacementScoreList();
            foreach (PlacementScoring.PlacementScore score in this) {
                if (score.GetPackage().Equals(package)) {
                    result.Add(score);
                }
            }
            return result;
        }
    }
}
namespace LoadMaster.Compute.BaseType {
    public class LoadCoupleDict {
        private readonly System.Collections.Generic.Dictionary<Package, PlacementLists.PlacementScoreList> packagePlacements;
        private readonly System.Collections.Generic.Dictionary<Container, PlacementLists.PlacementScoreList> containerPlacements;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal LoadCoupleDict(ContainerList containers, PackageList packages) {
            packagePlacements = new System.Collections.Generic.Dictionary<Package, PlacementLists.PlacementScoreList>();
            containerPlacements = new System.Collections.Generic.Dictionary<Container, PlacementLists.PlacementScoreList>();
            foreach (Package package in packages) {
                foreach (Container container in containers) {
                    // The packer works on this clone, and PackCuboids sets a dimension mapper on
                    // it, so the container's own AvailableVolume is never passed to the packer or
                    // changed here.
                    Volume volume = container.AvailableVolume.Clone();
                    if (!volume.CanLoadInto(package, true) || container.MaxLoad < package.Weight)
                        continue;
                    TypeCollections.StackLayerList layers = PackCuboids(volume, package, container.MaxLoad);
                    // One score object is shared by both dictionaries, so a change made through
                    // one list shows up in the other.
                    PlacementScoring.PlacementScore placement = new PlacementScoring.PlacementScore(container, package, layers);
                    if (GetContainerPlacements().ContainsKey(container)) {
                        GetContainerPlacements()[container].Add(placement);
                    } else {
                        GetContainerPlacements().Add(container, new PlacementLists.PlacementScoreList());
                        GetContainerPlacements()[container].Add(placement);
                    }
                    if (GetPackagePlacements().ContainsKey(package)) {
                        GetPackagePlacements()[package].Add(placement);
                    } else {
                        GetPackagePlacements().Add(package, new PlacementLists.PlacementScoreList());
                        GetPackagePlacements()[package].Add(placement);
                    }
                }
            }
            // Scores the lists and sorts them the same way SortByScore does, once for each
            // package.
            foreach (Package package in GetPackagePlacements().Keys) {
                System.Collections.Generic.List<PlacementScoring.PlacementScore> scores = GetPackagePlacements()[package];
                foreach (PlacementScoring.PlacementScore score in scores) {
                    score.SetScore(-score.GetAreaFillRatio());
                }
                scores.Sort();
            }
            // A score that sits in both dictionaries gets its score set twice, and both times to
            // the same value.
            foreach (Container container in GetContainerPlacements().Keys) {
                System.Collections.Generic.List<PlacementScoring.PlacementScore> scores = GetContainerPlacements()[container];
                foreach (PlacementScoring.PlacementScore score in scores) {
                    score.SetScore(-score.GetAreaFillRatio());
                }
                scores.Sort();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static TypeCollections.StackLayerList PackCuboids(Volume volume, Package package, float maxLoad) {
            // This also changes the shared cuboids of the package, not just the volume.
            volume.DimMapper = ConfigCore.PackingOrders.OrderLargeMiddleSmall;
            package.CuboidsForUse.ForEach(cuboid => cuboid.DimMapper = ConfigCore.PackingOrders.OrderLargeMiddleSmall);
            return PalletPacking.BlockPacker.BuildPackageOptions(volume, package, false, maxLoad, true, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal System.Collections.Generic.Dictionary<Package, PlacementLists.PlacementScoreList> GetPackagePlacements() {
            return packagePlacements;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal System.Collections.Generic.Dictionary<Container, PlacementLists.PlacementScoreList> GetContainerPlacements() {
            return containerPlacements;
        }
    }
}
namespace LoadMaster.Compute.BaseType {
    public class OrderItemList : System.Collections.Generic.List<IOrderItem> {

        public float TotalVolume {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                float total = 0f;
                foreach (IOrderItem item in this) {
                    total += item.TotalVolume;
                }
                return total;
            }
        }

        public float TotalWeight {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                float total = 0f;
                foreach (IOrderItem item in this) {
                    total += item.TotalWeight;
                }
                return total;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static OrderItemList BuildOrderItems(PackageList packages) {
            // Works on a clone, so the caller's list keeps its quantities.
            PackageList remaining = packages.Clone();
            System.Collections.Generic.List<Packing.Items.PackableItem> suites = ExtractSuites(ref remaining);
            OrderItemList result = new OrderItemList();
            // Plain packages come before suites in the result.
            result.AddRange(remaining);
            result.AddRange(suites);
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Packing.Collections.PackableItemList ExtractSuites(ref PackageList packages) {
            Packing.Collections.PackableItemList suites = new Packing.Collections.PackableItemList();
            System.Collections.Generic.Dictionary<string, PackageList> bySuite = new System.Collections.Generic.Dictionary<string, PackageList>();
            foreach (Package package in packages) {
                if (package.Quantity == 0 || string.IsNullOrEmpty(package.SuiteName))
                    continue;
                if (!bySuite.ContainsKey(package.SuiteName)) {
                    bySuite.Add(package.SuiteName, new PackageList());
                }
                // Clones are grouped so that resetting member quantities below does not change the
                // entries in packages.
                bySuite[package.SuiteName].Add(package.Clone());
            }
            foreach (string suiteName in bySuite.Keys) {
                Packing.Items.PackableItem suite = new Packing.Items.PackableItem(System.Guid.NewGuid());
                suite.Name = suiteName;
                suite.SetPackages(bySuite[suiteName]);
                // The first member in each group alone sets the suite's sequence and count; for
                // example, Quantity 10 with QuantityInSuite 2 gives 5 suites.
                suite.PackSequence = suite.GetPackages()[0].PackSequence;
                suite.Quantity = suite.GetPackages()[0].Quantity / suite.GetPackages()[0].QuantityInSuite;
                foreach (Package member in suite.GetPackages()) {
                    // After this, each member's quantity is its count within one suite.
                    member.Quantity = member.QuantityInSuite;
                }
                suites.Add(suite);
                // Takes each member's quantity in one suite, times the number of suites, away from
                // the matching packages; in the example above, that is 2 × 5 = 10.
                packages.SubtractScaledQuantities(suite.GetPackages(), suite.Quantity);
            }
            // Drops packages whose quantity has been used up by suites, so they do not appear
            // again as plain items.
            packages.RemoveEmpty();
            return suites;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AddOrMerge(IOrderItem item) {
            // Matching uses the items' equality, so an equal item found in the list adds its
            // quantity to the existing entry, and the argument itself is not stored.
            int index = IndexOf(item);
            if (index < 0) {
                Add(item);
                return;
            }
            base[index].Quantity += item.Quantity;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal PackageList ExpandToPackages() {
            PackageList packages = new PackageList();
            foreach (IOrderItem item in this) {
                if (item is Package) {
                    packages.Add((Package)item);
                } else {
                    Packing.Items.PackableItem suite = item as Packing.Items.PackableItem;
                    packages.AddRange(suite.ScalePackages(suite.Quantity));
                }
            }
            return packages;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int CompareByDensity(IOrderItem one, IOrderItem other) {
            // Orders items by weight per unit volume, lightest first, and it can be passed as a
            // Comparison. For example, 2/1 against 3/2 gives a difference of 0.5, so the result is
            // 1.
            float difference = one.Weight / one.Volume - other.Weight / other.Volume;
            // Differences within about 0.00001 count as equal, so densities that differ only by
            // rounding sort as ties.
            if (difference < -0.00001f) {
                return -1;
            }
            if (difference > 0.00001f) {
                return 1;
            }
            return 0;
        }
    }
}
