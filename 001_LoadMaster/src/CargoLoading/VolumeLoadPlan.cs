/*
 * Holds the inputs for loading one volume: the volume itself, a package list, a clearance, a
 * cloned block list, a current package, a loading option and an overhang flag. It also holds fill
 * directions picked from the configured packing order. ProvideBlocks passes the whole object to an
 * injected block planner, which reads it back through the getters. PlaceSections takes a list of
 * placed sections and rebuilds the volume list. Each section's accompanying volumes are shifted to
 * the section's running z offset and then into the volume's coordinates. The unused tail of the
 * volume along z is appended, and similar z neighbours are merged.
 */
namespace CargoLoading
{
    using LoadMaster.Compute;

    internal class VolumeLoadPlan
    {
        private readonly BlockPlanning.IBlockPlanner planner;

        private readonly LoadMaster.Compute.BaseType.Volume volume;

        /// <summary>
        /// The constructor always overwrites both direction defaults from the packing order, so
        /// these initial values only matter before construction finishes.
        /// </summary>
        private FillMode primaryDirection = FillMode.Horizontal;

        private FillMode secondaryDirection = FillMode.Vertical;

        private readonly LoadMaster.Compute.BaseType.PackageList packages;

        private readonly float clearance;

        private LoadMaster.Compute.BaseType.Package package;

        /// <summary>
        /// Starts empty and is replaced with a new list at the start of every PlaceSections call.
        /// </summary>
        private LoadMaster.Compute.BaseType.VolumeList volumes = new LoadMaster.Compute.BaseType.VolumeList();

        /// <summary>
        /// Not set by the constructor, so it stays 0 until SetMargin is called.
        /// </summary>
        private float margin;

        private LoadMaster.Compute.LoadingOption loadingOption;

        private bool allowOverhang;

        private readonly LoadMaster.Compute.BaseType.BlockList blocks;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public VolumeLoadPlan(LoadMaster.Compute.BaseType.Volume volume, LoadMaster.Compute.BaseType.PackageList packages, float clearance, LoadMaster.Compute.BaseType.BlockList blocks, LoadMaster.Compute.BaseType.Package package, BlockPlanning.IBlockPlanner planner, LoadMaster.Compute.LoadingOption loadingOption, bool allowOverhang)
        {
            Bootstrap2.Bootstrapper.Initialize();
            this.volume = volume;
            this.packages = packages;
            this.clearance = clearance;
            // Keeps the list returned by Clone rather than the caller's own reference; the planner
            // reaches it through GetBlocks.
            this.blocks = blocks.Clone();
            SetPackage(package);
            this.planner = planner;
            // Packing order 0 gives horizontal then vertical, 1 gives vertical then horizontal,
            // and any other value selects the stacked variants of both directions.
            if (ConfigCore.PackingOrders.GetPackingOrder() == 0)
            {
                SetPrimaryDirection(FillMode.Horizontal);
                SetSecondaryDirection(FillMode.Vertical);
            }
            else
            {
                if (ConfigCore.PackingOrders.GetPackingOrder() == 1)
                {
                    SetPrimaryDirection(FillMode.Vertical);
                    SetSecondaryDirection(FillMode.Horizontal);
                }
                else
                {
                    SetPrimaryDirection(FillMode.HorizontalStacked);
                    SetSecondaryDirection(FillMode.VerticalStacked);
                }
            }
            SetLoadingOption(loadingOption);
            SetAllowOverhang(allowOverhang);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public FillMode GetPrimaryDirection() =>
            primaryDirection;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public void SetPrimaryDirection(FillMode value) =>
            primaryDirection = value;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public FillMode GetSecondaryDirection() =>
            secondaryDirection;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public void SetSecondaryDirection(FillMode value) =>
            secondaryDirection = value;

        /// <summary>
        /// Unlike the other getters, which return the stored reference, this one returns
        /// volume.Clone().
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public LoadMaster.Compute.BaseType.Volume GetVolume() =>
            volume.Clone();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public LoadMaster.Compute.BaseType.PackageList GetPackages() =>
            packages;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public float GetClearance() =>
            clearance;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public LoadMaster.Compute.BaseType.Package GetPackage() =>
            package;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public void SetPackage(LoadMaster.Compute.BaseType.Package value) =>
            package = value;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public LoadMaster.Compute.BaseType.VolumeList GetVolumes() =>
            volumes;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public void SetVolumes(LoadMaster.Compute.BaseType.VolumeList value) =>
            volumes = value;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public float GetMargin() =>
            margin;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public void SetMargin(float value) =>
            margin = value;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public LoadMaster.Compute.LoadingOption GetLoadingOption() =>
            loadingOption;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public void SetLoadingOption(LoadMaster.Compute.LoadingOption value) =>
            loadingOption = value;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public bool GetAllowOverhang() =>
            allowOverhang;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public void SetAllowOverhang(bool value) =>
            allowOverhang = value;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal LoadMaster.Compute.BaseType.BlockList GetBlocks() =>
            blocks;

        /// <summary>
        /// The planner receives this object and reads its state through the getters; the returned
        /// block list is not stored here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoadMaster.Compute.BaseType.BlockList ProvideBlocks() =>
            planner.PlanBlocks(this);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void PlaceSections(LoadMaster.Compute.BaseType.SectionList sections)
        {
            // Starting from a fresh list means repeated calls replace the previous result instead
            // of adding to it.
            SetVolumes(new LoadMaster.Compute.BaseType.VolumeList());
            // For example, with ZSize 1200 and TotalLength 900, the rest starts at volume.ZPos +
            // 900 and has ZSize 300.
            var remainingLength = volume.ZSize - sections.TotalLength;
            var rest = volume.Clone();
            rest.ZPos = volume.ZPos + sections.TotalLength;
            rest.ZSize = remainingLength;
            // Running offset along z, measured from the start of the volume, where the current
            // section begins.
            var zPos = 0f;
            foreach (var section in sections)
            {
                // A section without accompanying volumes still advances zPos by its length below.
                if (section.Acompanys != null)
                {
                    var accompanying = section.Acompanys.Clone();
                    // Subtracting the resident's position moves the accompanying volumes to the
                    // resident's origin, and zPos then places them at the section's slot. For
                    // example, with resident ZPos 50 and zPos 400 the z shift is 350.
                    accompanying.Translate(0f - section.Resident.XPos, -section.Resident.YPos, zPos - section.Resident.ZPos);
                    GetVolumes().AddRange(accompanying);
                }
                zPos += section.Length;
            }
            // Moves the section-relative volumes into the volume's absolute coordinates. rest is
            // already absolute, so it must be added after this translation; adding it first would
            // shift it a second time.
            GetVolumes().Translate(volume.XPos, volume.YPos, volume.ZPos);
            GetVolumes().Add(rest);
            // Merging after rest is added lets the tail combine with the last section's volumes
            // when they are similar.
            GetVolumes().MergeZSimilarNeighbours();
        }
    }
}
