using System;
using System.Collections.Generic;
using System.Linq;
using LoadMaster.Compute.BaseType;

namespace LoadMaster.Compute
{
    /// <summary>
    /// The container types at hand for a plan, each with the number in stock (Quantity).
    /// </summary>
    public class ContainerList : List<Container>
    {
        public ContainerList()
        {
        }

        public ContainerList(IEnumerable<Container> containers) : base(containers)
        {
        }

        /// <summary>
        /// The highest usable height among the containers.
        /// </summary>
        public float MaxPackHeight
        {
            get { return Count == 0 ? 0f : this.Max(c => c.HeightForUse); }
        }

        /// <summary>
        /// A copy whose containers are copies too, so stock counted down on the copy leaves this
        /// list as it is.
        /// </summary>
        public ContainerList Clone()
        {
            return new ContainerList(this.Select(c => c.Clone()));
        }

        public Container FindById(Guid id)
        {
            return this.FirstOrDefault(c => c.ID == id);
        }

        /// <summary>
        /// Orders by the containers' own comparison (SortKey).
        /// </summary>
        public void SortContainers()
        {
            Sort();
        }

        /// <summary>
        /// Smallest capacity first.
        /// </summary>
        public void SortAscending()
        {
            Sort((a, b) => a.AvailableVolume.Capacity.CompareTo(b.AvailableVolume.Capacity));
        }

        /// <summary>
        /// Largest capacity first.
        /// </summary>
        public void SortDescending()
        {
            Sort((a, b) => b.AvailableVolume.Capacity.CompareTo(a.AvailableVolume.Capacity));
        }

        public void SortByMaxLoadAscend()
        {
            Sort((a, b) => a.MaxLoad.CompareTo(b.MaxLoad));
        }

        public void SortByMaxVolumesAscend()
        {
            Sort((a, b) => a.ValidCapacity.CompareTo(b.ValidCapacity));
        }

        /// <summary>
        /// Cheapest per unit of capacity first.
        /// </summary>
        public void SortByMCCap()
        {
            Sort((a, b) => (a.Cost / a.ValidCapacity).CompareTo(b.Cost / b.ValidCapacity));
        }
    }
}
