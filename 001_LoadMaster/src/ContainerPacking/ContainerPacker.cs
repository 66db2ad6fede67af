/*
 * Packs goods into an outer container in two stages: first goods are grouped into unit loads on
 * interim pallets or boxes, then those units are packed together with the loose leftovers.
 * PackContainer drives the run. It reads the context, keeps the interim containers that fit, and
 * calls BuildUnitLoads, which sorts packages by case manner and routes them through SKU case
 * units, pre-pointed containers and a mixed-pallet solver. Each resulting unit is wrapped as a
 * nested package, and a sequential packer places the units and leftovers in the outer container.
 * The fields are set at the start of PackContainer and read by the helpers, so the helpers are
 * only valid inside that call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;

namespace ContainerPacking
{
	internal class ContainerPacker : IContainerPacker
	{
		/// <summary>
		/// Cast from the PackingContext handed to PackContainer; the helpers read options, the
		/// packed cache and the collector from it.
		/// </summary>
		private InterimPacking.InterimPackingContext context;

		private LoadingOption loadingOption;

		/// <summary>
		/// Filled from GetOptions, while loadingOption comes from GetLoadingOption; most of the
		/// interstices for unit packages are read from this one.
		/// </summary>
		private LoadingOption packingOptions;

		/// <summary>
		/// The outer container's HeightForUse less the forklift head room. It is set in
		/// PackContainer and caps pallet loading height there and in PackPointedCaseContainers.
		/// </summary>
		private float palletHeightLimit;

		public PackedContainer PackContainer(PackingContext c)
		{
			context = (InterimPacking.InterimPackingContext)c;
			packingOptions = context.GetOptions();
			loadingOption = context.GetLoadingOption();
			PackageList packageList = context.GetPackages().Clone();
			packageList.RemoveEmpty();
			Container boxContainer = context.GetContainer();
			ContainerList containerList2 = context.InterimBoxes.Clone();
			// For example, a HeightForUse of 2400 with a HeightRestForForkman of 200 gives 2200.
			palletHeightLimit = boxContainer.HeightForUse - packingOptions.HeightRestForForkman;
			ContainerList containerList = FilterFittingContainers(containerList2, boxContainer);
			// The cap applies to the pallet clones that FilterFittingContainers made, which the
			// unit loads are built on. A pallet's usable height is the limit less its own deck
			// height, e.g. 2200 - 150 = 2050, or its current HeightForUse if that is lower.
			foreach (Container item in containerList)
			{
				if (item is PalletContainer)
				{
					item.HeightForUse = Math.Min(palletHeightLimit - item.ContainerHeight, item.HeightForUse);
				}
			}
			// Passed by ref: on return packageList holds only the goods not built into units, and
			// packageList2 holds the unit loads.
			PackageList packageList2 = BuildUnitLoads(ref packageList, containerList, boxContainer);
			// When pallets may not be stacked, every unit load is pinned to the floor with a
			// single layer.
			if (!packingOptions.AllowPalletPileEachOther)
			{
				packageList2.ForEach(delegate(Package r)
				{
					r.BottomOnly = true;
					r.AllCuboids.ForEach(delegate(Cuboid cuboid)
					{
						cuboid.MaxLayer = 1;
					});
				});
			}
			// The units join the leftovers as ordinary packages, so one sequential pass places
			// both.
			packageList.AddQuantities(packageList2);
			BlockList blockList = PackRemaining(packageList, boxContainer);
			return new PackedContainer(boxContainer, blockList);
		}

		/// <summary>
		/// Keeps interim containers whose footprint is strictly smaller than the outer floor,
		/// either as given or turned 90 degrees. A pallet whose usable height plus deck would
		/// exceed InnerY gets the outer HeightForUse applied to its clone. A box is kept as is, and
		/// only if its height is at most InnerY. For example, a 1200 by 1000 pallet fits a floor
		/// 2350 wide and 12000 long in the first orientation.
		/// </summary>
		private ContainerList FilterFittingContainers(ContainerList c, Container e)
		{
			ContainerList containerList = new ContainerList();
			foreach (Container item in c)
			{
				if (item.ContainerWidth < e.InnerX && item.ContainerLength < e.InnerZ)
				{
					if (item is PalletContainer)
					{
						Container container = item.Clone() as PalletContainer;
						if (((PalletContainer)container).HeightForUse + container.ContainerHeight > e.InnerY)
						{
							((PalletContainer)container).ApplyHeight(e.HeightForUse);
						}
						containerList.Add(container);
					}
					else if (!(((BoxContainer)item).ContainerHeight > e.InnerY))
					{
						containerList.Add(item);
					}
				}
				else if (item.ContainerWidth < e.InnerZ && item.ContainerLength < e.InnerX)
				{
					if (item is PalletContainer)
					{
						Container container2 = item.Clone() as PalletContainer;
						if (((PalletContainer)container2).HeightForUse + container2.ContainerHeight > e.InnerY)
						{
							((PalletContainer)container2).ApplyHeight(e.HeightForUse);
						}
						containerList.Add(container2);
					}
					else if (!(((BoxContainer)item).ContainerHeight > e.InnerY))
					{
						containerList.Add(item);
					}
				}
			}
			return containerList;
		}

		private BlockList PackRemaining(PackageList c, Container e)
		{
			IContainerPacker packer = new SequentialPacking.ContainerPacker();
			PackingContext c2 = new PackingContext(e, c, null, packer, packingOptions, true);
			return packer.PackContainer(c2).Blocks;
		}

		/// <summary>
		/// Splits the packages by case manner and clears c, so only leftovers end up in it again.
		/// Pointed-SKU goods become whole case units first, and their remainders move to the
		/// mix-on-pallet group. Next, goods tied to a pointed container are packed into it, and
		/// then the mix-on-pallet goods go through the solver. Finally, naked goods and every
		/// group's remainder are added back to c and empty entries are dropped.
		/// </summary>
		private PackageList BuildUnitLoads(ref PackageList c, ContainerList e, Container o)
		{
			PackageList packageList = new PackageList();
			PackageList packageList2 = new PackageList(c.Where((obj) => obj.CaseManner == EncaseManner.Naked).ToList());
			PackageList packageList3 = new PackageList(c.Where((obj) => obj.CaseManner == EncaseManner.PoinitedSKU).ToList());
			PackageList packageList4 = new PackageList(c.Where((obj) => obj.CaseManner == EncaseManner.PointedCaseContainer).ToList());
			PackageList mixOnPallet = new PackageList(c.Where((obj) => obj.CaseManner == EncaseManner.MixOnPallet).ToList());
			c.Clear();
			PackageList packageList5 = BuildSkuUnits(ref packageList3);
			if (packageList5 != null && packageList5.Count > 0)
			{
				packageList.AddRange(packageList5);
			}
			// The pointed-SKU remainders left by BuildSkuUnits join the mix-on-pallet goods.
			packageList3.ForEach(delegate(Package package)
			{
				if (package.Quantity > 0)
				{
					mixOnPallet.Add(package);
				}
			});
			PackageList packageList6 = PackPointedCaseContainers(ref packageList4, ref mixOnPallet, e);
			if (packageList6 != null && packageList6.Count > 0)
			{
				packageList.AddRange(packageList6);
			}
			if (mixOnPallet.TotalNumber > 0)
			{
				Reporting.IReportWriter reportWriter = CreatePlanner(loadingOption.ContainerSelectMode);
				IContainerPacker packer = new MixedGroupPacking.MixedGroupPacker();
				// Goods that fit no interim container go back to c to be loaded as they are.
				c.AddQuantities(FilterRules.PackageSplitter.ExtractNonFitting(e, ref mixOnPallet));
				LoadPlanning.AbstractSolver planner = new LoadPlanning.AbstractSolver(mixOnPallet, e, reportWriter, packer, loadingOption);
				planner.Pack();
				if (planner.PackedContainers != null && planner.PackedContainers.Count > 0)
				{
					foreach (PackedContainer item in planner.PackedContainers)
					{
						// A pallet too short to ship as a unit is skipped and its goods are handed
						// back; for example, a 150 deck plus 600 of load is 750, under a
						// MinPalletHeight of 800.
						if (item.Container is PalletContainer && item.Container.ContainerHeight + item.Blocks.MaxYOccupied < loadingOption.MinPalletHeight)
						{
							mixOnPallet.AddQuantities(item.Blocks.ToPackageList());
							continue;
						}
						MixPallets.NestedContainerPackage unitPackage = new MixPallets.NestedContainerPackage(item, packingOptions.XInterstice, packingOptions.YInterstice, context.GetOptions().ZInterstice, loadingOption.DefaultLoadBearingLevelOfMixPallet);
						unitPackage.Quantity = item.Quantity;
						packageList.Add(unitPackage);
					}
					// The goods the solver could not place become the remaining mix-on-pallet
					// goods.
					mixOnPallet = planner.Packages;
				}
			}
			c.AddQuantities(packageList2);
			c.AddQuantities(packageList4);
			c.AddQuantities(packageList3);
			c.AddQuantities(mixOnPallet);
			c.RemoveEmpty();
			return packageList;
		}

		/// <summary>
		/// Modes 0, 1 and 2 each select a planner; any other value, negative ones included, falls
		/// through to the single-container planner.
		/// </summary>
		private Reporting.IReportWriter CreatePlanner(int c)
		{
			switch (c)
			{
			case 0:
				return new App.Loading.Plans.SequentialPlanner();
			case 1:
				return new PlanRefinement.ContainerLoadPlanner();
			case 2:
				return new LoadPlanning.Improvement.ImprovementPlanner();
			default:
				return new LoadPlanning.SingleContainer.SingleContainerPlanner();
			}
		}

		private PackageList PackPointedCaseContainers(ref PackageList c, ref PackageList e, ContainerList o)
		{
			PackageList packageList = new PackageList();
			// Packages with no PrePointedContainer are not grouped; they stay in c and return to
			// the leftovers in BuildUnitLoads.
			Dictionary<Container, PackageList> dictionary = GroupByPointedContainer(c);
			foreach (Container key in dictionary.Keys)
			{
				Container container = key.Clone();
				if (container is PalletContainer)
				{
					container.HeightForUse = Math.Min(palletHeightLimit - key.ContainerHeight, key.HeightForUse);
				}
				PackageList packageList2 = dictionary[key];
				ExtractPreferredUnits(ref packageList2, container, ref packageList);
				// Only packages with quantity left after the preferred units go on to sequence
				// packing.
				PackageList c2 = new PackageList(packageList2.Where((Package p) => p.Quantity > 0));
				PackBySequence(ref c2, ref e, container, ref packageList);
			}
			return packageList;
		}

		/// <summary>
		/// Walks pack sequences from MaxOrder down to MinOrder and packs each sequence's goods into
		/// container o, grouped by GroupName unless MixGroups is set. Containers below the minimum
		/// volume rate are repacked with mix-on-pallet goods from e. Every resulting container
		/// becomes a unit in p, and its goods are subtracted from both c and e.
		/// </summary>
		private void PackBySequence(ref PackageList c, ref PackageList e, Container o, ref PackageList p)
		{
			int num = c.MaxOrder;
			while (num >= c.MinOrder)
			{
				PackageList packageList = new PackageList(c.Where((Package package) => package.PackSequence == num));
				new PackageList(e.Where((Package package) => package.PackSequence == num)).Clone().ForEach(delegate(Package package)
				{
					package.PackSequence -= 10000;
				});
				PackedContainerList packedContainerList = new PackedContainerList();
				if (!context.GetLoadingOption().MixGroups)
				{
					using (List<string>.Enumerator enumerator = packageList.Select((Package package) => package.GroupName).Distinct().ToList()
						.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							string current = enumerator.Current;
							PackIntoContainer(new PackageList(packageList.Where((Package package) => package.GroupName.Equals(current))).Clone(), o, ref packedContainerList);
						}
					}
				}
				else
				{
					PackIntoContainer(packageList.Clone(), o, ref packedContainerList);
				}
				// A rate equal to the minimum counts as full enough; only a strictly lower rate is
				// refilled.
				List<PackedContainer> list = packedContainerList.Where(IsBelowMinVolumeRate).ToList();
				foreach (PackedContainer item in list)
				{
					packedContainerList.Remove(item);
				}
				List<PackedContainer> list2 = new List<PackedContainer>();
				// Each refill's contents are subtracted from c2, so later underfilled containers
				// in this sequence are offered only what is left.
				PackageList c2 = e.Clone();
				foreach (PackedContainer item2 in list)
				{
					PackedContainer packedContainer = RefillUnderfilled(item2, c2, o);
					list2.Add(packedContainer);
					c2.SubtractQuantities(packedContainer.Blocks.ToPackageList());
				}
				if (list2.Count > 0)
				{
					packedContainerList.AddRange(list2);
				}
				foreach (PackedContainer item3 in packedContainerList)
				{
					MixPallets.NestedContainerPackage unitPackage = new MixPallets.NestedContainerPackage(item3, context.GetOptions().XInterstice, context.GetOptions().YInterstice, context.GetOptions().ZInterstice, context.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
					unitPackage.Quantity = item3.Quantity;
					// The unit's Quantity is passed as the scale, since one unit stands for that
					// many copies of the packed container.
					c.SubtractScaledQuantities(item3.Blocks.ToPackageList(), unitPackage.Quantity);
					e.SubtractScaledQuantities(item3.Blocks.ToPackageList(), unitPackage.Quantity);
					p.Add(unitPackage);
				}
				num--;
			}
		}

		/// <summary>
		/// Repacks an underfilled container's own goods together with the candidate goods e in
		/// container o. The repack is accepted only if every original good is placed again; if only
		/// 28 of 30 original cartons fit, the original container is returned. The PackSequence
		/// decrement changes the packages in e, and the caller passes the same list on each call.
		/// </summary>
		private PackedContainer RefillUnderfilled(PackedContainer c, PackageList e, Container o)
		{
			PackageList packageList = c.Blocks.ToPackageList();
			PackageList packageList3 = new PackageList();
			packageList3.AddRange(packageList.Clone());
			e.ForEach((Package package) => package.PackSequence--);
			packageList3.AddRange(e);
			IContainerPacker o2 = PackingContext.CreatePacker(o);
			PackingContext c2 = new PackingContext(o, packageList3, null, o2, loadingOption, true);
			PackedContainer packedContainer = o2.PackContainer(c2);
			packageList.SubtractQuantities(packedContainer.Blocks.ToPackageList());
			if (packageList.TotalNumber == 0)
			{
				return packedContainer;
			}
			return c;
		}

		private void PackIntoContainer(PackageList c, Container e, ref PackedContainerList o)
		{
			Reporting.IReportWriter p = context.CreateCollector();
			IContainerPacker r = PackingContext.CreatePacker(e);
			ContainerList containerList = new ContainerList();
			containerList.Add(e);
			// Goods that cannot fit in e are taken out of c through the ref parameter before the
			// solver sees the list.
			FilterRules.PackageSplitter.ExtractNonFitting(containerList, ref c);
			LoadPlanning.AbstractSolver planner = new LoadPlanning.AbstractSolver(c, containerList, p, r, loadingOption);
			planner.Pack();
			if (planner.PackedContainers != null && planner.PackedContainers.Count > 0)
			{
				o.AddRange(planner.PackedContainers);
			}
		}

		private void ExtractPreferredUnits(ref PackageList c, Container e, ref PackageList o)
		{
			foreach (Package item in c)
			{
				PackedContainer prePointedUnitModel = item.PointedUnitModel;
				// A unit model is used when its volume rate exceeds MinVolRateForUnitLoad and
				// PreferUnit is on, or when the package itself asks for unit pallets.
				if (prePointedUnitModel != null && prePointedUnitModel.Blocks.Count > 0 && ((prePointedUnitModel.VolumeRate > context.GetLoadingOption().MinVolRateForUnitLoad && context.GetLoadingOption().PreferUnit) || item.PreferUnitPallet))
				{
					MixPallets.NestedContainerPackage unitPackage = new MixPallets.NestedContainerPackage(prePointedUnitModel, context.GetOptions().XInterstice, context.GetOptions().YInterstice, context.GetOptions().ZInterstice, context.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
					// Integer division gives whole units only; for example, 250 cartons with 60
					// per model gives 4 units, using 240 and leaving 10.
					unitPackage.Quantity = item.Quantity / prePointedUnitModel.Blocks.TotalNumber;
					if (unitPackage.Quantity > 0)
					{
						item.Quantity -= prePointedUnitModel.Blocks.TotalNumber * unitPackage.Quantity;
						o.Add(unitPackage);
					}
					if (item.DealRemainder == RemainderDeal.PartUnit && item.Quantity > 0)
					{
						// The remainder is packed alone into e and shipped as one partial unit.
						PackedContainer c2 = PackSinglePackage(item, e);
						MixPallets.NestedContainerPackage partUnitPackage = new MixPallets.NestedContainerPackage(c2, packingOptions.XInterstice, packingOptions.YInterstice, context.GetOptions().ZInterstice, loadingOption.DefaultLoadBearingLevelOfMixPallet);
						partUnitPackage.Quantity = 1;
						item.Quantity -= c2.Blocks.TotalNumber;
						o.Add(partUnitPackage);
					}
				}
			}
		}

		private PackedContainer PackSinglePackage(Package c, Container e)
		{
			IContainerPacker packer = PackingContext.CreatePacker(e);
			PackageList packageList = new PackageList();
			packageList.Add(c);
			PackingContext c2 = new PackingContext(e, packageList, null, packer, loadingOption, false);
			return packer.PackContainer(c2);
		}

		/// <summary>
		/// Collects packages under their PrePointedContainer as the dictionary key, in the order
		/// they are met.
		/// </summary>
		private Dictionary<Container, PackageList> GroupByPointedContainer(PackageList c)
		{
			Dictionary<Container, PackageList> dictionary = new Dictionary<Container, PackageList>();
			foreach (Package item in c)
			{
				if (item.PrePointedContainer != null)
				{
					if (!dictionary.ContainsKey(item.PrePointedContainer))
					{
						dictionary.Add(item.PrePointedContainer, new PackageList());
					}
					dictionary[item.PrePointedContainer].Add(item);
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Turns pointed-SKU goods into whole outer cases and reduces each source package by the
		/// amount used.
		/// </summary>
		private PackageList BuildSkuUnits(ref PackageList c)
		{
			PackageList packageList = new PackageList();
			foreach (Package item in c)
			{
				// The case count uses integer division: 130 items with an InnerQuantity of 24
				// gives 5 cases, consuming 120 and leaving 10.
				Package package = item.UpCase.Clone();
				package.Quantity = item.Quantity / package.InnerQuantity;
				package.PackSequence = item.PackSequence;
				package.CaseType = EncaseType.UnitSKU;
				package.RebuildCuboids();
				if (package.Quantity > 0)
				{
					packageList.Add(package);
					item.Quantity -= package.Quantity * package.InnerQuantity;
				}
				// The remainder becomes one partial-SKU unit cut from the cached packed layout for
				// the outer case's goods type, after which none of the item is left.
				if (item.Quantity > 0 && item.DealRemainder == RemainderDeal.PartUnit)
				{
					PackedContainer cachedUnit = context.GetPackedCache()[item.UpCase.GoodsTypeID];
					BlockList blockList = BlockSlicing.PackingHeuristics.SplitBlocksToQuantity(item, cachedUnit.Blocks.Clone());
					MixPallets.NestedContainerPackage partUnitPackage = new MixPallets.NestedContainerPackage(new PackedContainer(cachedUnit.Container, blockList), packingOptions.XInterstice, packingOptions.YInterstice, context.GetOptions().ZInterstice, loadingOption.DefaultLoadBearingLevelOfMixPallet);
					partUnitPackage.Quantity = 1;
					partUnitPackage.CaseType = EncaseType.PartSKU;
					packageList.Add(partUnitPackage);
					item.Quantity = 0;
				}
			}
			return packageList;
		}

		private bool IsBelowMinVolumeRate(PackedContainer c)
		{
			return c.VolumeRate < loadingOption.MinVolRateForUnitLoad;
		}
	}
}
