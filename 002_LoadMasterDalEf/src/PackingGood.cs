/*
 * Entity for one goods row of a packing task, linked to its `Task` through `TaskRef`. It holds
 * name and grouping fields, sizes, weights and priority. It also has six groups, `C0` to `C5`,
 * each with an `Allow` and `Support` flag, a `MaxLayer` count and a `MaxNoSupportRatio`, and a
 * `LastChanged` row version used for optimistic concurrency.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LoadMaster.DalEf
{
  public class PackingGood
  {
    public Guid TaskRef { get; set; }
    public Guid ID { get; set; }

    /// <summary>
    /// `[Required]` makes the column non-null and makes EF validation reject a null name on
    /// `SaveChanges`. `[StringLength(255)]` caps its length.
    /// </summary>
    [Required]
    [StringLength(255)]
    public string GoodsName { get; set; }

    [StringLength(512)]
    public string Description { get; set; }

    public int Quantity { get; set; }
    public int Sequence { get; set; }
    public float Cost { get; set; }
    public int Priority { get; set; }

    [StringLength(255)]
    public string SuiteName { get; set; }

    public int QuantityInSuite { get; set; }

    [StringLength(255)]
    public string GroupName { get; set; }

    public int InterimCase { get; set; }

    [StringLength(255)]
    public string UpcaseName { get; set; }

    [StringLength(255)]
    public string PointedContainerName { get; set; }

    public bool PreferUnitLoad { get; set; }
    public int RemainderDeal { get; set; }
    public int Shape { get; set; }
    public float Length { get; set; }
    public float Width { get; set; }
    public float Height { get; set; }
    public float Weight { get; set; }
    public int Color { get; set; }
    public int BearingLevel { get; set; }
    public bool BottomOnly { get; set; }
    /// <summary>
    /// `StackCode` has no length attribute, unlike the other strings, so its column uses the
    /// provider's default maximum length.
    /// </summary>
    public string StackCode { get; set; }
    public int CaseLevel { get; set; }
    public int CaseType { get; set; }
    public int InnerNumber { get; set; }
    public float NetWeight { get; set; }
    public bool C0Allow { get; set; }
    public bool C0Support { get; set; }
    public int C0MaxLayer { get; set; }
    public float C0MaxNoSupportRatio { get; set; }
    public bool C1Allow { get; set; }
    public bool C1Support { get; set; }
    public int C1MaxLayer { get; set; }
    public float C1MaxNoSupportRatio { get; set; }
    public bool C2Allow { get; set; }
    public bool C2Support { get; set; }
    public int C2MaxLayer { get; set; }
    public float C2MaxNoSupportRatio { get; set; }
    public bool C3Allow { get; set; }
    public bool C3Support { get; set; }
    public int C3MaxLayer { get; set; }
    public float C3MaxNoSupportRatio { get; set; }
    public bool C4Allow { get; set; }
    public bool C4Support { get; set; }
    public int C4MaxLayer { get; set; }
    public float C4MaxNoSupportRatio { get; set; }
    public bool C5Allow { get; set; }
    public bool C5Support { get; set; }
    public int C5MaxLayer { get; set; }
    public float C5MaxNoSupportRatio { get; set; }
    /// <summary>
    /// `TypeRef` is nullable, so goods can exist without a value for it.
    /// </summary>
    public Guid? TypeRef { get; set; }

    /// <summary>
    /// As a `[Timestamp]` column, this is set by the database on every insert and update. EF
    /// compares it on save to detect concurrent changes.
    /// </summary>
    [Timestamp]
    [MaxLength(8)]
    [Column(TypeName = "timestamp")]
    public byte[] LastChanged { get; set; }

    public virtual Task Task { get; set; }
  }
}
