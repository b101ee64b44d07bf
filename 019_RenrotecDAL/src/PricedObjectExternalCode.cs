/*
 * Single-column entity keyed by ExternalCode; DatabaseGeneratedOption.None means the caller
 * supplies every key value.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    public partial class PricedObjectExternalCode
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ExternalCode { get; set; }
    }
}
