using System;
using System.Collections.Generic;
using System.Linq;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using App.Loading.Layered;
using App.Loading.Plans;
using B6uySWkAXCCSqxiW5Tg;
using ConfigCore;
using ContainerLoading2;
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
						loadingEngine = new LayeredPacker(packages, candidateContainers, containers, packedContainers, null, null, options, loadingOption, pointedContainers);

						if (useContainerPacker)
						{
								loadingEngine.SetHostPlanner(new ContainerPacker());
								// Returning here keeps the pallet planner below from replacing the
								// container packer.
								return;
						}

						loadingEngine.SetHostPlanner(new PalletLoadPlanner());
				}

				public PlanningResult ExecutePlanning()
				{
						loadingEngine.PrepareLayers();
						// Stays the planner when ContainerSelectMode is outside 0 to 2, so an
						// unknown mode behaves like mode 1.
						IReportWriter planner = new ContainerLoadPlanner();

						switch (loadingEngine.AEr3JcXCDp().ContainerSelectMode)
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

						loadingEngine.gb93RPegnT(planner);
						PackedContainerList result = loadingEngine.Tl4360jqwf();

						// Distinct makes each group get planned once, however many packages share
						// its name.
						var groupNames = loadingEngine.gky3ZchwN9().Select(package => package.GroupName).Distinct().ToList();

						// Groups are planned apart only when mixing is off and there are two or
						// more groups. A single group takes the combined path.
						if (!loadingEngine.AEr3JcXCDp().MixGroups && groupNames.Count > 1)
						{
								foreach (var groupName in groupNames)
								{
										// Copied so the lambda captures this iteration's name.
										// Under C# 4 all iterations share one foreach variable.
										var currentGroup = groupName;
										PackageList groupPackages = new PackageList(loadingEngine.gky3ZchwN9().Where(package => package.GroupName == currentGroup));

										PackedContainerList groupResult = PlanGroup(groupPackages);

										// A null or empty group result adds nothing.
										if (groupResult != null && groupResult.Count > 0)
										{
												result.AddRange(groupResult);
										}
								}
						}
						else
						{
								PackedContainerList allResult = PlanGroup(loadingEngine.gky3ZchwN9());

								if (allResult != null && allResult.Count > 0)
								{
										result.AddRange(allResult);
								}
						}

						return new PlanningResult(loadingEngine.Tl4360jqwf());
				}

				private PackedContainerList PlanGroup(PackageList packages)
				{
						// Gets a fresh PackageList, so this packer does not hold the caller's list
						// object.
						AbstractSolver packer = new LayeredPacker(new PackageList(packages), loadingEngine.InterimBoxes, loadingEngine.O6r3nanAju(), loadingEngine.Wui3SPago0(), loadingEngine.whQ3KR0Zvy(), loadingEngine.GetHostPlanner(), loadingEngine.AEr3JcXCDp(), loadingEngine.GetLoadingOption(), loadingEngine.GetPointedContainers());

						packer.bKy7TCZlpM();

						if (packer.AEr3JcXCDp().PreferFloorLoad)
								packer.EC77eOlxN7();

						// A maximum at or below 0.001 counts as no limit, which also keeps float
						// noise near zero from cutting sections.
						if (packer.AEr3JcXCDp().LimitSectionSize && packer.AEr3JcXCDp().MaxSectionSize > 0.001f)
								packer.bXN7lwDIxj();

						return packer.Tl4360jqwf();
				}
		}
}
