/*
 * Entity for a packing container row tied to one `Task` by `TaskRef`. It holds the container's
 * name, sizes, weight limits and door and corner measures, plus a `LastChanged` row version that
 * EF uses as its concurrency token.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LoadMaster.DalEf
{
  public class PackingContainer
  {
    public Guid TaskRef { get; set; }
    public Guid ID { get; set; }

    [StringLength(255)]
    public string ContainerName { get; set; }

    [StringLength(512)]
    public string Description { get; set; }

    /// <summary>
    /// The property is spelled `Quanity` here. `PackingContainerDal` maps it to and from the DTO's
    /// `Quantity` in every direction.
    /// </summary>
    public int Quanity { get; set; }
    public float XSave { get; set; }
    public float YSave { get; set; }
    public float ZSave { get; set; }
    public float Cost { get; set; }
    public int LoadStage { get; set; }
    public int Category { get; set; }
    public float OutX { get; set; }
    public float OutY { get; set; }
    public float OutZ { get; set; }
    public float Weight { get; set; }
    public float MaxLoad { get; set; }
    public float InnerX { get; set; }
    public float InnerY { get; set; }
    public float InnerZ { get; set; }
    public float ExtendSizeZ { get; set; }
    public float ExtendSizeX { get; set; }
    public float MaxPackHeight { get; set; }
    public int ForkliftWays { get; set; }
    public float CornerCuboidXSize { get; set; }
    public float CornerCuboidYSize { get; set; }
    public float CornerCuboidZSize { get; set; }
    public float DoorX { get; set; }
    public float DoorY { get; set; }
    /// <summary>
    /// `HathZ` and `HathY` are the only nullable measures, so a null from the DTO is stored as null
    /// rather than zero.
    /// </summary>
    public float? HathZ { get; set; }
    public float? HathY { get; set; }

    /// <summary>
    /// With `[Timestamp]`, EF treats the value as generated by the database. It reads the new value
    /// back after each save and adds the original value to the `WHERE` clause of updates and
    /// deletes.
    /// </summary>
    [Timestamp]
    [MaxLength(8)]
    [Column(TypeName = "timestamp")]
    public byte[] LastChanged { get; set; }

    public virtual Task Task { get; set; }
  }
}
