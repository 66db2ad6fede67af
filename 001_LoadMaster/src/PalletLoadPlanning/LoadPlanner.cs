/*
 * Plans how the leftover goods of one container are loaded. The leftovers come from an
 * InterimPackingContext. PackContainer stores that context and its options in fields, which every
 * helper reads, so those fields must be set before any helper runs. It then turns leftover
 * packages into ready-made pallet packages in a fixed order: unit loads, cases on their
 * pre-pointed container, naked items, then mixed pallets. Those results are merged back into the
 * leftover list. Finally ProcessLeftOversPackages picks sequential packing or the freer,
 * sequence-by-sequence FreePacking, based on the stacking and fill flags in the stock options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Loading.Plans;
using LoadPlanning;
using BlockSlicing;
using PlanRefinement;
using SequentialPacking;
using ContainerPacking;
using FilterRules;
using InterimPacking;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using LoadPlanning.SingleContainer;
using MixedGroupPacking;
using MixPallets;
using Reporting;

namespace PalletLoadPlanning
{
	internal partial class LoadPlanner : IContainerPacker
	{
		/// <summary>
		/// The packing context given to PackContainer, kept so helpers can read its options,
		/// loading option, packed cache and collector.
		/// </summary>
		private InterimPackingContext _groupPackingSettings;
		private LoadingOption _loadingOption;
		private LoadingOption _stockOption;
		private float _additionalHeightRemained;

		/// <summary>
		/// The cast fails with InvalidCastException unless value is an InterimPackingContext. The
		/// package list is cloned and emptied of zero entries before any helper changes quantities.
		/// </summary>
		public PackedContainer PackContainer(PackingContext value)
		{
			_groupPackingSettings = (InterimPackingContext)value;
			var option = (InterimPackingContext)value;
			_stockOption = option.GetOptions();
			_loadingOption = option.GetLoadingOption();
			PackageList leftOvers = option.GetPackages().Clone();
			leftOvers.RemoveEmpty();
			Container container = option.GetContainer();
			ContainerList leftOversContainers = option.InterimBoxes;

			_additionalHeightRemained = container.InnerY - _stockOption.HeightRestForForkman;

			ContainerList validLeftOversContainers = GetRepackableLeftOvers(leftOversContainers, container);

			// leftOvers is passed by ref: the prepack steps lower quantities and drop emptied
			// packages from it. The pallets they build come back separately and are added on the
			// next line.
			PackageList leftOversNew = GetRepackedLeftOvers(ref leftOvers, validLeftOversContainers, container);

			leftOvers.AddQuantities(leftOversNew);
			return ProcessLeftOversPackages(leftOvers, container);
		}

		/// <summary>
		/// Keeps interim containers whose footprint is strictly smaller than the container floor in
		/// either orientation. For example, 1200x800 fits a floor of 2350 by 5900 either way.
		/// Pallets are cloned and cut to the container's HeightForUse when pallet plus load is
		/// taller than InnerY. Boxes are kept only if their height is at most InnerY.
		/// </summary>
		private ContainerList GetRepackableLeftOvers(ContainerList leftOversContainers, Container container)
		{
			var result = new ContainerList();
			foreach (Container overContainer in leftOversContainers)
			{
				if ((overContainer.ContainerWidth < container.InnerX && overContainer.ContainerLength < container.InnerZ) ||
					(overContainer.ContainerWidth < container.InnerZ && overContainer.ContainerLength < container.InnerX))
				{
					if (overContainer is PalletContainer)
					{
						var overPallet = overContainer.Clone() as PalletContainer;
						if (overPallet.HeightForUse + overPallet.ContainerHeight > container.InnerY)
						{
							overPallet.ApplyHeight(container.HeightForUse);
						}
						result.Add(overPallet);
					}
					else
					{
						BoxContainer box = overContainer as BoxContainer;
						if (box.ContainerHeight <= container.InnerY)
						{
							result.Add(box);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Normal-case goods are dropped when they may not go straight into the container. ToList
		/// runs before ForEach so that leftOvers is not changed while the Where query is still
		/// reading it.
		/// </summary>
		private PackedContainer ProcessLeftOversPackages(PackageList leftOvers, Container container)
		{
			if (!_groupPackingSettings.GetOptions().AllowGoodsDirectlyIntoContainer)
			{
				leftOvers.Where(item => item.CaseType == EncaseType.Normal).ToList().ForEach(each => leftOvers.Remove(each));
			}

			// All four flags on means full stacking through the sequential packer.
			if (_groupPackingSettings.GetOptions().AllowPalletPileEachOther &&
				_groupPackingSettings.GetOptions().TopFill &&
				_groupPackingSettings.GetOptions().AllowNakedCrossOnPallet &&
				_groupPackingSettings.GetOptions().SideFill)
			{
				//fully stack 
				return PackingObjects(leftOvers, container);
			}
			else if (!_groupPackingSettings.GetOptions().AllowPalletPileEachOther
				&& !_groupPackingSettings.GetOptions().TopFill
				&& _groupPackingSettings.GetOptions().SideFill)
			{
				List<Package> innerPallets = leftOvers.Where(item => item.CaseType == EncaseType.UnitSKU || item.CaseType == EncaseType.PalletCase || item.CaseType == EncaseType.PartSKU || item.CaseType == EncaseType.CombineSKU).ToList();

				BottomLayerOnly(innerPallets);
				return PackingObjects(leftOvers, container);
			}
			else
			{
				//free stack
				return FreePacking(leftOvers, container);
			}
		}

		/// <summary>
		/// Fills the container along Z one pack sequence at a time, from MaxOrder down to MinOrder;
		/// bFill is true only for the last sequence. Only pallet-like case types go to
		/// ContainerLoader. The rest of each sequence goes to UntrackedPackage, with the remaining
		/// weight passed by ref. It stops at the first sequence the remaining volume cannot take,
		/// or that is not fully loaded.
		/// </summary>
		private PackedContainer FreePacking(PackageList leftovers, Container container)
		{
			SectionList data = new SectionList();
			Volume volRest = container.AvailableVolume.Clone();
			var weightRest = container.MaxLoad;
			bool bFill = false;
			float lastPackedLength = 0;
			for (int i = leftovers.MaxOrder; i >= leftovers.MinOrder; i--)
			{
				if (i == leftovers.MinOrder)
				{
					bFill = true;
				}
				var packageList = leftovers.GetPackagesBySequence(i);
				if (packageList.Count > 0)
				{
					if (!volRest.CanLoadAny(packageList))
					{
						break;
					}
					PackageList tmpPackageList = new PackageList(packageList.Where(item => item.CaseType == EncaseType.UnitSKU ||
						item.CaseType == EncaseType.PalletCase ||
						item.CaseType == EncaseType.PartSKU ||
						item.CaseType == EncaseType.CombineSKU));

					SectionList tmpSectionList = ContainerLoader.LoadVolume(volRest,
						tmpPackageList, weightRest, new BlockList(), FillMode.LengthWise, bFill, false, out lastPackedLength);
					if (tmpSectionList != null && tmpSectionList.Count > 0)
					{
						packageList.SubtractQuantities(tmpSectionList.GetPackages());
						weightRest -= tmpSectionList.TotalWeight;
					}
					var rest = packageList.Except(tmpPackageList);

					UntrackedPackage(ref rest, tmpSectionList, ref weightRest);

					// When this sequence is fully loaded but GetPreviousSequencePackages still
					// reports packages for i, RemainedOrderDeal gets the sections, leftovers,
					// weight and volume by ref.
					if (packageList.TotalNumber == 0 && leftovers.GetPreviousSequencePackages(i).TotalNumber > 0)
					{
						RemainedOrderDeal(ref tmpSectionList, ref leftovers, ref weightRest, volRest);
					}
					// Loaded sections use up the front of the remaining volume. For example, ZPos
					// 0 and ZSize 5900 with sections 2400 long become ZPos 2400 and ZSize 3500.
					if (tmpSectionList != null && tmpSectionList.Count > 0)
					{
						volRest.ZPos += tmpSectionList.TotalLength;
						volRest.ZSize -= tmpSectionList.TotalLength;
						data.AddRange(tmpSectionList);
					}

					// Anything left in this sequence ends the loop, so lower sequences are never
					// loaded ahead of it.
					if (packageList.TotalNumber > 0)
					{
						break;
					}
				}
			}
			return new PackedContainer(container, data);
		}

		/// <summary>
		/// Each element is cast to NestedContainerPackage, so any other package type throws here.
		/// Each cuboid becomes a single, bottom-only layer that supports nothing.
		/// </summary>
		private void BottomLayerOnly(List<Package> packages)
		{
			foreach (NestedContainerPackage item in packages)
			{
				item.BottomOnly = true;
				foreach (var cub in item.CuboidsForUse)
				{
					cub.CanSupport = false;
					cub.BottomOnly = true;
					cub.MaxLayer = 1;
				}
			}
		}

		/// <summary>
		/// Hands the whole list to a new sequential ContainerPacker, using the stock options.
		/// </summary>
		private PackedContainer PackingObjects(PackageList leftOvers, Container container)
		{
			IContainerPacker packer = new SequentialPacking.ContainerPacker();
			var baseSettings = new PackingContext(container, leftOvers, null, packer, _stockOption, true);
			return packer.PackContainer(baseSettings);
		}

		/// <summary>
		/// Runs the prepack steps in order, each taking quantities out of leftOvers. Whatever then
		/// remains with MixOnPallet, or PoinitedSKU with a MixCase remainder, is packed onto mixed
		/// pallets by MixedGroupPacker.
		/// </summary>
		private PackageList GetRepackedLeftOvers(ref PackageList leftOvers, ContainerList containers, Container container)
		{
			PackageList output = new PackageList();

			//Unit&Part&Pallet with UnitLoad
			PackageList newPackages = PrepackWithUnitContainer(ref leftOvers);
			if (newPackages != null && newPackages.Count > 0)
			{
				output.AddRange(newPackages);
			}

			//pack case on pallet;
			PackageList moreNewPackages = PackNakedCases(ref leftOvers, containers);
			if (moreNewPackages != null && moreNewPackages.Count > 0)
			{
				output.AddRange(moreNewPackages);
			}

			//only prepack already packed object.
			PackageList oldPackages = PackNakedBlocks(ref leftOvers);
			if (oldPackages != null && oldPackages.Count > 0)
			{
				output.AddRange(oldPackages);
			}

			if (leftOvers.TotalNumber > 0)
			{
				PackageList boxes = new PackageList(leftOvers.Where(p => p.Quantity > 0 && (p.CaseManner == EncaseManner.MixOnPallet || (p.CaseManner == EncaseManner.PoinitedSKU && p.DealRemainder == RemainderDeal.MixCase))).ToList());

				if (boxes.TotalNumber > 0)
				{
					IReportWriter selector = GetContainerSelector(_loadingOption.ContainerSelectMode);
					IContainerPacker packer = new MixedGroupPacker();
					AbstractSolver mixedObjects = new AbstractSolver(boxes, containers, selector, packer, _loadingOption);
					mixedObjects.Pack();
					if (mixedObjects.PackedContainers != null && mixedObjects.PackedContainers.Count > 0)
					{
						foreach (var packedPallet in mixedObjects.PackedContainers)
						{
							// A mixed pallet lower than MinPalletHeight is not kept. For example,
							// with a 150 pallet, 700 of load and a 1000 minimum, 850 is too low,
							// so its contents go back into leftOvers.
							if (packedPallet.Container is PalletContainer && (packedPallet.Container.ContainerHeight + packedPallet.Blocks.MaxYOccupied) < _loadingOption.MinPalletHeight)
							{
								leftOvers.AddQuantities(packedPallet.Blocks.ToPackageList());
							}
							else
							{
								NestedContainerPackage pkg = new NestedContainerPackage(packedPallet, _stockOption.XInterstice, _stockOption.YInterstice, _groupPackingSettings.GetOptions().ZInterstice, _loadingOption.DefaultLoadBearingLevelOfMixPallet);
								// When pallets may not be piled, no cuboid of the mixed pallet can
								// carry another load; MaxLayer is left unchanged here.
								if (!_stockOption.AllowPalletPileEachOther)
								{
									foreach (Cuboid cuboid in pkg.AllCuboids)
									{
										cuboid.CanSupport = false;
									}
								}
								pkg.Quantity = packedPallet.Quantity;
								output.Add(pkg);
							}
						}
					}
				}
			}

			leftOvers.RemoveEmpty();

			return output;
		}

		/// <summary>
		/// Mode 0 selects SequentialPlanner, 1 selects ContainerLoadPlanner, and any other value
		/// selects SingleContainerPlanner.
		/// </summary>
		private IReportWriter GetContainerSelector(int selectMode)
		{
			IReportWriter result = null;
			switch (selectMode)
			{
				case 0: result = new SequentialPlanner();
					break;
				case 1: result = new ContainerLoadPlanner();
					break;
				default: result = new SingleContainerPlanner();
					break;
			}
			return result;
		}

		/// <summary>
		/// For each pre-pointed container, cases first go onto their unit model pallets. The rest
		/// are packed by group name.
		/// </summary>
		private PackageList PackNakedCases(ref PackageList leftOvers, ContainerList containers)
		{
			PackageList output = new PackageList();
			var containerPackages = GroupCasesByPointedContainer(leftOvers);
			foreach (var container in containerPackages.Keys)
			{
				var packages = containerPackages[container];

				PackCaseOnContainer(ref packages, container, ref output);

				PackageList remaining = new PackageList(packages.Where(item => item.Quantity > 0));
				PackCaseByGroupName(ref remaining, container, ref output);
			}
			return output;
		}

		/// <summary>
		/// Works through pack sequences from highest to lowest. With MixGroups off, each group name
		/// is packed on its own so a pallet never mixes groups. Each packed pallet's contents,
		/// times its quantity, are taken out of packages. For example, 20 cases on a pallet with
		/// quantity 3 removes 60.
		/// </summary>
		private void PackCaseByGroupName(ref PackageList packages, Container container, ref PackageList output)
		{
			for (int i = packages.MaxOrder; i >= packages.MinOrder; i--)
			{
				PackageList packages2Pack = new PackageList(packages.Where(item => item.PackSequence == i));
				PackedContainerList packedPallets = new PackedContainerList();

				if (!_groupPackingSettings.GetLoadingOption().MixGroups)
				{
					var groupnames = packages2Pack.Select(p => p.GroupName).Distinct().ToList();
					foreach (var groupname in groupnames)
					{
						PackageList data = new PackageList(packages2Pack.Where(item => item.GroupName.Equals(groupname)));
						pack(data.Clone(), container, ref packedPallets);
					}
				}
				else
				{
					pack(packages2Pack.Clone(), container, ref packedPallets);
				}

				foreach (var pallet in packedPallets)
				{
					NestedContainerPackage pkg = new NestedContainerPackage(pallet, _groupPackingSettings.GetOptions().XInterstice, _groupPackingSettings.GetOptions().YInterstice, _groupPackingSettings.GetOptions().ZInterstice, _groupPackingSettings.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
					if (!_stockOption.AllowPalletPileEachOther)
					{
						foreach (Cuboid cuboid in pkg.AllCuboids)
						{
							cuboid.CanSupport = false;
							cuboid.MaxLayer = 1;
						}
					}
					pkg.Quantity = pallet.Quantity;
					packages.SubtractScaledQuantities(pallet.Blocks.ToPackageList(), pkg.Quantity);
					output.Add(pkg);
				}
			}
		}

		/// <summary>
		/// Packs data into copies of the single given container through AbstractSolver.
		/// ExtractNonFitting first changes data by ref to handle items that cannot fit that
		/// container.
		/// </summary>
		private void pack(PackageList data, Container container, ref PackedContainerList packedPallets)
		{
			IReportWriter selector = _groupPackingSettings.CreateCollector();
			IContainerPacker packer = PackingContext.CreatePacker(container);
			ContainerList containers = new ContainerList();
			containers.Add(container);
			PackageSplitter.ExtractNonFitting(containers, ref data);
			AbstractSolver repacking = new AbstractSolver(data, containers, selector, packer, _loadingOption);

			repacking.Pack();
			if (repacking.PackedContainers != null && repacking.PackedContainers.Count > 0)
			{
				packedPallets.AddRange(repacking.PackedContainers);
			}
		}

		/// <summary>
		/// A package's PointedUnitModel is used when its volume rate beats MinVolRateForUnitLoad,
		/// or when PreferUnitPallet is set. Full pallets are counted by dividing the quantity by
		/// the model's block count. For example, with integer quantities, 130 cases on a model of
		/// 40 gives 3 pallets, 120 removed and 10 left. Under PartUnit, those 10 are packed into
		/// PrePointedContainer as one partial pallet.
		/// </summary>
		private void PackCaseOnContainer(ref PackageList packageList, Container toUseContainer, ref PackageList packagesOut)
		{
			foreach (Package pkg in packageList)
			{

				PackedContainer container = pkg.PointedUnitModel;
				if (container != null && container.Blocks.Count > 0)
				{
					if (container.VolumeRate > _groupPackingSettings.GetLoadingOption().MinVolRateForUnitLoad || pkg.PreferUnitPallet)
					{
						NestedContainerPackage pallet = new NestedContainerPackage(container, _stockOption.XInterstice, _stockOption.YInterstice, _groupPackingSettings.GetOptions().ZInterstice, _groupPackingSettings.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
						pallet.Quantity = pkg.Quantity / container.Blocks.TotalNumber;
						if (!_stockOption.AllowPalletPileEachOther)
						{
							foreach (Cuboid cuboid in pallet.AllCuboids)
							{
								cuboid.CanSupport = false;
								cuboid.MaxLayer = 1;
							}
						}
						if (pallet.Quantity > 0)
						{
							pkg.Quantity -= container.Blocks.TotalNumber * pallet.Quantity;
							packagesOut.Add(pallet);
						}

						if (pkg.DealRemainder == RemainderDeal.PartUnit)
						{
							if (pkg.Quantity > 0)
							{
								var partialContainer = LeftOverPackageCalculation(pkg, pkg.PrePointedContainer);
								NestedContainerPackage leftOverPallet = new NestedContainerPackage(partialContainer, _stockOption.XInterstice, _stockOption.YInterstice, _groupPackingSettings.GetOptions().ZInterstice, _loadingOption.DefaultLoadBearingLevelOfMixPallet);
								leftOverPallet.Quantity = 1;
								if (!_stockOption.AllowPalletPileEachOther)
								{
									foreach (Cuboid cuboid in leftOverPallet.AllCuboids)
									{
										cuboid.CanSupport = false;
									}
								}
								pkg.Quantity -= partialContainer.Blocks.TotalNumber;
								packagesOut.Add(leftOverPallet);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Packs one package into the given container with the packer PackingContext chooses for
		/// it. It uses the loading option rather than the stock option, with the final flag false.
		/// </summary>
		private PackedContainer LeftOverPackageCalculation(Package package, Container container)
		{
			IContainerPacker packer = PackingContext.CreatePacker(container);
			PackageList packages = new PackageList();
			packages.Add(package);
			PackingContext leftoverCal = new PackingContext(container, packages, null, packer, _loadingOption, false);
			return packer.PackContainer(leftoverCal);
		}

		/// <summary>
		/// Packages without a PrePointedContainer are skipped. Keys are matched by the container's
		/// own equality.
		/// </summary>
		private Dictionary<Container, PackageList> GroupCasesByPointedContainer(PackageList leftOvers)
		{
			Dictionary<Container, PackageList> output = new Dictionary<Container, PackageList>();
			foreach (Package p in leftOvers)
			{
				if (p.PrePointedContainer != null)
				{
					if (!output.ContainsKey(p.PrePointedContainer))
					{
						output.Add(p.PrePointedContainer, new PackageList());
					}
					output[p.PrePointedContainer].Add(p);
				}
			}
			return output;
		}

		/// <summary>
		/// Turns PoinitedSKU packages into whole upper cases of type UnitSKU. For example, 25 items
		/// with InnerQuantity 12 give 2 cases, 24 removed and 1 left. Under PartUnit, the remainder
		/// is split from the cached packed layout for the upper case's goods type into one nested
		/// package, and the quantity is set to 0. Other remainders stay in leftOvers for the later
		/// steps.
		/// </summary>
		private PackageList PrepackWithUnitContainer(ref PackageList leftOvers)
		{
			PackageList outPut = new PackageList();
			foreach (Package p in leftOvers)
			{
				if (p.CaseManner == EncaseManner.PoinitedSKU)
				{
					var layerAlreadyPacked = p.UpCase.Clone();
					layerAlreadyPacked.Quantity = p.Quantity / layerAlreadyPacked.InnerQuantity;
					layerAlreadyPacked.PackSequence = p.PackSequence;
					layerAlreadyPacked.CaseType = EncaseType.UnitSKU;
					layerAlreadyPacked.RebuildCuboids();
					if (layerAlreadyPacked.Quantity > 0)
					{
						outPut.Add(layerAlreadyPacked);
						p.Quantity -= (layerAlreadyPacked.Quantity * layerAlreadyPacked.InnerQuantity);
					}

					if (p.Quantity > 0 && p.DealRemainder == RemainderDeal.PartUnit)
					{
						PackedContainer p2 = _groupPackingSettings.GetPackedCache()[p.UpCase.GoodsTypeID];
						BlockList data2 = p2.Blocks.Clone();

						BlockList resultBlockList = PackingHeuristics.SplitBlocksToQuantity(p, data2);
						NestedContainerPackage pkg2Pack = new NestedContainerPackage(new PackedContainer(p2.Container, resultBlockList), _stockOption.XInterstice, _stockOption.YInterstice, _groupPackingSettings.GetOptions().ZInterstice, _groupPackingSettings.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
						pkg2Pack.Quantity = 1;
						outPut.Add(pkg2Pack);
						
						p.Quantity = 0;
					}
				}
			}
			leftOvers.RemoveEmpty();
			return outPut;
		}

		/// <summary>
		/// Naked packages are moved out unchanged. Removal happens after the scan so leftOvers is
		/// not changed while it is being enumerated.
		/// </summary>
		private PackageList PackNakedBlocks(ref PackageList leftOvers)
		{
			PackageList output = new PackageList();
			foreach (Package p in leftOvers)
			{
				if (p.CaseManner == EncaseManner.Naked)
				{
					output.Add(p);
				}
			}

			foreach (Package p in output)
			{
				leftOvers.Remove(p);
			}
			return output;
		}
	}
}
