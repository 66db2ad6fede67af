using System;
using System.Collections.Generic;
using System.Linq;
using App.Loading.Layered;
using LoadPlanning;
using BlockSlicing;
using ConfigCore;
using ContainerPacking;
using FilterRules;
using LoadMaster.Compute.BaseType;
using MixedGroupPacking;
using MixPallets;
using Reporting;

namespace LoadMaster.Compute
{
    /// <summary>
    /// Planning engineer that packs goods into interim units before the final container packing,
    /// with all state held in the engine built by the constructor.
    /// </summary>
    public class TwoIndependenceStageEngineer : IOptEngineer
    {
        /// <summary>
        /// Layered packer that supplies packages, interim boxes, final containers, options, packed
        /// goods models and a report writer to every method below; it is set once in the
        /// constructor.
        /// </summary>
        internal LayeredPacker engine;

        
        public TwoIndependenceStageEngineer(
            PackageList singlePackages,
            ContainerList unitsForUse,
            ContainerList interimContainers,
            LoadingOption loadingOption,
            LoadingOption interimOption,
            ContainerList pointedContainers,
            Dictionary<Guid, PackedContainer> predefineModels, bool fixedHeight)
        {
            // PackingOrders is configured through static setters here, so these two flags must be
            // set from loadingOption before the engine is created.
            PackingOrders.SetRankBased(loadingOption.RankBased);
            PackingOrders.SetModelGenerate(loadingOption.ModelGenerate);
            // Note the argument order: interimContainers goes in the second slot and unitsForUse
            // in the third.
            engine = new LayeredPacker(singlePackages, interimContainers, unitsForUse, predefineModels, null, null, loadingOption, interimOption, pointedContainers);
        }

        
        public PlanningResult ExecutePlanning()
        {
            PlanningResult planningResult = null;
            // PrepareLayers runs first, and the result list starts from engine.PackedContainers,
            // so containers the engine already packed lead the output and the stage results are
            // appended after them.
            engine.PrepareLayers();
            PackedContainerList packedContainerList = engine.PackedContainers;
            // Distinct keeps first-seen order, so with groups seen as A, B, A the groups are
            // packed as A then B.
            List<string> list = engine.Packages.Select<Package, string>((Package c) => c.GroupName).Distinct<string>().ToList<string>();
            bool flag = list.Count > 1;
            // Groups are packed apart only when MixGroups is off and there are at least two
            // groups; a single group or mixing allowed falls through to one pass over all
            // packages.
            if (!engine.Option.MixGroups && flag)
            {
                list.ForEach(delegate(string c)
                {
                    PackageList s1;
                    s1 = new PackageList(from r in engine.Packages
                                         where r.GroupName.Equals(c)
                                         select r);
                    // Each group gets its own PackageList, so PreProcessForPallet clears and
                    // rebuilds that list and leaves engine.Packages alone.
                    PackedContainerList packedContainerList2 = ComputePackedList(s1);
                    // ComputePackedList can return null or an empty list; both add nothing.
                    if (packedContainerList2 != null && packedContainerList2.Count > 0)
                    {
                        packedContainerList.AddRange(packedContainerList2);
                    }
                });
            }
            else
            {
                PackedContainerList packedContainerList3 = ComputePackedList(new PackageList(engine.Packages));
                if (packedContainerList3 != null && packedContainerList3.Count > 0)
                {
                    packedContainerList.AddRange(packedContainerList3);
                }
            }
            planningResult = new PlanningResult(packedContainerList);
            return planningResult;
        }

        
        private PackedContainerList ComputePackedList(PackageList packages)
        {
            // Must run first, because it replaces pointed and mix goods with nested unit packages
            // that the facade conversion below then recognises.
            PreProcessForPallet(ref packages);
            Dictionary<int, Package> dictionary = new Dictionary<int, Package>();
            // The map from facade SequnceNo to real package is filled here and read by
            // ConvertBackToRealPacakge, so the two calls must share this dictionary.
            PackageList c = ConvertToFacadePackages(packages, ref dictionary);
            PackedContainerList list = GeneratePackedContainers(c);
            ConvertBackToRealPacakge(ref list, dictionary);
            return list;
        }

        
        /// <summary>
        /// Sorts the packages into pools by CaseManner and builds unit packages from them. It then
        /// rebuilds the caller's list in place from the leftovers and the new units. Packages whose
        /// CaseManner is none of the four pooled values are not put back.
        /// </summary>
        private void PreProcessForPallet(ref PackageList packages)
        {
            PackageList packageList = new PackageList();
            ContainerList interimBoxes = this.engine.InterimBoxes;

            // Each pool is materialised with ToList before packages.Clear(), so clearing the
            // caller's list leaves the pools filled.
            PackageList nakedPackages = new PackageList(packages.Where((Package c) => c.CaseManner == EncaseManner.Naked).ToList<Package>());
            PackageList c2 = new PackageList(packages.Where((Package c) => c.CaseManner == EncaseManner.PoinitedSKU).ToList<Package>());

            PackageList innerEmptyCase = new PackageList(packages.Where((Package c) => c.CaseManner == EncaseManner.PointedCaseContainer).ToList<Package>());
            PackageList mixCasePackages = new PackageList(packages.Where((Package c) => c.CaseManner == EncaseManner.MixOnPallet).ToList<Package>());
            packages.Clear();

            #region Process For the RemainderDeal.PartUnit Logic
            // Whole upper cases, and for part-unit remainders one partial unit, are built from the
            // pointed-SKU pool, whose quantities are lowered to what is left.
            PackageList partUnitPackages = ConvertFrom_PartUnit_Package(ref c2);
            if(partUnitPackages!=null&&partUnitPackages.Count>0)
            {
                packageList.AddRange(partUnitPackages);
            }

            #endregion

            // Pointed-SKU goods still holding quantity and marked MixCase also join the mix pool,
            // which is later used both as filler for empty cases and for mixed packing.
            c2.ForEach(delegate (Package c)
            {
                if (c.Quantity > 0 && c.DealRemainder == RemainderDeal.MixCase)
                {
                    mixCasePackages.Add(c);
                }
            });

            #region Process For the Grouping Logic
            // Here the PointedCaseContainer pool is passed as the packages to group, and the mix
            // pool as the filler for low-volume cases; both lose the quantities that get packed.
            PackageList pointedCasePackages = ProcessForNakedRelatedPackage(ref innerEmptyCase, ref mixCasePackages, interimBoxes);
            if (pointedCasePackages != null && pointedCasePackages.Count > 0)
            {
                packageList.AddRange(pointedCasePackages);
            }
            #endregion

            #region Process For the RemainderDeal.MixCase Logic
            // Mixed packing runs only when goods are left in the mix pool after the grouping step
            // took its share.
            if (mixCasePackages.TotalNumber > 0)
            {
                IReportWriter reportWriter = engine.GetPlanner(engine.GetLoadingOption().ContainerSelectMode);
                IContainerPacker containerPacker = new MixedGroupPacker();
                // Goods that fit no interim container are loaded as they are, so they go back to
                // the caller's list rather than out with the solver's non-fitting packages.
                packages.AddQuantities(PackageSplitter.ExtractNonFitting(interimBoxes, ref mixCasePackages));
                AbstractSolver encaseHandler = new AbstractSolver(mixCasePackages, interimBoxes, reportWriter, containerPacker, engine.GetLoadingOption());
                encaseHandler.Pack();
                if (encaseHandler.PackedContainers != null && encaseHandler.PackedContainers.Count > 0)
                {
                    foreach (PackedContainer packedContainer in encaseHandler.PackedContainers)
                    {
                        // A pallet whose base height plus occupied load height stays under
                        // MinPalletHeight is not kept. For example, 150 plus 500 against a minimum
                        // of 800 gives 650, so its blocks go back into the mix pool as loose
                        // goods.
                        if (packedContainer.Container is PalletContainer && packedContainer.Container.ContainerHeight + packedContainer.Blocks.MaxYOccupied < engine.GetLoadingOption().MinPalletHeight)
                        {
                            mixCasePackages.AddQuantities(packedContainer.Blocks.ToPackageList());
                        }
                        else
                        {
                            // Each kept container becomes one nested package whose Quantity is the
                            // count of identical containers the solver reported.
                            Package item = new NestedContainerPackage(packedContainer, engine.Option.XInterstice, engine.Option.YInterstice, engine.Option.ZInterstice, engine.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet)
                            {
                                Quantity = packedContainer.Quantity
                            };
                            packageList.Add(item);
                        }
                    }
                    // The handler's unpacked packages are this same pool, so the quantities that
                    // low pallets added back just above stay in it.
                    mixCasePackages = encaseHandler.Packages;
                }
            }
            #endregion

            // When pallets may not be stacked, only the new unit packages in packageList are
            // limited to one layer on the floor; loose goods keep their own limits.
            if (!engine.Option.AllowPalletPileEachOther)
            {
                packageList.ForEach(delegate (Package r)
                {
                    r.BottomOnly = true;
                    // The limit is applied both to every cuboid and to every pack constraint, so
                    // no orientation or constraint allows a second layer.
                    r.AllCuboids.ForEach(delegate (Cuboid c)
                    {
                        c.MaxLayer = 1;
                    });
                    foreach (PackConstrain packConstrain in r.PackConstrains)
                    {
                        packConstrain.MaxLayer = 1;
                    }
                });
            }
            // The caller's list is rebuilt from naked goods, the leftovers of the three other
            // pools and the new units.
            packages.AddQuantities(nakedPackages);
            packages.AddQuantities(innerEmptyCase);
            packages.AddQuantities(c2);
            packages.AddQuantities(mixCasePackages);
            packages.AddQuantities(packageList);
            // Zero-quantity entries are dropped, such as remainders fully turned into units.
            packages.RemoveEmpty();
        }

        #region Process For the RemainderDeal.PartUnit Logic
        /// <summary>
        /// For each pointed-SKU package, builds as many whole upper cases as its quantity allows
        /// and lowers the package to the leftover. A PartUnit leftover is turned into one partial
        /// unit and zeroed. Other leftovers stay in the list.
        /// </summary>
        private PackageList ConvertFrom_PartUnit_Package(ref PackageList remainders)
        {
            PackageList packageList = new PackageList();
            foreach (Package rPackage in remainders)
            {
                // The new case is a clone of the package's UpCase, so it carries the case's own
                // size and InnerQuantity. Its cuboids are rebuilt after the type and sequence are
                // set.
                Package package = rPackage.UpCase.Clone();
                package.Quantity = rPackage.Quantity / package.InnerQuantity;
                package.PackSequence = rPackage.PackSequence;
                package.CaseType = EncaseType.UnitSKU;
                package.RebuildCuboids();
                // With integer quantities, 25 items and an InnerQuantity of 10 give 2 cases, and
                // the package drops to 25 − 20 = 5.
                if (package.Quantity > 0)
                {
                    packageList.Add(package);
                    rPackage.Quantity -= package.Quantity * package.InnerQuantity;
                }
                // A leftover of 5 with RemainderDeal.PartUnit becomes one partial unit. Leftovers
                // with any other rule keep their quantity here.
                if (rPackage.Quantity > 0 && rPackage.DealRemainder == RemainderDeal.PartUnit)
                {
                    // The partial unit is cut from the engine's packed model for the upper case's
                    // goods type, indexed by GoodsTypeID.
                    PackedContainer packedContainer = engine.GetPackedGoods()[rPackage.UpCase.GoodsTypeID];
                    // The blocks are cloned before splitting, so the shared packed goods model
                    // keeps its full block set.
                    BlockList s = packedContainer.Blocks.Clone();
                    BlockList remainderBlocks = PackingHeuristics.SplitBlocksToQuantity(rPackage, s);
                    Package package2 = new NestedContainerPackage(new PackedContainer(packedContainer.Container, remainderBlocks), engine.Option.XInterstice, engine.Option.YInterstice, engine.Option.ZInterstice, engine.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet)
                    {
                        Quantity = 1,
                        CaseType = EncaseType.PartSKU
                    };
                    packageList.Add(package2);
                    rPackage.Quantity = 0;
                }
            }
            return packageList;
        } 
        #endregion 

        #region Process For the Grouping Logic
        /// <summary>
        /// Groups the pointed-case packages by their pre-pointed container and works through each
        /// group in turn. Each group is first turned into whole unit models, and what is left is
        /// packed into that container with filler from the second list. All units built are
        /// collected into one result list.
        /// </summary>
        private PackageList ProcessForNakedRelatedPackage(ref PackageList c, ref PackageList innerEmptyCasePackages, ContainerList interimBoxes)
        {
            PackageList packageList = new PackageList();
            Dictionary<Container, PackageList> dictionary = SortByPrePointedContainer(c);
            foreach (Container c2 in dictionary.Keys)
            {
                // Each group packs into a clone of its key container.
                Container i = c2.Clone();
                PackageList packageList2 = dictionary[c2];

                ProcessMixOnPalletPackages(ref packageList2, i, ref packageList);
                // Only packages still holding quantity after the unit-model step go on to case
                // packing.
                PackageList packages = new PackageList(from l in packageList2
                                                       where l.Quantity > 0
                                                       select l);
                ProcessBasedOnEmptyCasesForNaked(ref packages, ref innerEmptyCasePackages, i, ref packageList);
            }
            return packageList;
        }
        /// <summary>
        /// Packs the remaining goods into the interim container one pack sequence at a time, from
        /// MaxOrder down to MinOrder. It tops up low-volume results with filler goods and wraps
        /// every result as a nested package. Whatever is packed is subtracted from both lists, so
        /// later sequences and later callers see only what is left.
        /// </summary>
        private void ProcessBasedOnEmptyCasesForNaked(ref PackageList packages, ref PackageList innerEmptyCasePackages, Container i, ref PackageList outputPacakges)
        {
            #region Process innerEmptyCasePackages

            for (int sequnce = packages.MaxOrder; sequnce >= packages.MinOrder; sequnce--)
            {
                PackageList packageList = new PackageList(from c in packages
                                                          where c.PackSequence == sequnce

                                                          select c);
                new PackageList(from c in innerEmptyCasePackages
                                where c.PackSequence == sequnce
                                select c).Clone().ForEach(delegate (Package p)
                                {
                                    p.PackSequence -= 10000;
                                });
                PackedContainerList packedContainerList = new PackedContainerList();
                // With MixGroups off, each group name in this sequence is packed on its own, so no
                // single interim case holds two groups.
                if (!engine.GetLoadingOption().MixGroups)
                {
                    List<string> list = packageList.Select((Package c) => c.GroupName).Distinct().ToList<string>();
                    foreach (string c2 in list)
                    {
                        PackageList packageList2 = new PackageList(from c in packageList
                                                                   where c.GroupName.Equals(c2)
                                                                   select c);
                        // The solver gets a clone of the group's packages, and the quantities used
                        // come off the lists below from the packed blocks.
                        ProcessSeriesPackageForNakedAndEmptyCases(packageList2.Clone(), i, ref packedContainerList);
                    }
                }
                else
                {
                    ProcessSeriesPackageForNakedAndEmptyCases(packageList.Clone(), i, ref packedContainerList);
                }
                // Containers filled below MinVolRateForUnitLoad are taken out and sent for a
                // refill attempt with filler goods.
                List<PackedContainer> list2 = (from c in packedContainerList
                                               where c.VolumeRate < engine.GetLoadingOption().MinVolRateForUnitLoad 
                                               select c).ToList<PackedContainer>();
                foreach (PackedContainer packedContainer2 in list2)
                {
                    packedContainerList.Remove(packedContainer2);
                }
                List<PackedContainer> list3 = new List<PackedContainer>();
                // The filler is a copy of the second list, and each refill's contents come off
                // that copy, so two low containers cannot claim the same filler goods.
                PackageList packageList3 = innerEmptyCasePackages.Clone();
                foreach (PackedContainer packedContainer3 in list2)
                {
                    PackedContainer packedContainer4 = FillUpPackedContainerForEmptycases(packedContainer3, packageList3, i);
                    list3.Add(packedContainer4);
                    packageList3.SubtractQuantities(packedContainer4.Blocks.ToPackageList());
                }
                if (list3.Count > 0)
                {
                    // Refilled containers go back into the list, or the original ones where the
                    // refill could not hold all their goods.
                    packedContainerList.AddRange(list3);
                }
                foreach (PackedContainer packedContainer5 in packedContainerList)
                {
                    Package package = new NestedContainerPackage(packedContainer5, engine.Option.XInterstice, engine.Option.YInterstice, engine.Option.ZInterstice, engine.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet)
                    {
                        Quantity = packedContainer5.Quantity
                    };
                    // Quantities come off scaled by the container count. For example, a container
                    // holding 6 of goods A with Quantity 4 removes 24 A from both lists.
                    packages.SubtractScaledQuantities(packedContainer5.Blocks.ToPackageList(), package.Quantity);
                    innerEmptyCasePackages.SubtractScaledQuantities(packedContainer5.Blocks.ToPackageList(), package.Quantity);
                    outputPacakges.Add(package);
                }
            }
            #endregion
        }
        #endregion 

        
        #region Process For the Left Cases related with Nakd Packages
        /// <summary>
        /// Repacks a low-volume container's own goods together with filler goods into the same
        /// container. The new result is kept only if it holds all of the original goods; otherwise
        /// the original packed container is returned unchanged.
        /// </summary>
        private PackedContainer FillUpPackedContainerForEmptycases(PackedContainer packedContainer, PackageList packageList, Container innerEmptyCase)
        {
            PackageList c = packedContainer.Blocks.ToPackageList();
            PackageList packageList2 = new PackageList();
            packageList2.AddRange(c.Clone());
            packageList.ForEach(delegate (Package p)
            {
                // Every filler's PackSequence drops by one on each call, so the shared filler copy
                // sinks one step further for each container refilled.
                p.PackSequence -= 1;
            });
            packageList2.AddRange(packageList);
            IContainerPacker containerPacker = PackingContext.CreatePacker(innerEmptyCase);
            // The original goods go in as clones, and the subtraction below checks the new packing
            // against the untouched list c.
            PackingContext packingContext = new PackingContext(innerEmptyCase, packageList2, null, containerPacker, engine.GetLoadingOption(), true);
            PackedContainer packedContainer2 = containerPacker.PackContainer(packingContext);
            c.SubtractQuantities(packedContainer2.Blocks.ToPackageList());
            // A total of zero means every original item found room in the refill.
            if (c.TotalNumber == 0)
            {
                return packedContainer2;
            }
            return packedContainer;
        }

        #endregion 

        #region Process For the Left Cases related with Mix Case Logic
        /// <summary>
        /// Packs one batch of packages into copies of a single interim container and appends the
        /// results to the output list.
        /// </summary>
        private void ProcessSeriesPackageForNakedAndEmptyCases(PackageList packages, Container interimContainer, ref PackedContainerList outputPackedContainers)
        {
            IReportWriter reportWriter = engine.GetPlanner(engine.GetLoadingOption().ContainerSelectMode);
            IContainerPacker containerPacker = PackingContext.CreatePacker(interimContainer);
            ContainerList containers = new ContainerList { interimContainer };
            // Packages that cannot fit the container are taken out of this batch before solving.
            // They are left with the quantity they still hold in the caller's lists.
            PackageSplitter.ExtractNonFitting(containers, ref packages);
            AbstractSolver encaseHandler = new AbstractSolver(packages, containers, reportWriter, containerPacker, engine.GetLoadingOption());
            encaseHandler.Pack();
            if (encaseHandler.PackedContainers != null && encaseHandler.PackedContainers.Count > 0)
            {
                outputPackedContainers.AddRange(encaseHandler.PackedContainers);
            }
        }

        #endregion

        #region Process For the MixOnPallet Logic
        /// <summary>
        /// For each package whose pointed unit model has blocks, and where the unit is wanted,
        /// converts whole multiples of that model into nested unit packages. It lowers the package
        /// quantity to match, and a PartUnit remainder becomes one more packed unit.
        /// </summary>
        private void ProcessMixOnPalletPackages(ref PackageList packages, Container container, ref PackageList packageList)
        {
            foreach (Package package in packages)
            {
                PackedContainer prePointedContainer = package.PointedUnitModel;
                if (prePointedContainer != null && prePointedContainer.Blocks.Count > 0)
                {
                    // The && binds first, so a package with PreferUnitPallet always qualifies,
                    // while others need both PreferUnit and a model volume rate above
                    // MinVolRateForUnitLoad.
                    if (prePointedContainer.VolumeRate > engine.GetLoadingOption().MinVolRateForUnitLoad && engine.GetLoadingOption().PreferUnit || package.PreferUnitPallet)
                    {
                        Package package2 = new NestedContainerPackage(prePointedContainer, engine.Option.XInterstice, engine.Option.YInterstice, engine.Option.ZInterstice, engine.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet)
                        {
                            Quantity = package.Quantity / prePointedContainer.Blocks.TotalNumber
                        };
                        // For example, 130 items against a model of 40 give 3 units and leave 10.
                        // With fewer than 40 items no whole unit is added.
                        if (package2.Quantity > 0)
                        {
                            package.Quantity -= prePointedContainer.Blocks.TotalNumber * package2.Quantity;
                            packageList.Add(package2);
                        }
                        if (package.DealRemainder == RemainderDeal.PartUnit && package.Quantity > 0)
                        {
                            // The remainder is packed into the package's PrePointedContainer, and
                            // whatever that packing holds comes off the package quantity, which
                            // can leave some behind.
                            PackedContainer packedContainer = ProcessPackageForPartUnit(package, package.PrePointedContainer);
                            Package package3 = new NestedContainerPackage(packedContainer, engine.Option.XInterstice, engine.Option.YInterstice, engine.Option.ZInterstice, engine.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet)
                            {
                                Quantity = 1
                            };
                            package.Quantity -= packedContainer.Blocks.TotalNumber;
                            packageList.Add(package3);
                        }
                    }
                }
            }
        } 
        #endregion

        #region Process For the RemainderDeal.PartUnit Logic
        /// <summary>
        /// Packs a single package alone into the given container with a packer chosen for that
        /// container, and returns the packed result.
        /// </summary>
        private PackedContainer ProcessPackageForPartUnit(Package package, Container container)
        {
            IContainerPacker containerPacker = PackingContext.CreatePacker(container);
            PackageList packages = new PackageList
            {
                package
            };
            PackingContext packingContext = new PackingContext(container, packages, null, containerPacker, engine.GetLoadingOption(), false);
            return containerPacker.PackContainer(packingContext);
        }
        #endregion

        
        #region Process For the Grouping Logic
        /// <summary>
        /// Buckets packages by PrePointedContainer, keeping each bucket in input order; packages
        /// without one are left out of every bucket.
        /// </summary>
        private Dictionary<Container, PackageList> SortByPrePointedContainer(PackageList packages)
        {
            Dictionary<Container, PackageList> dictionary = new Dictionary<Container, PackageList>();
            foreach (Package c in packages)
            {
                if (c.PrePointedContainer != null)
                {
                    if (!dictionary.ContainsKey(c.PrePointedContainer))
                    {
                        dictionary.Add(c.PrePointedContainer, new PackageList());
                    }
                    dictionary[c.PrePointedContainer].Add(c);
                }
            }
            return dictionary;
        }
        #endregion

        #region Basic Mathods For Converting Packages 
        /// <summary>
        /// Replaces nested packages, UnitSKU packages and packages with an UnderCase by
        /// dimension-only clones, and records each clone's SequnceNo against the real package. All
        /// other packages pass through as they are.
        /// </summary>
        private PackageList ConvertToFacadePackages(PackageList packages, ref Dictionary<int, Package> facadeForRealPackageMapDic)
        {
            PackageList packageList = new PackageList();
            foreach (Package p in packages)
            {
                Package package = null;
                if (((p is NestedContainerPackage)||p.CaseType == EncaseType.UnitSKU || p.UnderCase != null))
                {
                    package = Package.CloneDimensions(p);
                    packageList.Add(package);
                    // Dictionary.Add throws on a repeated key, so each clone needs a distinct
                    // SequnceNo.
                    facadeForRealPackageMapDic.Add(package.SequnceNo, p);
                }
                else
                {
                    packageList.Add(p);
                }
            }
            return packageList;
        }
        /// <summary>
        /// Swaps blocks of facade packages back to the real package's cuboid with the same LocType,
        /// keeping counts and positions. Blocks whose SequnceNo is not mapped are kept as they are.
        /// </summary>
        private void ConvertBackToRealPacakge(ref PackedContainerList packedContainers, Dictionary<int, Package> facadeForRealPackageMapDic)
        {
            foreach (PackedContainer packedContainer in packedContainers)
            {
                BlockList blockList = new BlockList();
                foreach (Block sourceBlock in packedContainer.Blocks)
                {
                    if (facadeForRealPackageMapDic.ContainsKey(sourceBlock.CuboidType.PackageType.SequnceNo))
                    {
                        // First throws if the real package has no cuboid in CuboidsForUse with the
                        // block's LocType.
                        Block item = new Block(facadeForRealPackageMapDic[sourceBlock.CuboidType.PackageType.SequnceNo].CuboidsForUse.First((Cuboid c) => c.LocType == sourceBlock.CuboidType.LocType), sourceBlock.XNum, sourceBlock.YNum, sourceBlock.ZNum, sourceBlock.XPos, sourceBlock.YPos, sourceBlock.ZPos);
                        blockList.Add(item);
                    }
                    else
                    {
                        blockList.Add(sourceBlock);
                    }
                }
                packedContainer.Blocks = blockList;
            }
        }
        /// <summary>
        /// Runs the final solver over the engine's containers, then optionally rebalances
        /// containers and splits blocks, and returns the solver's packed containers.
        /// </summary>
        private PackedContainerList GeneratePackedContainers(PackageList packagesForUse)
        {
            IReportWriter reportWriter = engine.GetPlanner(engine.Option.ContainerSelectMode);
            AbstractSolver encaseHandler = new AbstractSolver(packagesForUse, engine.Containers, reportWriter, null, engine.Option);
            encaseHandler.Pack();
            if (encaseHandler.Option.PreferFloorLoad)
            {
                encaseHandler.AdjustUnbalancedContainers();
            }
            // A MaxSectionSize of 0.001 or less counts as unset, so no splitting happens even with
            // LimitSectionSize on.
            if (encaseHandler.Option.LimitSectionSize && encaseHandler.Option.MaxSectionSize > 0.001f)
            {
                encaseHandler.SplitResultBlocks();
            }
            return encaseHandler.PackedContainers;
        }

        #endregion

    }
}
