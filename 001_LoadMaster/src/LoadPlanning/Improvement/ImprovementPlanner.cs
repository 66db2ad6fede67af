/*
 * Builds a container plan by repeatedly packing the remaining packages into whichever available
 * container gives the lowest cost per packed volume, then tries to lower the cost of the end of
 * that plan. The end step pairs the last packed container with an earlier one. It first looks for
 * one cheaper container that takes all their packages, then for a cheaper pair of containers.
 * Container Quantity acts as the shared stock count: it is raised here when a packed container is
 * given up, and lowered again when the pair step takes a replacement. Packed containers present
 * before the run are set aside and appended after the new ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using Reporting;

namespace LoadPlanning.Improvement
{
     class ImprovementPlanner : IReportWriter
    {
        public void WriteReport(AbstractSolver c)
        {
            c.PreferUnitLoad();

            // Packed containers already on the solver are held aside so the loop and both
            // replacement steps work only on containers packed in this run; they are appended
            // again at the end.
            PackedContainerList result = c.PackedContainers;

            c.PackedContainers = new PackedContainerList();
            // Each pass packs one container; the loop ends when no packages remain or the best
            // candidate is null or holds no blocks.
            while (true)
            {
                if (c.Packages.TotalNumber == 0)
                    break;

                PackedContainer cs = FindMinCvlPackedContainer(c);
                if (cs == null || cs.Blocks.TotalNumber <= 0)
                    break;
                c.RecordPackedContainer(cs, true);
            }

            // Both steps need at least two packed containers, since they always replace the last
            // one together with an earlier one.
            if (c.PackedContainers.Count > 1)
                ReplacePnWithNB(c);

            if (c.PackedContainers.Count > 1)
                ReplaceNBWithNN(c);


            if (result != null && result.Count > 0)
                c.PackedContainers.AddRange(result);
        }

        private void ReplaceNBWithNN(AbstractSolver c)
        {
            PackedContainerList list = c.PackedContainers;
            List<PackedContainer> packList = new List<PackedContainer>();
            List<PackedContainer> packReplaceList = new List<PackedContainer>();
            float rest = 0;
            
            if (list.Count >= 2)
            {
                // Partners are tried from the second-last container backwards; the second-last is
                // always tried, earlier ones only while sameMin holds with the last container, and
                // the scan stops at the first that fails.
                for (int j = list.Count - 2; j >= 0; j--)
                {

                    PackedContainerList packedList = new PackedContainerList();

                    packedList.Add(list[list.Count - 1]);

                    if (j < list.Count - 2 && !sameMin(list[j], list[list.Count - 1]))
                        break;                 
                
                    packedList.Add(list[j]);

                    List<PackedContainer> repPackList = FindReplacementPair(packedList, c);
                    if (repPackList != null && repPackList.Count > 0)
                    {
                        // Saving of the swap, e.g. old 10 + 8 = 18 and replacement 7 + 9 = 16 give
                        // 2; since rest starts at 0, only a strictly cheaper pair is kept, and the
                        // largest saving wins.
                        float a = packedList.Sum(r => r.Container.Cost) -repPackList.Sum(r => r.Container.Cost);
                        if (a > rest)
                        {
                            rest = a;
                            packList = packedList;
                            packReplaceList = repPackList;
                        }
                    }
                }
            }

            //替换
            if (packReplaceList != null && packReplaceList.Count > 0)
            {
                // The old pair goes back to stock and the new pair is taken from stock; list is
                // the same object as c.PackedContainers, so the new pair is added to the plan
                // directly, after the remaining containers.
                packList.ForEach(r => c.PackedContainers.Remove(r));
                foreach (PackedContainer p in packList)
                    c.Containers.Single(r => r.ID.Equals(p.Container.ID)).Quantity += 1;
                packReplaceList.ForEach(r => list.Add(r));
                packReplaceList.ForEach(r => c.Containers.Single(cr => cr.ID.Equals(r.Container.ID)).Quantity -= 1);
            }
        }

        /// <summary>
        /// Searches ordered pairs of in-stock containers, by ascending max load, for two that
        /// together fit every package of packedList; returns the first pair that leaves no package
        /// unpacked, or null.
        /// </summary>
        private List<PackedContainer> FindReplacementPair(PackedContainerList packedList, AbstractSolver c)
        {
            PackageList packToPack = c.FlattenPackages(packedList);

            float totalVolume = packToPack.TotalVolume;
            float totalLoad = packToPack.TotalWeight;
            float totalCost = packedList.TotalCost;

            ContainerList list = c.Containers;
            list.SortByMaxLoadAscend();

            // The containers being replaced count as available again for this search.
            foreach (PackedContainer p in packedList)
                list.Single(r => r.ID.Equals(p.Container.ID)).Quantity += 1;

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Quantity > 0)
                {
                    for (int j = 0; j < list.Count; j++)
                    {
                        if (list[j].Quantity > 0)
                        {
                            // Once a partner makes the pair cost more than the pair being
                            // replaced, later partners for this i are skipped.
                            if (list[i].Cost + list[j].Cost > totalCost)
                                break;

                            // Pairs whose combined max load or valid capacity is below the package
                            // totals cannot hold everything, so they are not packed.
                            if (list[i].MaxLoad + list[j].MaxLoad < totalLoad || list[i].ValidCapacity + list[j].ValidCapacity < totalVolume)
                                continue;

                            ContainerList containers = new ContainerList();
                            containers.Add(list[i]);
                            containers.Add(list[j]);
                            // PackContainers takes the list by ref, so each candidate packs a
                            // fresh clone of the full package set.
                            PackageList packClone = packToPack.Clone();
                            PackedContainerList packedC = c.PackContainers(ref packClone, containers);
                            if (packClone.TotalNumber == 0)
                                return packedC;
                        }
                    }
                }
            }
             

            return null;
        }

        /// <summary>
        /// Packs a clone of the remaining packages into every in-stock container and returns the
        /// packing with the lowest cost per packed volume, or null when none packs anything; on a
        /// tie the earlier one in SortByMCCap order is kept.
        /// </summary>
        private PackedContainer FindMinCvlPackedContainer(AbstractSolver c)
        {
            ContainerList list = c.Containers;
            list.SortByMCCap();

            float min = float.MaxValue;
            float m = 0;
            PackedContainer packedContainer = null;
            foreach (Container con in list)
            {
                // Skips a container whose cost per valid capacity is already above the best found,
                // e.g. best 2.0 and cost 100 over capacity 40 gives 2.5.
                if (con.Quantity > 0 && !(con.Cost / con.ValidCapacity > min))
                {
                    PackageList pl = c.Packages.Clone();
                    PackedContainer p = c.PackIntoContainer(con, pl);
                    if (p != null && p.Blocks != null && p.Blocks.TotalNumber > 0)
                    {
                        m = p.Cost/p.Blocks.TotalVolume;
                        if (m < min)
                        {
                            min = m;
                            packedContainer = p;
                        }
                    }
                }
            }
            
            return packedContainer;
        }
        

        /// <summary>
        /// Same partner scan as ReplaceNBWithNN, but replaces the two containers with a single one
        /// from FindSingleReplacement, keeping the largest saving.
        /// </summary>
        private void ReplacePnWithNB(AbstractSolver c)
        {
            PackedContainerList list = c.PackedContainers;
            List<PackedContainer> packList = new List<PackedContainer>();
            PackedContainer packReplace = null;
            float rest = 0;

            if (list.Count >= 2)
            {               

                for (int j = list.Count - 2; j >= 0; j--)
                {
                    PackedContainerList packedList = new PackedContainerList();

                    packedList.Add(list[list.Count-1]);

                    if (j < list.Count - 2 && !sameMin(list[j], list[list.Count - 1]))
                        break;

                    packedList.Add(list[j]);

                    PackedContainer repPack = FindSingleReplacement(packedList, c);
                    if (repPack != null)
                    {
                        float a = packedList.TotalCost- repPack.Cost;
                        if (a > rest)
                        {
                            rest = a;
                            packList = packedList;
                            packReplace = repPack;
                            
                        }
                    }
                }

            }

            //替换
            if (packReplace != null)
            {       
                // Unlike the pair step, the old containers' packages are returned to c.Packages,
                // and the replacement is recorded through RecordPackedContainer, here with false
                // instead of true.
                foreach (PackedContainer p in packList)
                {
                    c.Containers.Single(r => r.ID.Equals(p.Container.ID)).Quantity += 1;
                    c.Packages.AddQuantities(p.Blocks.ExpandPackages());                    
                    c.PackedContainers.Remove(p);                   
                }
                c.RecordPackedContainer(packReplace, false);
            }
        }


        /// <summary>
        /// True only when all of b's packages share one order value and that value is a's lowest
        /// order; e.g. a spanning orders 2 to 5 and b holding only order 2 gives true.
        /// </summary>
        private bool sameMin(PackedContainer a, PackedContainer b)
        {
            int minA = a.Blocks.ExpandPackages().MinOrder;
            int maxB = b.Blocks.ExpandPackages().MaxOrder;
            int minB = b.Blocks.ExpandPackages().MinOrder;

            if (minA == maxB && maxB == minB)
                return true;
            return false;
        }

        /// <summary>
        /// Returns the packing, among in-stock containers by ascending max volume, that takes all
        /// of packedList's available packages at the largest saving over the pair's cost, or null.
        /// </summary>
        private PackedContainer FindSingleReplacement(PackedContainerList packedList, AbstractSolver c)
        {

            PackageList packToPack = c.FlattenPackages(packedList);

            float totalVolume = packToPack.TotalVolume;
            float totalCost = packedList.TotalCost;

            ContainerList list = c.Containers;
            list.SortByMaxVolumesAscend();

            // The pair's own containers count as available during the search and are taken back
            // from stock before returning.
            foreach (PackedContainer p in packedList)
                list.Single(r => r.ID.Equals(p.Container.ID)).Quantity += 1;

            PackedContainer ret = null;
            float max = 0f;
            foreach (Container con in list)
            {
                // A candidate must hold the total volume and cost no more than the pair; the
                // 0.00001 tolerance lets float rounding pass an equal cost, though an equal cost
                // still gives no saving below.
                if (con.Quantity > 0 && !(con.ValidCapacity < totalVolume) && !(con.Cost > (totalCost+0.00001f)))
                {
                    PackageList containerClone = packToPack.GetAvailablePackages().Clone();
                    PackedContainer packedC = c.PackIntoContainer(con, containerClone);
                    if (packedC == null)
                        continue;

                    // Subtracting what was packed shows whether anything is left; only a container
                    // that takes everything is kept, e.g. pair cost 18 and container cost 15 gives
                    // saving 3.
                    containerClone.SubtractQuantities(packedC.Blocks.ExpandPackages());
                    if (containerClone.TotalNumber<=0 && (totalCost-con.Cost)>max)
                    {
                        max = totalCost - con.Cost;
                        ret = packedC;
                    }
                }
            }

            foreach (PackedContainer p in packedList)
                list.Single(r => r.ID.Equals(p.Container.ID)).Quantity -= 1;

            return ret;
        }
    }
}
