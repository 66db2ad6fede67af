/*
 * Plans container loads by setting up a layered packer, choosing how containers are selected, and
 * packing either all packages at once or each package group on its own. The constructor fixes the
 * packing-order settings and the host planner. ExecutePlanning sets the pack method before
 * planning, and PlanGroup hands that pack method to each fresh packer, so this order matters. Each
 * run's packed containers are appended to the list read from the engine's PackedContainers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using App.Loading.Layered;
using App.Loading.Plans;
using LoadPlanning;
using ConfigCore;
using PlanRefinement;
using ContainerPacking;
using LoadPlanning.Improvement;
using Palletizing;
using Reporting;

namespace LoadMaster.Planning
{
		internal class ContainerPlanner : IOptEngineer
		{
				protected LayeredPacker loadingEngine;

				public ContainerPlanner(PackageList packages, ContainerList containers, ContainerList candidateContainers, LoadingOption options, LoadingOption loadingOption, ContainerList pointedContainers, Dictionary<Guid, PackedContainer> packedContainers, bool useContainerPacker)
				{
						PackingOrders.SetRankBased(options.RankBased);
						PackingOrders.SetModelGenerate(options.ModelGenerate);
						// The pack method and host planner start as null here; the host planner is
						// set just below, and the pack method only in ExecutePlanning.
						loadingEngine = new LayeredPacker(packages, candidateContainers, containers, packedContainers, null, null, options, loadingOption, pointedContainers);

						if (useContainerPacker)
						{
								loadingEngine.SetHostPlanner(new ContainerPacker());
								return;
						}

						loadingEngine.SetHostPlanner(new PalletLoadPlanner());
				}

				public PlanningResult ExecutePlanning()
				{
						loadingEngine.PrepareLayers();
						IReportWriter planner = new ContainerLoadPlanner();

						// Any mode outside 0 to 2 keeps the ContainerLoadPlanner created above,
						// the same as mode 1.
						switch (loadingEngine.Option.ContainerSelectMode)
						{
								case 0:
										planner = new SequentialPlanner();
										break;
								case 1:
										planner = new ContainerLoadPlanner();
										break;
								case 2:
										planner = new ImprovementPlanner();
										break;
						}

						loadingEngine.PackMethod = planner;
						PackedContainerList result = loadingEngine.PackedContainers;

						var groupNames = loadingEngine.Packages.Select(package => package.GroupName).Distinct().ToList();

						// For example, with groups A and B and MixGroups false, PlanGroup runs
						// twice and each run sees only its own group's packages. With one group,
						// or with MixGroups true, everything is planned together.
						if (!loadingEngine.Option.MixGroups && groupNames.Count > 1)
						{
								foreach (var groupName in groupNames)
								{
										var currentGroup = groupName;
										PackageList groupPackages = new PackageList(loadingEngine.Packages.Where(package => package.GroupName == currentGroup));

										PackedContainerList groupResult = PlanGroup(groupPackages);

										if (groupResult != null && groupResult.Count > 0)
										{
												result.AddRange(groupResult);
										}
								}
						}
						else
						{
								PackedContainerList allResult = PlanGroup(loadingEngine.Packages);

								if (allResult != null && allResult.Count > 0)
								{
										result.AddRange(allResult);
								}
						}

						return new PlanningResult(loadingEngine.PackedContainers);
				}

				private PackedContainerList PlanGroup(PackageList packages)
				{
						// Each call builds a new packer on a new PackageList of the given
						// packages, while reusing the engine's containers, packed goods, pack
						// method and host planner.
						AbstractSolver packer = new LayeredPacker(new PackageList(packages), loadingEngine.InterimBoxes, loadingEngine.Containers, loadingEngine.GetPackedGoods(), loadingEngine.PackMethod, loadingEngine.GetHostPlanner(), loadingEngine.Option, loadingEngine.GetLoadingOption(), loadingEngine.GetPointedContainers());

						packer.Pack();

						if (packer.Option.PreferFloorLoad)
								packer.AdjustUnbalancedContainers();

						// The 0.001 threshold treats a zero or near-zero MaxSectionSize as unset,
						// so no split happens even when LimitSectionSize is on.
						if (packer.Option.LimitSectionSize && packer.Option.MaxSectionSize > 0.001f)
								packer.SplitResultBlocks();

						return packer.PackedContainers;
				}
		}
}
