using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LoadMaster.DalEf
{
    /// <summary>
    /// Entity for one block of goods in a packed unit.
    /// </summary>
    public class PackedBlock
    {
        public Guid BoxRef { get; set; }
        public Guid ID { get; set; }
        public int BlockNo { get; set; }
        public int LocType { get; set; }
        /// <summary>
        /// Nullable: null is kept as NULL in the database, distinct from 0.
        /// </summary>
        public int? GShape { get; set; }
        public float XPos { get; set; }
        public float YPos { get; set; }
        public float ZPos { get; set; }
        public int XNum { get; set; }
        public int YNum { get; set; }
        public int ZNum { get; set; }
        public float XInterstice { get; set; }
        public float YInterstice { get; set; }
        public float ZInterstice { get; set; }
        public Guid PackingGoodsID { get; set; }
        public Guid? NestPackedUnitRef { get; set; }
        public bool IsSimple { get; set; }

        /// <summary>
        /// Entity Framework checks these lengths on SaveChanges and throws
        /// DbEntityValidationException for longer text.
        /// </summary>
        [StringLength(255)]
        public string GoodsTypeName { get; set; }

        [StringLength(512)]
        public string GoodsTypeDescription { get; set; }

        public float UnitX { get; set; }
        public float UnitY { get; set; }
        public float UnitZ { get; set; }
        public int Color { get; set; }
        public float UnitWeight { get; set; }

        /// <summary>
        /// Concurrency row version, as on LoadOption: the database sets it, and a stale copy fails
        /// to save.
        /// </summary>
        [Timestamp, Column(TypeName = "timestamp"), MaxLength(8)]
        public byte[] LastChanged { get; set; }

        public virtual PackedUnit PackedUnit { get; set; }
    }
}
