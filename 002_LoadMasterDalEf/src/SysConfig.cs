/*
 * Entity for one configuration entry: a Key with its Value stored as text, alongside a DataType
 * string, a Flag and an optional Description.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LoadMaster.DalEf
{
    public class SysConfig
    {
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id {get;set;}
        [Required, StringLength(1024)]
        public string Key {get; set;}
        [Required]
        public string Value {get;set;}
        [Required, StringLength(512)]
        public string DataType {get;set;}
        public bool Flag {get;set;}
        [StringLength(1024)]
        public string Description {get;set;}
        /// <summary>
        /// Rowversion maintained by the database, which EF uses as the concurrency token.
        /// </summary>
        [Timestamp, Column(TypeName="timestamp"),MaxLength(8)]
        public byte[] LastChanged { get; set; }
    }
}
