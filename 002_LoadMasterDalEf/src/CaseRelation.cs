/*
 * Links two cases by Guid. UpcaseRef and UndercaseRef together form the key, so each pair is
 * stored once.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LoadMaster.DalEf
{
    public class CaseRelation
    {
        [Key]
        [Column(Order = 0)]
        public Guid UpcaseRef { get; set; }
        [Key]
        [Column(Order = 1)]
        public Guid UndercaseRef { get; set; }
    }
}
