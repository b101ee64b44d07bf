using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Reason given for expediting an order item.
    /// </summary>
    public class ExpediteReason
    {
        public System.Guid ExpediteReasonId { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        public System.Guid AccountId { get; set; }
    }
}
