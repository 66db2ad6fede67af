/*
 * Re-plans a solver's container loading in stages. The containers already in the solver's result
 * are set aside, and the remaining packages are packed one container at a time, each chosen by a
 * volume-per-container target. The last container, and then the last two, are tried against
 * smaller container types. The set-aside containers go back in front at the end. Solver state is
 * changed in place throughout: Packages holds what is still unpacked, Containers holds the stock
 * left per type, and PackedContainers holds the result. Each replacement step returns package and
 * container quantities before it records a new container.
 */
using System;
using System.Linq;
using App.Loading.Layered;
using App.Loading.Plans;
using LoadPlanning;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using Palletizing;
using Reporting;

namespace PlanRefinement
{
    internal class ContainerLoadPlanner : IReportWriter
    {
        public void WriteReport(AbstractSolver solver)
        {
            solver.PreferUnitLoad();
            // The earlier result is detached so the two adjustment steps below only ever touch
            // containers packed in this pass.
            PackedContainerList existSolution = solver.PackedContainers;
            solver.PackedContainers = new PackedContainerList();

            #region non-use big container and use small container instead
            // The loop stops when no package quantity remains or when no container type packs at
            // least one block. Without the second exit, packages that fit nowhere would keep the
            // loop running.
            while (true)
            {
                if (solver.Packages.TotalNumber == 0)
                {
                    break;
                }

                // find container to pack rest blocks
                PackedContainer packedContainer = LetAreaUtilizeSloping_FindCase(solver);
                if (packedContainer != null && packedContainer.Blocks.TotalNumber > 0)
                {
                    // add the container into solution
                    solver.RecordPackedContainer(packedContainer, true);
                }
                else
                {
                    break;
                }
            }
            #endregion

            #region 最後一櫃若可改用較小的櫃裝載，則以小櫃取代
            // Case8 reads the element at Count - 1, so it needs at least one packed container.
            if (solver.PackedContainers.Count > 0)
            {
                AdjustingPackedInfoByCase8(solver);
            }
            #endregion

            #region 最後兩櫃若可改用容量較小的兩櫃裝載，則以小櫃取代
            // Case5 reads the last two packed containers and looks for a pair of types, so it
            // needs two packed containers and more than one container entry.
            if (solver.PackedContainers.Count >= 2 && solver.Containers.Count > 1)
            {
                AdjustingPackedInfoByCase5(solver);
            }
            #endregion

            if (existSolution != null && existSolution.Count > 0)
            {
                // Inserting at index 0 keeps the earlier containers ahead of the ones packed in
                // this pass.
                solver.PackedContainers.InsertRange(0, existSolution);
            }
        }

        /// <summary>
        /// 最後一櫃若可改用較小的櫃裝載，則以小櫃取代
        /// </summary>
        private void AdjustingPackedInfoByCase8(AbstractSolver solver)
        {
            // The smaller candidates come back in ascending sort order, so the first one that
            // holds everything wins.
            PackedContainer lastSolution = solver.PackedContainers[solver.PackedContainers.Count - 1];
            ContainerList smallerContainers = GetSmallerContainers(lastSolution, solver.Containers);
            if (smallerContainers.Count <= 0)
            {
                return;
            }

            // find alternative smaller container
            PackageList packages = lastSolution.Blocks.ExpandPackages();
            PackedContainer newSolution = null;
            foreach (Container container in smallerContainers)
            {
                // Each trial works on a fresh clone, so one candidate's packing cannot drain the
                // packages seen by the next.
                PackageList unpackedPackages = packages.Clone();
                if (solver.Packages.TotalNumber > 0)
                {
                    unpackedPackages.AddQuantities(solver.Packages);
                }

                PackedContainer alternative = solver.PackIntoContainer(container, unpackedPackages);
                // The test is ">=" rather than "==" because a candidate may also take up some of
                // the still-unpacked packages added above.
                if (alternative != null && alternative.Blocks.ExpandPackages().TotalNumber >= packages.TotalNumber)
                {
                    newSolution = alternative;
                    break;
                }
            }

            if (newSolution != null)
            {
                // The old container is undone in full before the replacement is recorded: it
                // leaves the list, its packages return to the pool, and its type regains one unit
                // of stock.
                solver.PackedContainers.Remove(lastSolution);
                solver.Packages.AddQuantities(lastSolution.PackedPackages);

                // add container counts
                solver.Containers.Single(c => c.ID.Equals(lastSolution.Container.ID)).Quantity += 1;

                solver.RecordPackedContainer(newSolution, false);
            }
        }

        /// <summary>
        /// Sorts the given list ascending in place, which reorders solver.Containers. It keeps only
        /// the types met before the packed container's own type that still have stock and whose
        /// available capacity exceeds the packed content volume. Example: with sorted types A, B, C
        /// and the last container on C, the scan checks A and B and stops at C.
        /// </summary>
        private ContainerList GetSmallerContainers(PackedContainer packedContainer, ContainerList containers)
        {
            ContainerList smallerContainers = new ContainerList();
            containers.SortAscending();
            foreach (Container container in containers)
            {
                if (container.Equals(packedContainer.Container))
                {
                    break;
                }

                if (container.Quantity > 0 && container.AvailableVolume.Capacity > packedContainer.ContentVolume)
                {
                    smallerContainers.Add(container);
                }
            }

            return smallerContainers;
        }

        /// <summary>
        /// 最後兩櫃若可改用容量較小的兩櫃裝載，則以小櫃取代
        /// </summary>
        private void AdjustingPackedInfoByCase5(AbstractSolver solver)
        {
            // get left over boxes
            PackageList leftOverBoxes = solver.Packages.Clone();

            // The boxes to re-pack are the unpacked packages plus the contents of the last two
            // containers. Both of their types get one unit of stock back here, and this is
            // reverted below if no better pair is found.
            PackedContainer lastNewContainer = solver.PackedContainers[solver.PackedContainers.Count - 1];
            PackedContainer secondlastNewContainer = solver.PackedContainers[solver.PackedContainers.Count - 2];

            Container originLastContainer = solver.Containers.Single(c => c.ID.Equals(lastNewContainer.Container.ID));
            Container originSecondlastContainer = solver.Containers.Single(c => c.ID.Equals(secondlastNewContainer.Container.ID));

            leftOverBoxes.AddQuantities(lastNewContainer.Blocks.ExpandPackages());
            leftOverBoxes.AddQuantities(secondlastNewContainer.Blocks.ExpandPackages());

            // add container counts
            originLastContainer.Quantity += 1;
            originSecondlastContainer.Quantity += 1;
            // End of container counts

            PackedContainerList betterResult = new PackedContainerList();
            float totalVolume = leftOverBoxes.TotalVolume;
            // A pair must hold at least the total box volume and be strictly smaller than the
            // current bound. Example: originals of 60 and 30 give a bound of 90, so with 50 in
            // boxes a 30+30 pair qualifies. After a success the bound drops to 60.
            float maximumOriginVolume = lastNewContainer.Container.ValidCapacity + secondlastNewContainer.Container.ValidCapacity;

            // find two combinations from available containers
            ContainerList containers = solver.Containers;
            containers.SortDescending();
            // The list is sorted descending, so i starts at the smallest type. Because j runs from
            // i down to 0, each unordered pair is tried once, including a type paired with itself.
            for (int i = containers.Count - 1; i >= 0; i--)
            {
                if (containers[i].Quantity <= 0)
                {
                    continue;
                }

                for (int j = i; j >= 0; j--)
                {
                    if (containers[j].Quantity <= 0)
                    {
                        continue;
                    }

                    Container secondContainer = containers[i].Clone();
                    Container firstContainer = containers[j].Clone();
                    if (firstContainer.ValidCapacity + secondContainer.ValidCapacity >= totalVolume && firstContainer.ValidCapacity + secondContainer.ValidCapacity <= maximumOriginVolume - 1e-05f)
                    {
                        firstContainer.Quantity = 1;
                        secondContainer.Quantity = 1;

                        ContainerList containerList = new ContainerList();
                        containerList.Add(firstContainer);

                        // When both picks are the same type, one entry with quantity 2 is used.
                        // The pair is skipped if that type has fewer than 2 in stock.
                        if (firstContainer.ID.Equals(secondContainer.ID))
                        {
                            firstContainer.Quantity += 1;
                            if (firstContainer.Quantity > containers[i].Quantity)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            containerList.Add(secondContainer);
                        }

                        PackageList unpackedPackages = leftOverBoxes.Clone();
                        // A separate solver packs only this pair, so the real solver's state is
                        // not touched by the trial.
                        AbstractSolver candidateSolver = GetPackingMethod(solver, unpackedPackages, containerList);
                        candidateSolver.Pack();
                        PackedContainerList newCandidate = candidateSolver.PackedContainers;

                        // A pair is accepted only if every left-over box is packed into it.
                        if (newCandidate.Sum(c => c.Blocks.TotalNumber) == leftOverBoxes.TotalNumber)
                        {
                            // Tightening the bound means any later accepted pair must have less
                            // combined capacity than this one.
                            maximumOriginVolume = firstContainer.ValidCapacity + secondContainer.ValidCapacity;
                            betterResult = newCandidate;
                        }
                    }
                }
            }
            // The two old containers are removed, and their contents return to the pool before the
            // better pair is recorded.
            if (betterResult.Count > 0)
            {
                solver.PackedContainers.Remove(lastNewContainer);
                solver.PackedContainers.Remove(secondlastNewContainer);

                solver.Packages.AddQuantities(lastNewContainer.Blocks.ExpandPackages());
                solver.Packages.AddQuantities(secondlastNewContainer.Blocks.ExpandPackages());

                betterResult.ForEach(c => solver.RecordPackedContainer(c, false));
            }
            else
            {
                // No smaller pair packed everything, so the stock returned earlier is taken back.
                originLastContainer.Quantity -= 1;
                originSecondlastContainer.Quantity -= 1;
            }
        }

        /// <summary>
        /// Builds a solver of the same kind over only the given packages and containers. A
        /// LayeredPacker keeps its interim boxes and loading option and gets a cloned container
        /// list.
        /// </summary>
        private AbstractSolver GetPackingMethod(AbstractSolver solver, PackageList unpackedPackages, ContainerList containers)
        {

            if (!(solver is LayeredPacker))
            {
                return new AbstractSolver(unpackedPackages, containers, new SequentialPlanner(), null, solver.Option);
            }
            else
            {
                LayeredPacker layeredPacker = solver as LayeredPacker;
                return new LayeredPacker(unpackedPackages, layeredPacker.InterimBoxes, containers.Clone(), null, new SequentialPlanner(), new PalletLoadPlanner(), solver.Option, layeredPacker.GetLoadingOption(), null);
            }
        }

        /// <summary>
        /// Types are tried largest first, each packing every available package. The first
        /// successful pack sets a target per container: ceil(remaining volume / packed volume)
        /// containers, with the remaining volume divided evenly among them. Example: 100 remaining
        /// and 40 packed gives ceil(2.5) = 3 containers, for a target of about 33.3 each. Types
        /// whose capacity is below the target are skipped.
        /// </summary>
        private PackedContainer LetAreaUtilizeSloping_FindCase(AbstractSolver solver)
        {
            int smallestCount = 0; float smallestVolume = 0.0f;
            PackedContainerList tempResult = new PackedContainerList();
            ContainerList containers = solver.Containers;
            // This sorts solver.Containers in place, which changes the order that later steps see.
            containers.SortDescending();

            foreach (Container container in containers)
            {
                if (container.Quantity < 1 || container.ValidCapacity < smallestVolume)
                {
                    continue;
                }

                PackageList unpackedPackages = solver.Packages.GetAvailablePackages().Clone();
                PackedContainer packedContainer = solver.PackIntoContainer(container, unpackedPackages);
                if (tempResult.Count == 0 && packedContainer != null && packedContainer.Blocks.TotalNumber > 0)
                {
                    float left_volume = solver.Packages.TotalVolume;
                    float packed_volume_of_smallest_box = packedContainer.Blocks.ExpandPackages().TotalVolume;
                    smallestCount = (int)Math.Ceiling(left_volume / packed_volume_of_smallest_box);
                    smallestVolume = left_volume / smallestCount;
                    tempResult.Add(packedContainer);
                }
                else if (packedContainer != null && (packedContainer.Blocks.TotalValidVolume + 0.0001f >= smallestVolume))
                {
                    tempResult.Add(packedContainer);
                    // Once a later packing is kept, the target rises to that packing's content
                    // volume, so any further candidate must pack at least as much.
                    smallestVolume = packedContainer.ContentVolume;
                }
            }

            if (tempResult.Count == 0)
            {
                return null;
            }
            else
            {
                // Whichever kept packing SortByVolumeRate places first is returned.
                tempResult.SortByVolumeRate();
                return tempResult[0];
            }
        }
    }
}
