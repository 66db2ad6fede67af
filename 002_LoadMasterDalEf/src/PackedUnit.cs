using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LoadMaster.DalEf
{
    /// <summary>
    /// Entity for one packed container, pallet or platform of a task's plan, with its blocks.
    /// </summary>
    public class PackedUnit
    {
        public PackedUnit()
        {
            // Starts empty so blocks can be added to a new unit; units loaded by Entity Framework
            // get the collection filled from the database.
            this.PackedBlocks = new HashSet<PackedBlock>();
        }

        /// <summary>
        /// Nullable, so a unit may be stored without a task reference.
        /// </summary>
        public Guid? TaskRef { get; set; }
        public Guid ID { get; set; }

        /// <summary>
        /// Longer names or descriptions fail validation on SaveChanges.
        /// </summary>
        [StringLength(255)]
        public string Name { get; set; }

        [StringLength(512)]
        public string Description { get; set; }

        public int LoadStage { get; set; }
        public int Quantity { get; set; }
        public int SequenceNumber { get; set; }
        public float OutX { get; set; }
        public float OutY { get; set; }
        public float OutZ { get; set; }

        [StringLength(255)]
        public string ContainerName { get; set; }

        public int Category { get; set; }
        public float ContainerOutX { get; set; }
        public float ContainerOutY { get; set; }
        public float ContainerOutZ { get; set; }
        public float ContainerWeight { get; set; }
        public float MaxLoad { get; set; }
        public float InnerX { get; set; }
        public float InnerY { get; set; }
        public float InnerZ { get; set; }
        public float ExtendSizeZ { get; set; }
        public float ExtendSizeX { get; set; }
        public float MaxPackHeight { get; set; }
        public int ForkliftWays { get; set; }
        public float CornerX { get; set; }
        public float CornerY { get; set; }
        public float CornerZ { get; set; }
        public float DoorX { get; set; }
        public float DoorY { get; set; }
        public float HathZ { get; set; }
        public float HathY { get; set; }
        public Guid? PcID { get; set; }

        /// <summary>
        /// Row version for optimistic concurrency, as on LoadOption.
        /// </summary>
        [Timestamp, Column(TypeName = "timestamp"), MaxLength(8)]
        public byte[] LastChanged { get; set; }

        public virtual Task Task { get; set; }
        public virtual ICollection<PackedBlock> PackedBlocks { get; set; }
    }
}
