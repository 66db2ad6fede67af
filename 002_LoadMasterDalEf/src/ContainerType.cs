/*
 * Entity for the container, platform and pallet types that BusinessEntities seeds, holding their
 * sizes, weights and door values as floats.
 */
namespace LoadMaster.DalEf
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class ContainerType
    {
        public Guid ID { get; set; }

        /// <summary>
        /// EF validates both rules before saving and maps the column to 255 characters.
        /// </summary>
        [Required]
        [StringLength(255)]
        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Holds a ContainerTypeKeys value cast to int, as the seed data does.
        /// </summary>
        public int Type { get; set; }

        public float OutX { get; set; }

        public float OutY { get; set; }

        public float OutZ { get; set; }

        public float Weight { get; set; }

        public float MaxLoad { get; set; }

        public float InnerX { get; set; }

        public float InnerY { get; set; }

        public float InnerZ { get; set; }

        public float ExtendZ { get; set; }

        public float ExtendX { get; set; }

        public float MaxPackY { get; set; }

        public float CuboidX { get; set; }

        public float CuboidY { get; set; }

        public float CuboidZ { get; set; }

        public float DoorY { get; set; }

        public float DoorX { get; set; }

        public int ForkliftWays { get; set; }

        public float HathZ { get; set; }

        public float HathY { get; set; }

        /// <summary>
        /// Nullable, though the seed rows store Guid.Empty.
        /// </summary>
        public Guid? SubscribeID { get; set; }

        /// <summary>
        /// Row version that the database sets on each write. As a concurrency token, it makes
        /// saving a stale copy fail.
        /// </summary>
        [Column(TypeName = "timestamp")]
        [MaxLength(8)]
        [Timestamp]
        public byte[] LastChanged { get; set; }
    }
}
