/*
 * Maps a goods type row for Entity Framework Code First, with data annotations setting the column
 * rules: a required Name of at most 255 characters, a Description of at most 512, and a rowversion
 * LastChanged.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace LoadMaster.DalEf
{
    public class GoodsType
    {
        public Guid ID { get;  set; }
        [Required]
        [StringLength(255)]
        public string Name { get; set; }
        [StringLength(512)]
        public string Description { get; set; }
        public int Shape { get; set; }
        public float Length { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Weight { get; set; }
        public int Color { get; set; }
        public int BearingLevel { get; set; }
        public bool BottomOnly { get; set; }
        /// <summary>
        /// StackCode has no length attribute, so EF6 maps it to an unbounded string column.
        /// </summary>
        public string StackCode { get; set; }
        public int CaseLevel { get; set; }
        public int CaseType { get; set; }
        public int InnerNumber { get; set; }
        /// <summary>
        /// C0 through C5 each repeat the same four settings: Allow, Support, MaxLayer and
        /// MaxNoSupportRatio.
        /// </summary>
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
        public float NetWeight { get; set; }
        /// <summary>
        /// Nullable, so a goods type may belong to no subscriber; a filter on SubscribeID equal to
        /// a given Guid skips such rows.
        /// </summary>
        public Nullable<Guid> SubscribeID { get; set; }

        /// <summary>
        /// [Timestamp] makes this a database-generated rowversion that EF also treats as a
        /// concurrency token: SaveChanges puts the value read into its WHERE clause and throws
        /// DbUpdateConcurrencyException when no row matches.
        /// </summary>
        [Column(TypeName = "timestamp")]
        [MaxLength(8)]
        [Timestamp]
        public byte[] LastChanged { get; set; }
    }
}
