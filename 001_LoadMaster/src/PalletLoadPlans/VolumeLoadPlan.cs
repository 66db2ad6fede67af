/*
 * Extends the cargo volume load plan with container context: the container list, a second loading
 * option, a shared map of packed containers by Guid and a Y target. The constructor stores these,
 * then sorts the plan's packages into per-container lists by each package's pre-pointed container.
 */
using System;
using System.Collections.Generic;
using LoadMaster.Compute.BaseType;
using BlockPlanning;
using LoadMaster.Compute;

namespace PalletLoadPlans
{
    class VolumeLoadPlan : CargoLoading.VolumeLoadPlan
    {
        #region Datamember

        private LoadingOption _opt;
        private ContainerList _containers;
        private float _yTarget;
        /// <summary>
        /// Holds the caller's dictionary reference, so changes made through GetPackedContainers are
        /// seen by everyone sharing it.
        /// </summary>
        private readonly Dictionary<Guid, PackedContainer> _pcs;
        private Dictionary<Container, PackageList> _trans_packageListDict;

        internal Dictionary<Guid, PackedContainer> GetPackedContainers()
        {
            return _pcs;
        }

        internal Dictionary<Container, PackageList> GetPackagesByContainer()
        {
            return _trans_packageListDict;
        }

        internal void SetPackagesByContainer(Dictionary<Container, PackageList> value)
        {
            _trans_packageListDict = value;
        }

	    #endregion

	    #region Constructors

        /// <param name="v">可装载体积</param>
        /// <param name="pkgList">货物列表</param>
        /// <param name="height">最大装载高度</param>
        public VolumeLoadPlan(Volume v, PackageList pkgList, float height, BlockList BL, Package maxsPkg,
            IBlockPlanner lim, LoadingOption loadingOption, bool subStandard, ContainerList containers, LoadingOption opt,
            Dictionary<Guid, PackedContainer> pcs, float yTarget)
            : base(v, pkgList, height, BL, maxsPkg, lim, loadingOption, subStandard)
	    {
		    _containers = containers;
            _opt = opt;
            this._yTarget = yTarget;
            this._pcs = pcs; 
            // Runs after the base constructor, so GetPackages returns the package list the base
            // plan holds.
            GroupPackagesByContainer(GetPackages());
	    }

	    #endregion

	    #region Properties

        /// <summary>
        /// Returns the opt argument, not the loadingOption passed to the base constructor.
        /// </summary>
        public LoadingOption GetLoadingOption()
        {
            return _opt;
        }

        public ContainerList GetContainerList() { return _containers; }

        public float GetYTarget() { return _yTarget; }

	    #endregion

        public void GroupPackagesByContainer(PackageList pkgList)
        {
            // Each call discards the previous grouping and starts empty.
            SetPackagesByContainer(new Dictionary<Container, PackageList>());
            foreach (Package pkglist in pkgList)
            {
                // Packages without a pre-pointed container are left out. For example, A(c1),
                // B(null), C(c1) gives {c1: [A, C]}, keeping input order.
                if (pkglist.PrePointedContainer != null)
                {
                    if (!(GetPackagesByContainer().ContainsKey(pkglist.PrePointedContainer)))
                        GetPackagesByContainer().Add(pkglist.PrePointedContainer, new PackageList());
                    GetPackagesByContainer()[pkglist.PrePointedContainer].Add(pkglist);
                }
            }
        }
    }
}
