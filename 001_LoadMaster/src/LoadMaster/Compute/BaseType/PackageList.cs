namespace LoadMaster.Compute.BaseType
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using ContainerPacking;
    using PalletPacking;

    /// <summary>
    /// Represents a list of Package instances and provides methods for manipulating and comparing these packages.
    /// </summary>
    public class PackageList : List<Package>
    {
        /// <summary>
        /// Initializes a new, empty instance of the <see cref="PackageList"/> class.
        /// </summary>
        public PackageList()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PackageList"/> class using an existing IEnumerable containing Package instances.
        /// </summary>
        /// <param name="sameGroup">An existing IEnumerable containing Package instances.</param>
        public PackageList(IEnumerable<Package> sameGroup)
        {
            // Count() enumerates the source once before AddRange enumerates it again. A null
            // argument throws ArgumentNullException.
            if (sameGroup.Count() > 0)
            {
                this.AddRange(sameGroup);
            }
        }

        /// <summary>
        /// Gets the minimum number in the PackSequence of all the Packages having nonzero quantities in this PackageList.
        /// </summary>
        public int MinOrder
        {
            get
            {
                // The start value is (1 << 30) - 1, and it is returned unchanged when no package
                // has a positive quantity. Loops such as FirstAvailablePackage then run zero
                // times.
                int minOrder = 1073741823;
                foreach (Package package in this)
                {
                    if (package.Quantity > 0)
                    {
                        minOrder = Math.Min(minOrder, package.PackSequence);
                    }
                }

                return minOrder;
            }
        }

        /// <summary>
        /// Gets the maximum number in the PackSequence of all the Packages having nonzero quantities in this PackageList.
        /// </summary>
        public int MaxOrder
        {
            get
            {
                // The start value is -(1 << 30), and it is returned when no package has a positive
                // quantity. It is always below MinOrder's empty start value, so descending loops
                // over the range do nothing.
                int maxOrder = -1073741824;
                foreach (Package package in this)
                {
                    if (package.Quantity > 0)
                    {
                        maxOrder = Math.Max(maxOrder, package.PackSequence);
                    }
                }

                return maxOrder;
            }
        }

        /// <summary>
        /// Gets the minimum weight per unit for all the Packages having more than zero quantities in this PackageList.
        /// </summary>
        public float MinWeightUnit
        {
            get
            {
                // A list with no positive quantities, or with all unit weights at 10000 or more,
                // returns 10000.
                float minWeightUnit = 10000;
                foreach (Package package in this)
                {
                    if (package.Quantity > 0 && package.Weight < minWeightUnit)
                    {
                        minWeightUnit = package.Weight;
                    }
                }

                return minWeightUnit;
            }
        }

        /// <summary>
        /// Gets the total weight of packages in this package list calculated by multiplying weight per unit and quantity
        /// </summary>
        public float TotalWeight
        {
            get
            {
                float totalWeight = 0;
                foreach (Package package in this)
                {
                    totalWeight += package.Weight * package.Quantity;
                }

                return totalWeight;
            }
        }

        /// <summary>
        /// Gets the total volume of packages in this package list calculated by multiplying volume per unit and quantity
        /// </summary>
        public float TotalVolume
        {
            get
            {
                float totalVolume = 0;
                foreach (Package package in this)
                {
                    totalVolume += package.Volume * package.Quantity;
                }

                return totalVolume;
            }
        }

        /// <summary>
        /// Gets the total area of packages in this package list calculated by multiplying area per unit and quantity
        /// </summary>
        public float TotalArea
        {
            get
            {
                float totalArea = 0;
                foreach (Package package in this)
                {
                    totalArea += package.Width * package.Length * package.Quantity;
                }

                return totalArea;
            }

        }

        /// <summary>
        /// Gets the sum of quantities of the packages in this package list
        /// </summary>
        public int TotalNumber
        {
            get
            {
                int totalNumber = 0;
                foreach (Package package in this)
                {
                    totalNumber += package.Quantity;
                }

                return totalNumber;
            }
        }

        /// <summary>
        /// Gets the combined name of the packages existing in this list. The names are connected by " and "
        /// </summary>
        public string CombineName
        {
            get
            {
                string combineName = string.Empty;
                if (this.Count > 0)
                {
                    for (int i = 0; i < this.Count - 1; i++)
                    {
                        combineName += this[i].Name;
                        combineName += " and ";
                    }

                    combineName += this[Count - 1].Name;
                }

                return combineName;
            }
        }

        /// <summary>
        /// Gets the largest dimension of the packages in this list
        /// </summary>
        public float MaxDimention
        {
            get
            {
                float maxDimension = 0;
                foreach (Package package in this)
                {
                    maxDimension = Math.Max(package.MaxDimention, maxDimension);
                }

                return maxDimension;
            }
        }

        /// <summary>
        /// Gets the first package having nonzero quantity within the highest order
        /// </summary>
        public Package FirstAvailablePackage
        {
            get
            {
                int maxOrder = this.MaxOrder;
                int minOrder = this.MinOrder;
                // The scan runs from the highest sequence downward and returns the first positive
                // package in list order within that sequence. Each sequence value costs one pass
                // over the list.
                for (int i = maxOrder; i >= minOrder; i--)
                {
                    foreach (Package package in this)
                    {
                        if (package.PackSequence == i && package.Quantity > 0)
                        {
                            return package;
                        }
                    }
                }

                return null;
            }
        }

        #region Freight Only

        /// <summary>
        /// Returns the average dimension of the packages in this PackageList, equal to the sum of length, width and height of all packages divided by 3 times the count of packages.
        /// </summary>
        public float AverageDimention
        {
            get
            {
                float averageDimention = 0;
                foreach (Package package in this)
                {
                    averageDimention += package.Length;
                    averageDimention += package.Width;
                    averageDimention += package.Height;
                }

                // An empty list gives 0 / 0, which for float is NaN rather than an exception.
                return averageDimention / (3 * this.Count);
            }
        }
        #endregion

        #region Container and Freight

        /// <summary>
        /// Gets a value indicating whether all the existing Packages in this PackageList have the same load-bearing level
        /// </summary>
        public bool SameLoadingBearingLevel
        {
            get
            {
                // -1 marks "no level seen yet". Packages with zero quantity are ignored, so an
                // empty list, or one holding only zero-quantity packages, returns true.
                int level = -1;
                foreach (Package package in this)
                {
                    if (package.Quantity > 0)
                    {
                        if (level == -1)
                        {
                            level = package.LoadBearingLevel;
                        }
                        else
                        {
                            if (package.LoadBearingLevel != level)
                            {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
        }
        #endregion

        #region Dimensions

        /// <summary>
        /// Gets the minimum dimension of the packages with nonzero quantities.
        /// </summary>
        /// <returns>Minimum dimension</returns>
        internal float MinMinDimention()
        {
            // 100000 is returned when no package has a positive quantity.
            float minDimension = 100000;
            foreach (Package package in this)
            {
                if (package.Quantity > 0)
                {
                    minDimension = Math.Min(package.MinDimention, minDimension);
                }
            }

            return minDimension;
        }
        #endregion

        /// <summary>
        /// Gets the highest packing priority of the packages with nonzero quantities in this PackageList
        /// </summary>
        public int HighestPriority
        {
            get
            {
                // A lower PackPriority number counts as the higher priority. Int32.MaxValue is
                // returned when nothing is in stock.
                int highestPriority = Int32.MaxValue;
                foreach (Package package in this)
                {
                    if (package.Quantity > 0)
                    {
                        highestPriority = Math.Min(highestPriority, package.PackPriority);
                    }
                }

                return highestPriority;
            }
        }

        /// <summary>
        /// Returns a value indicating whether all packages in this PackageList are either cube or cuboid, not cylinder
        /// </summary>
        /// <returns>True if all the packages in this PackageList are either cube or cuboid, not cylinder. False otherwise.</returns>
        internal bool HasNoCylinder()
        {
            foreach (Package package in this)
            {
                if (package.Quantity > 0 && package.Shape == ShapeType.Cylinder)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns a value indicating whether all packages in this PackageList are not cubes
        /// </summary>
        /// <returns>True if all the packages in this PackageList are either cuboid or cylinder, not cube. False otherwise.</returns>
        internal bool HasNoDefaultShape()
        {
            foreach (Package package in this)
            {
                if (package.Quantity > 0 && package.Shape == ShapeType.Cube)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Subtracts the quantities of another PackageList from the existing packages in this PackageList
        /// </summary>
        /// <param name="packageList">Another PackageList whose quantities are subtracted</param>
        internal void SubtractQuantities(PackageList packageList)
        {
            foreach (Package package in packageList)
            {
                // IndexOf uses the equality that Package defines, so a match depends on
                // Package.Equals rather than on reference identity. Quantities can go below zero,
                // because nothing is clamped.
                int index = this.IndexOf(package);
                if (index >= 0)
                {
                    this[index].Quantity -= package.Quantity;
                }
            }
        }

        /// <summary>
        /// Subtracts the quantities of another PackageList, multiplied by a ratio, from the existing packages in this PackageList
        /// </summary>
        /// <param name="packageList">Another PackageList whose quantities are subtracted</param>
        /// <param name="coefficient">Coefficient of another PackageList</param>
        internal void SubtractScaledQuantities(PackageList packageList, int coefficient)
        {
            foreach (Package package in packageList)
            {
                int index = this.IndexOf(package);
                if (index >= 0)
                {
                    this[index].Quantity -= package.Quantity * coefficient;
                }
            }
        }

        /// <summary>
        /// Merges existing quantities of packages in this PackageList given another PackageList
        /// </summary>
        /// <param name="packageList">Another PackageList that will merge with this PackageList</param>
        internal void AddQuantities(PackageList packageList)
        {
            foreach (Package package in packageList)
            {
                int index = this.IndexOf(package);
                if (index >= 0)
                {
                    // An instance that this list already holds is not added to itself again.
                    if (!ReferenceEquals(this[index], package))
                        this[index].Quantity += package.Quantity;
                }
                else
                {
                    // The given package instance is stored as it is, so this list and the source
                    // list share that object and its later quantity changes.
                    this.Add(package);
                }
            }
        }

        /// <summary>
        /// Merges exiting quantities of packages given a package.
        /// </summary>
        /// <param name="package">Another package which will merge with packages in this PackageList.</param>
        internal void AddPackage(Package package)
        {
            int index = this.IndexOf(package);
            if (index >= 0)
            {
                this[index].Quantity += package.Quantity;
            }
            else
            {
                this.Add(package);
            }
        }

        /// <summary>
        /// Merges the quantity of a package, multiplied by a ratio, into this PackageList
        /// </summary>
        /// <param name="package">Another package which will merge with packages in this PackageList.</param>
        /// <param name="coefficient">Coefficient of another package which will be timed before merging</param>
        internal void AddPackageScaled(Package package, int coefficient)
        {
            int index = this.IndexOf(package);
            if (index >= 0)
            {
                this[index].Quantity += package.Quantity * coefficient;
            }
            else
            {
                // A clone is added and its Quantity is scaled, so the caller's instance is not
                // changed, as in MergeScaledPackages.
                Package newPackage = package.Clone();
                newPackage.Quantity *= coefficient;
                this.Add(newPackage);
            }
        }

        /// <summary>
        /// Gets the packages in this PackageList within the given order number
        /// </summary>
        /// <param name="order">Given order number</param>
        /// <returns>A filtered PackageList having their order number equal to the order number given</returns>
        internal PackageList GetPackagesBySequence(int order)
        {
            PackageList filteredListExacPack = new PackageList();
            foreach (Package package in this)
            {
                if (package.PackSequence == order && package.Quantity > 0)
                {
                    filteredListExacPack.Add(package);
                }
            }

            return filteredListExacPack;
        }

        #region Method

        /// <summary>
        /// Returns a deep clone of this PackageList, changes made to the cloned version will not change the original one
        /// </summary>
        /// <returns>A deep clone of this PackageList</returns>
        public PackageList Clone()
        {
            PackageList clonedList = new PackageList();
            foreach (Package package in this)
            {
                clonedList.Add(package.Clone());
            }

            return clonedList;
        }

        /// <summary>
        /// Sorts the packages in this PackageList to make the packages with the highest packing sequence and largest volume at the front of the list
        /// </summary>
        internal void SortBySequenceAndSize()
        {
            foreach (Package package in this)
            {
                package.SortKey = -package.PackSequence * 100000000000000D - Math.Max(package.Length, Math.Max(package.Width, package.Height)) * 1000000D - package.TotalVolume;

                // Subtracting 1e11 moves bottom-only packages ahead of other packages in the same
                // sequence. This stays below the 1e14 sequence step, so a higher sequence still
                // comes first.
                if (package.BottomOnly)
                {
                    package.SortKey += -100000000000F;
                }
            }

            this.Sort();
        }

        /// <summary>
        /// Sorts the packages in this PackageList to make the packages with the highest packing sequence and largest volume at the front of the list.
        /// </summary>
        internal void SortBySequenceAndVolume()
        {
            foreach (Package package in this)
            {
                package.SortKey = -package.PackSequence * 10000000000F - package.Volume * 1000000F
                                - package.TotalVolume;
            }

            this.Sort();
        }

        /// <summary>
        /// Sorts the packages in this PackageList to make the packages with the largest volume at the front of the list
        /// </summary>
        internal void OrderByTotalVolumeDesc()
        {
            foreach (Package package in this)
            {
                package.SortKey = -package.TotalVolume - package.PackSequence * 1000000F;
            }

            this.Sort();
        }

        /// <summary>
        /// Sorts the packages in this PackageList to make the packages with the same packing sequence grouped together, higher packing sequence behind
        /// </summary>
        internal void SortBySequence()
        {
            foreach (Package package in this)
            {
                package.SortKey = package.PackSequence;
            }

            this.Sort();
        }

        /// <summary>
        /// Sorts the packages in this PackageList to make the packages with the highest packing sequence and largest DWL ratio at the front of the list
        /// </summary>
        internal void OrderByDensityPackSequenceDesc()
        {
            foreach (Package package in this)
            {
                package.SortKey = -package.Weight / package.Volume - package.PackSequence * 10000000000F;
            }

            this.Sort();
        }

        /// <summary>
        /// Sorts the packages in this PackageList to make the packages with the highest packing sequence and heaviest weight at the front of the list
        /// </summary>
        internal void SortByWeight()
        {
            foreach (Package package in this)
            {
                package.SortKey = -package.Weight - package.PackSequence * 10000000000F;
            }

            this.Sort();
        }

        /// <summary>
        /// Sorts the packages in this PackageList to make the packages with highest packing sequence and longest height at the front of the list
        /// </summary>
        internal void SortByHeight()
        {
            foreach (Package package in this)
            {
                package.SortKey = -package.Height - package.PackSequence * 10000000000F;
            }

            this.Sort();
        }

        /// <summary>
        /// Sorts the packages in this PackageList to make the packages with highest packing sequence longest height and longest length at the front of the list
        /// </summary>
        internal void SortByLengthAndHeight()
        {
            foreach (Package package in this)
            {
                package.SortKey = -package.Length * 100000F - package.Height - package.PackSequence * 10000000000F;
            }

            this.Sort();
        }

        /// <summary>
        /// Sorts the packages in this PackageList by packing sequence and by the volume of the block each package can build on the base
        /// </summary>
        /// <param name="baseVolume">Container/Van Volume</param>
        /// <param name="gapRatio">Gap ratio</param>
        internal void SortByBlockVolume(Volume baseVolume, float gapRatio)
        {
            foreach (Package package in this)
            {
                PackageList oneLevelDistribution = new PackageList();

                // (1 << 30) - 1 units, so that the space and not the quantity limits the block.
                Package expandedPackage = package.Clone();
                expandedPackage.Quantity = 1073741823;

                // A single clone with a quantity of (1 << 30) - 1 is packed, so the block measures
                // how well this package shape fills the space. The real quantity is not used.
                oneLevelDistribution.Add(expandedPackage);

                // The base is raised by the highest ZEnd among the remaining volumes, so blocks
                // are packed above the space that is already taken. When nothing remains, the base
                // keeps its ZPos.
                VolumeList remainingSpace = PackingContext.GetOverlappingPreOccupiedVolumes(baseVolume);

                Volume lowerHalf = baseVolume.Clone();
                if (remainingSpace.Count > 0)
                {
                    lowerHalf.ZPos += remainingSpace.Max(rV => rV.ZEnd) - baseVolume.ZPos;
                }

                // The result feeds the sort key only. The packed blocks are not kept.
                BlockList generatedBlocks = BlockPacker.PackVolume(lowerHalf, oneLevelDistribution, gapRatio, 7);

                package.SortKey = generatedBlocks.TotalVolume / baseVolume.Capacity - package.PackSequence * 10000000000F;
            }

            this.Sort();
        }

        /// <summary>
        /// Returns how many complete sets of the given PackageList this PackageList holds
        /// </summary>
        /// <param name="packageList">Given additional PackageList</param>
        /// <returns>The number of complete sets</returns>
        internal int CountFittingSets(PackageList packageList)
        {
            // The start value of 1000000 is also returned when the divider list is empty.
            int result = 1000000;
            foreach (Package package in packageList)
            {
                int index = IndexOf(package);

                // When package is not found in this PackageList the packages in this PackageList cannot be divided into the group
                if (index < 0)
                {
                    result = 0;
                    break;
                }

                // Integer division rounds down. For example, a holding of 7 against a set of 3
                // gives 2 complete sets. A divider package with quantity 0 throws
                // DivideByZeroException.
                result = Math.Min(result, this[index].Quantity / package.Quantity);
            }

            return result;
        }

        /// <summary>
        /// Splits this PackageList into the largest packages and the remaining ones
        /// </summary>
        /// <param name="material">Packages whose volume is close to the largest one</param>
        /// <param name="supplement">The remaining packages</param>
        internal void Unmaterial(PackageList material, PackageList supplement)
        {
            if (this.Count <= 1)
            {
                return;    
            }

            // This sorts the list itself, so Unmaterial reorders this PackageList as a side
            // effect.
            this.SortBySequenceAndVolume();

            // This list must have at least two packages here, and material is expected to start
            // empty, because material[0] is used as the largest package.
            material.Add(this[0]);

            for (int i = 1; i < this.Count; i++)
            {
                Package package = this[i];

                // The run stops at the first package at or below 80% of the largest unit volume.
                // For example, if the largest is 10, then 8.1 joins but 8.0 ends the run. Later
                // packages go to supplement even if they are large.
                if (package.Volume > material[0].Volume * 0.8F)
                {
                    material.Add(package);
                }
                else
                {
                    break;
                }
            }

            // Starting at material.Count assumes material was empty on entry, so that its count
            // equals the number of leading packages taken.
            for (int i = material.Count; i < this.Count; i++)
            {
                supplement.Add(this[i]);
            }
        }

        /// <summary>
        /// Gets the list of packages with non-zero quantities in this PackageList
        /// </summary>
        /// <returns>A filtered list of packages with non-zero quantities</returns>
        internal PackageList GetAvailablePackages()
        {
            PackageList created = new PackageList();
            foreach (Package package in this)
            {
                if (package.Quantity > 0)
                {
                    created.Add(package);
                }
            }

            return created;
        }

        /// <summary>
        /// Returns how many complete sets of the divider the divided PackageList holds
        /// </summary>
        /// <param name="beDivided">PackageList to be divided</param>
        /// <param name="divider">PackageList used as divider</param>
        /// <returns>The number of complete sets, or 0 when a package of the divider is missing</returns>
        internal static int Divide(PackageList beDivided, PackageList divider)
        {
            // This starts at 100000, while CountFittingSets starts at 1000000. An empty divider
            // returns this cap.
            int result = 100000;
            foreach (Package package in divider)
            {
                if (beDivided.IndexOf(package) >= 0)
                {
                    // A divider quantity of 0 throws DivideByZeroException.
                    result = Math.Min(result, beDivided[beDivided.IndexOf(package)].Quantity / package.Quantity);
                }
                else
                {
                    return 0;
                }
            }

            return result;
        }

        /// <summary>
        /// Subtracts the quantities of the given packages, multiplied by a ratio, from the target PackageList
        /// </summary>
        /// <param name="target">PackageList whose quantities are reduced</param>
        /// <param name="packages">Packages whose quantities are subtracted</param>
        /// <param name="coefficient">Coefficient applied to the subtracted quantities</param>
        internal static void SubtractPackages(PackageList target, PackageList packages, int coefficient)
        {
            foreach (Package package in packages)
            {
                int index = target.IndexOf(package);
                if (index >= 0)
                {
                    target[index].Quantity -= package.Quantity * coefficient;
                }
            }
        }

        #endregion

        #region Sequences, sorting and lookup

        /// <summary>
        /// Returns a value indicating whether a package with nonzero quantity has a higher packing sequence than given
        /// </summary>
        /// <param name="order">Given order which is compared with packages in this PackageList</param>
        /// <returns>True if such a package exists, False otherwise</returns>
        internal bool HasSequenceAbove(int order)
        {
            foreach (Package package in this)
            {
                if (package.Quantity > 0 && package.PackSequence > order)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sorts the packages in this PackageList to make the packages with highest load-bearing level and height at the front of the list
        /// </summary>
        internal void SortByLoadBearingLevel()
        {
            foreach (Package package in this)
            {
                package.SortKey = -package.LoadBearingLevel * 1000000F - package.Height;
            }

            this.Sort();
        }

        /// <summary>
        /// Gets the list containing lists of packages' references whose height differs in the range less than certain value
        /// </summary>
        /// <param name="gapHeight">Maximum difference allowed in the height of packages within the same group</param>
        /// <returns>A list containing lists of packages' references</returns>
        internal List<PackageList> GroupByHeight(float gapHeight)
        {
            // This reorders this list in place by sequence and then height. Because sequence
            // dominates, height groups can restart at each sequence.
            this.SortByHeight();

            List<PackageList> sameHeight = new List<PackageList>();

            foreach (Package package in this)
            {
                if (sameHeight.Count <= 0)
                {
                    PackageList tmpGroup = new PackageList();
                    tmpGroup.Add(package);
                    sameHeight.Add(tmpGroup);
                }
                else
                {
                    // This compares against the first, tallest package of the current group, not
                    // the previous one. Every member is therefore within gapHeight of the group
                    // head. The list must already be sorted by height, which the call above does.
                    if (package.Height > sameHeight[sameHeight.Count - 1][0].Height - gapHeight)
                    {
                        sameHeight[sameHeight.Count - 1].Add(package);
                    }
                    else
                    {
                        PackageList tmpGroup = new PackageList();
                        tmpGroup.Add(package);
                        sameHeight.Add(tmpGroup);
                    }
                }
            }

            return sameHeight;
        }

        /// <summary>
        /// Gets a list of packages with nonzero quantities in the nearest order sequence below the given one
        /// </summary>
        /// <param name="begin">Order number below which the packages are searched</param>
        /// <returns>A filtered list of packages with nonzero quantities in the nearest lower order sequence</returns>
        internal PackageList GetPreviousSequencePackages(int begin)
        {
            // MinOrder is recomputed on every step, and the loop stops once begin falls below the
            // lowest in-stock sequence.
            while ((begin = begin - 1) >= this.MinOrder)
            {
                PackageList packagesInOrder = this.GetPackagesBySequence(begin);
                if (packagesInOrder != null && packagesInOrder.Count > 0)
                {
                    return packagesInOrder;
                }
            }

            return new PackageList();
        }

        /// <summary>
        /// Separates containers from non-containers
        /// </summary>
        /// <param name="territory">Container list</param>
        /// <param name="packages">Existing package list</param>
        /// <param name="freightListOnly">Package list that only load to freight</param>
        /// <param name="freightListCombinable">Package list that containerizable and loadable to freight</param>
        internal static void SplitByContainer(ContainerList territory, PackageList packages, out PackageList freightListOnly, out PackageList freightListCombinable)
        {
            freightListOnly = new PackageList();
            freightListCombinable = new PackageList();

            foreach (Package package in packages)
            {
                if (package.CanFitIn(territory))
                {
                    freightListCombinable.Add(package);
                }
                else
                {
                    freightListOnly.Add(package);
                }
            }
        }

        /// <summary>
        /// Merges the given packages, with their quantities multiplied by a ratio, into this PackageList; packages not yet present are added as clones
        /// </summary>
        /// <param name="beMergedInto">Existing packages</param>
        /// <param name="coefficient">Coefficient that is timed with packages to be merged</param>
        internal void MergeScaledPackages(PackageList beMergedInto, int coefficient)
        {
            foreach (Package package in beMergedInto)
            {
                int index = this.IndexOf(package);
                if (index >= 0)
                {
                    this[index].Quantity += package.Quantity * coefficient;
                }
                else
                {
                    Package newPackage = package.Clone();
                    newPackage.Quantity *= coefficient;
                    this.Add(newPackage);
                }
            }
        }

        /// <summary>
        /// Sorts the packages in this PackageList to make the packages with the largest base area and total volume at the front of the list.
        /// </summary>
        internal void SortByArea()
        {
            foreach (Package package in this)
            {
                package.SortKey = -package.Width * package.Length * 1000D - package.TotalVolume;
            }

            this.Sort();
        }

        /// <summary>
        /// Sorts packages in this PackageList by packing sequence, load-bearing level and largest dimension
        /// </summary>
        internal void SortByLoadLevelAndDimention()
        {
            foreach (Package package in this)
            {
                package.SortKey = -package.PackSequence * 10000000000F - package.LoadBearingLevel * 100000F - package.MaxDimention;
            }

            this.Sort();
        }

        /// <summary>
        /// Sorts the packages in this PackageList to make the packages fitting the base(volume) at the front of the list
        /// </summary>
        /// <param name="baseVolume">Van/ContainerVolume</param>
        internal void SortByFit(Volume baseVolume)
        {
            foreach (Package package in this)
            {
                // The 0.0001 is added before truncation so that a length that divides the width
                // exactly is not lost to float rounding. For example, 3.0 / 1.0 might compute as
                // 2.9999 and would otherwise truncate to 2.
                int integerP1 = (int)(baseVolume.XSize / package.Length + 0.0001F);
                int integerP2 = (int)(baseVolume.XSize / package.Width + 0.0001F);

                float gap1 = baseVolume.XSize - integerP1 * package.Length;
                // When more than one unit fits across, the gap counts one unit less, so gap1 is
                // the leftover width plus one package length. For XSize 10 and Length 3: 3 fit, 10
                // - 9 = 1, plus 3 gives 4.
                if (integerP1 > 1)
                {
                    gap1 += package.Length;
                }

                float gap2 = baseVolume.XSize - integerP2 * package.Width;
                if (integerP2 > 1)
                {
                    gap2 += package.Width;
                }

                package.SortKey = -package.PackSequence * 1000000000F - Math.Min(gap1, gap2) * 1000000F - package.Height;
            }

            this.Sort();
        }

        /// <summary>
        /// Gets a package of which the volume can be contained in the given volume
        /// </summary>
        /// <param name="baseVolume">The volume to be fit</param>
        /// <returns>A package which first fit to the volume according to algorithm proposed</returns>
        internal Package FirstFittingPackage(Volume baseVolume)
        {
            this.SortBySequenceAndSize();

            foreach (Package package in this)
            {
                if (package.Quantity > 0 && baseVolume.CanLoadInto(package, true))
                {
                    return package;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets a package of which the volume can be contained in the given volume and the weight per unit does not exceed the upper limit
        /// </summary>
        /// <param name="baseVolume">The volume to be fit</param>
        /// <param name="weightMax">The weight highest value</param>
        /// <returns>A package of which the volume can be contained in the given volume and the weight per unit does not exceed the upper limit</returns>
        internal Package FindLighterFittingPackage(Volume baseVolume, float weightMax)
        {
            foreach (Package package in this)
            {
                if (package.Quantity != 0 && baseVolume.CanLoadInto(package, true) && package.Weight < weightMax)
                {
                    return package;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the package having the guid given from this packagelist
        /// </summary>
        /// <param name="guid">Guid of the package</param>
        /// <returns>A package with the guid given</returns>
        internal Package FindById(Guid guid)
        {
            foreach (Package package in this)
            {
                if (package.ID.Equals(guid))
                {
                    return package;
                }
            }

            return null;
        }
        #endregion

        #region Sorting by sequence and length
        /// <summary>
        /// Sorts the packages in this PackageList to make the packages with the highest packing sequence, largest volume and longest dimension at the front of the list
        /// </summary>
        internal void SortBySequenceAndLength()
        {
            foreach (Package package in this)
            {
                package.SortKey = -package.PackSequence * 1000000000F - Math.Max(package.Length, package.Width) * 1000000F - package.TotalVolume;
            }

            this.Sort();
        }
        #endregion

        /// <summary>
        /// Sorts the packages in this PackageList to make the packages with the highest packing sequence, largest volume and longest length at the front of the list
        /// </summary>
        internal void SortByPartitionAndSize()
        {
            foreach (Package package in this)
            {
                package.SortKey = -package.PackSequence * 1000000000000D - Math.Max(package.Length, package.Width) * 1000000D - package.TotalVolume;

                // The extra -1e9 moves packages that do not allow partition ahead of partitionable
                // ones with the same sequence. This term is 1000 times smaller than the 1e12
                // sequence step.
                if (!package.AllowPartition)
                {
                    package.SortKey -= 1000000000;
                }
            }

            this.Sort();
        }

        #region Lookup by name or identifier
        /// <summary>
        /// Gets the package with the name given from this PackageList instance
        /// </summary>
        /// <param name="name">Name of the package</param>
        /// <returns>A package with the name given</returns>
        internal Package FindByName(string name)
        {
            foreach (Package package in this)
            {
                if (package.Name.Equals(name))
                {
                    return package;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the package with the Guid given from this PackageList instance
        /// </summary>
        /// <param name="guid">Guid of the package</param>
        /// <returns>A package with the Guid given</returns>
        internal Package FindByIdentifier(Guid guid)
        {
            foreach (Package package in this)
            {
                if (package.ID.Equals(guid))
                {
                    return package;
                }
            }

            return null;
        }
        #endregion

        #region Groups
        /// <summary>
        /// Sets the sort keys of the packages in this PackageList by packing sequence, load-bearing level and height without sorting the list
        /// </summary>
        internal void AssignLoadLevelSortKeys()
        {
            foreach (Package package in this)
            {
                package.SortKey = -package.PackSequence * 1000000000F - package.LoadBearingLevel * 1000000F - package.Height;
            }
        }

        /// <summary>
        /// Subtracts the quantity of the given package from this PackageList
        /// </summary>
        /// <param name="package">Package whose quantity is subtracted</param>
        internal void RemovePackage(Package package)
        {
            PackageList single = new PackageList();
            single.Add(package);
            // A temporary one-item list is used so that the same matching rule as
            // SubtractQuantities applies.
            this.SubtractQuantities(single);
        }

        /// <summary>
        /// Returns the PackageList of which all the packages are from the same group
        /// </summary>
        /// <param name="groupName">Group name, or the order group the package belonging to</param>
        /// <returns>The PackageList of which all the packages are from the same group</returns>
        internal PackageList GetPackagesByGroup(string groupName)
        {
            PackageList sameGroup = new PackageList();
            foreach (Package package in this)
            {
                if (package.GroupName.Equals(groupName))
                {
                    sameGroup.Add(package);
                }
            }

            return sameGroup;
        }

        /// <summary>
        /// Returns a list containing string indicating the group names of the packages existing in this list
        /// </summary>
        /// <returns>A list containing string indicating the group names of the packages existing in this list</returns>
        internal List<string> GetGroupNames()
        {
            List<string> groupNames = new List<string>();
            foreach (Package package in this)
            {
                // Groups keep the order in which they first appear, which is the order
                // GetFirstNonEmptyGroup tries them in.
                if (!groupNames.Contains(package.GroupName))
                {
                    groupNames.Add(package.GroupName);
                }
            }

            return groupNames;
        }

        /// <summary>
        /// Returns a same group PackageList in sequence with non-zero amount
        /// </summary>
        /// <returns>A same group PackageList (given they share same group of order) with non-zero amount</returns>
        internal PackageList GetFirstNonEmptyGroup()
        {
            foreach (string groupName in GetGroupNames())
            {
                PackageList sameGroup = GetPackagesByGroup(groupName);
                if (sameGroup.TotalNumber > 0)
                {
                    return sameGroup;
                }
            }

            return new PackageList();
        }

        /// <summary>
        /// Returns a dictionary with keys being one certain property of the packages in this PackageList and values being PackageLists having the key property
        /// </summary>
        /// <param name="propertyName">Name of the property as dictionary key</param>
        /// <returns>A dictionary with keys being one certain property of the packages in this PackageList and values being PackageLists having the key property</returns>
        internal Dictionary<object, PackageList> GroupByProperty(string propertyName)
        {
            Dictionary<object, PackageList> packageListProperDict = new Dictionary<object, PackageList>();

            // GetProperty returns null for an unknown name, and the GetValue call then throws
            // NullReferenceException. A null property value as a key makes the dictionary throw.
            PropertyInfo property = typeof(Package).GetProperty(propertyName);

            foreach (Package package in this)
            {
                object key = property.GetValue(package, null);

                if (!packageListProperDict.ContainsKey(key))
                {
                    packageListProperDict.Add(key, new PackageList());
                }

                packageListProperDict[key].Add(package);
            }

            return packageListProperDict;
        }
        #endregion

        /// <summary>
        /// Removes from this PackageList the packages having a non-supporting cuboid and returns them
        /// </summary>
        /// <returns>The removed packages</returns>
        internal PackageList ExtractSpentPackages()
        {
            PackageList filteredList = new PackageList();
            foreach (Package package in this)
            {
                if (package.HasNonSupportingCuboid())
                {
                    filteredList.Add(package);
                }
            }

            // The removal runs in a second pass because removing items while enumerating a List
            // throws InvalidOperationException.
            foreach (Package package in filteredList)
            {
                this.Remove(package);
            }

            return filteredList;
        }

        /// <summary>
        /// Returns the list of packages which are expected to be all within a given width
        /// </summary>
        /// <param name="width">The width of a predefined volume</param>
        /// <param name="precision">The allow-to-be-ignored precision(nominal size check)</param>
        /// <returns>The list of packages which are expected to be all within a given width</returns>
        internal PackageList GetPackagesFittingHeight(float width, float precision)
        {
            PackageList nominalWidthList = new PackageList();
            foreach (Package package in this)
            {
                foreach (Cuboid cuboid in package.CuboidsForUse)
                {
                    // The package is kept when a whole number of YSize units fills width to within
                    // precision. For example, width 100, YSize 33 and precision 2 gives 3 × 33 =
                    // 99, an error of 1, which passes.
                    if (Math.Abs((int)(width / cuboid.YSize + 0.00001F) * cuboid.YSize - width) < precision)
                    {
                        nominalWidthList.Add(package);
                        break;
                    }
                }
            }

            return nominalWidthList;
        }

        /// <summary>
        /// Finds the first package with a non-zero quantity
        /// </summary>
        /// <returns>The first package in the list with a non-zero quantity</returns>
        internal Package FirstInStock()
        {
            foreach (Package package in this)
            {
                if (package.Quantity > 0)
                {
                    return package;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the last packages with a non-zero quantity
        /// </summary>
        /// <returns>The last package in the list with a non-zero quantity</returns>
        internal Package LastInStock()
        {
            for (int i = this.Count - 1; i >= 0; i--)
            {
                var package = this[i];
                if (package.Quantity > 0)
                {
                    return package;
                }   
            }

            return null;
        }

        /// <summary>
        /// Sorts the packages in this PackageList using the given sorting method
        /// </summary>
        /// <param name="sortMethod">The selected sorting method from profile</param>
        /// <param name="baseVolume">The base panel volume of container/van</param>
        /// <param name="weightMax">The gap ratio passed to the block volume sorting</param>
        internal void SortByMethod(FillMode sortMethod, Volume baseVolume, float weightMax)
        {
            // A FillMode not listed below leaves the order unchanged.
            switch (sortMethod)
            {
                case FillMode.OPT_ORDER_VOLUME_LENGTH_DESC:
                    this.SortBySequenceAndSize();
                    break;
                case FillMode.OPT_ORDER_DENSITY_PACK_SEQ_DESC:
                    this.OrderByDensityPackSequenceDesc();
                    break;
                case FillMode.OPT_ORDER_LOAD_BEARING_DESC:
                    this.SortByLoadLevelAndDimention();
                    break;
                case FillMode.OPT_ORDER_PACK_SEQ_VOLUME_DESC:
                    this.SortBySequenceAndVolume();
                    break;
                case FillMode.OPT_ORDER_PACK_FITNESS:
                    // The weightMax argument is passed on here as the gap ratio.
                    this.SortByBlockVolume(baseVolume, weightMax);
                    break;
                case FillMode.OPT_ORDER_BASE_FITNESS:
                    this.SortByFit(baseVolume);
                    break;
                case FillMode.OPT_ORDER_TOTAL_VOLUME_DESC:
                    this.OrderByTotalVolumeDesc();
                    break;
                case FillMode.OPT_ORDER_AREA_DESC:
                    this.SortByArea();
                    break;
            }
        }

        /// <summary>
        /// Removes from this PackageList packages whose quantity is zero
        /// </summary>
        internal void RemoveEmpty()
        {
            PackageList filteredList = new PackageList();
            foreach (Package package in this)
            {
                if (package.Quantity == 0)
                {
                    filteredList.Add(package);
                }
            }

            // The removal is done after the scan for the same enumeration reason. Negative
            // quantities are kept; only a quantity of exactly 0 is removed.
            foreach (Package package in filteredList)
            {
                this.Remove(package);
            }
        }

        /// <summary>
        /// Returns the packages with nonzero quantities having the highest packing priority
        /// </summary>
        /// <param name="presencePackageList">Given package list</param>
        /// <returns>A filtered package list with higher physical packing priority packages</returns>
        internal PackageList GetHighestPriorityPackages(PackageList presencePackageList)
        {
            PackageList filteredPriorityPackages = new PackageList();
            int highestPriority = HighestPriority;
            foreach (Package package in this)
            {
                if (package.Quantity > 0 && package.PackPriority == highestPriority)
                {
                    filteredPriorityPackages.Add(package);
                }
            }
            return filteredPriorityPackages;
        }

        #region Capacity checks

        /// <summary>
        /// Examines whether the density is in each range of capacity per unit mass
        /// </summary>
        /// <param name="containerList">Container list</param>
        /// <returns>True if the DWL ratio of all the packages is lower than the upper limit, False otherwise</returns>
        internal bool FitsDensityLimit(ContainerList containerList)
        {
            float weightLimit = 0;
            foreach (Container container in containerList)
            {
                // The limit is the largest MaxLoad per ValidCapacity over all containers, divided
                // by 0.7. An empty container list leaves the limit at 0, so any package with
                // positive density fails.
                weightLimit = Math.Max(weightLimit, container.MaxLoad / container.ValidCapacity / 0.7F);
            }

            foreach (Package package in this)
            {
                if (package.Weight / package.Volume > weightLimit)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Examines whether the density is in each range of weight per area
        /// </summary>
        /// <param name="container">Container list</param>
        /// <param name="maxLoad">Maximum allowed weight on the floor</param>
        /// <returns>True if the weight-area ratio of all the packages is lower than the upper limit, False otherwise</returns>
        internal bool ValidRatioRequirement(Volume container, float maxLoad)
        {
            // The floor area here is XSize by ZSize, and each package's load is its unit weight
            // over Length times Width.
            float weightLimitPerArea = maxLoad / (container.XSize * container.ZSize);
            foreach (Package package in this)
            {
                if (package.Weight / (package.Length * package.Width) > weightLimitPerArea)
                {
                    return false;
                } 
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Given a volume, calculates the least number times the package can be put into it
        /// </summary>
        /// <param name="baseVolume">Base volume of available space</param>
        /// <returns>The least number times the package can be put into it</returns>
        internal int MaxCountByVolume(float baseVolume)
        {
            int intDivide = 1073741823;
            foreach (Package package in this)
            {
                // The result is the smallest whole count by volume across all packages. (1 << 30)
                // - 1 is returned for an empty list.
                intDivide = Math.Min(intDivide, (int)(baseVolume / package.Volume));
            }

            return intDivide;
        }

        /// <summary>
        /// Orders two package groups by the pack sequence of their first element, then by total
        /// volume; higher sequence and larger volume sort first. Both lists must be non-empty,
        /// since element 0 is read without a check. Differences within 0.00001 count as equal.
        /// </summary>
        internal static int CompareBySequenceAndVolume(PackageList packCountI, PackageList packCountJ)
        {
            // Each side is built as -sequence * 1e9 - totalVolume. For example, sequence 2 and
            // volume 5 against sequence 1 and volume 50 gives (-2e9 - 5) - (-1e9 - 50), which is
            // about -1e9, so the first group sorts ahead.
            float comp = (-packCountI[0].PackSequence) * 1000000000F - packCountI.TotalVolume
                       - ((-packCountJ.TotalVolume) - packCountJ[0].PackSequence * 1000000000F);

            if (comp < -0.00001F)
            {
                return -1;
            }

            if (comp > 0.00001F)
            {
                return 1;
            }

            return 0;
        }
    }
}
