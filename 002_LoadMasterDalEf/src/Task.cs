/*
 * EF entity for a task row and the parent of its load options, packed units, containers and
 * packing goods. The DataAnnotations set the column limits that EF checks before saving, and
 * LastChanged is the rowversion used for optimistic concurrency.
 */
using System;
using System.Collections.Generic;

namespace LoadMaster.DalEf
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class Task
    {
        /// <summary>
        /// Starts every navigation collection empty, so code can add children to a new Task without
        /// checking for null.
        /// </summary>
        public Task()
        {
            this.LoadOptions = new HashSet<LoadOption>();
            this.PackedUnits = new HashSet<PackedUnit>();
            this.PackingContainers = new HashSet<PackingContainer>();
            this.PackingGoods = new HashSet<PackingGood>();
        }
    
        public System.Guid ID { get; set; }
        [Required]
        [StringLength(255)]
        public string Name { get; set; }
        [StringLength(512)]
        public string Description { get; set; }
        [StringLength(255)]
        public string From { get; set; }
        [StringLength(255)]
        public string To { get; set; }
        public System.DateTime ShippingDate { get; set; }
        public int Type { get; set; }
        [Required]
        [StringLength(255)]
        public string CreateBy { get; set; }
        public System.DateTime CreateTime { get; set; }
        public bool HasPaid { get; set; }
        public System.Guid SubscribeID { get; set; }
        [Timestamp, Column(TypeName="timestamp"),MaxLength(8)]
        public byte[] LastChanged { get; set; }
    
        /// <summary>
        /// The collections are virtual so EF can substitute lazy-loading proxies when lazy loading
        /// is enabled.
        /// </summary>
        public virtual ICollection<LoadOption> LoadOptions { get; set; }
        public virtual ICollection<PackedUnit> PackedUnits { get; set; }
        public virtual ICollection<PackingContainer> PackingContainers { get; set; }
        public virtual ICollection<PackingGood> PackingGoods { get; set; }
    }
}
