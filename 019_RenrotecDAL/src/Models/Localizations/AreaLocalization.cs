/*
 * Entity with an area's translated name and description for one account language. AreaId and
 * AccountLanguageId tie the row to both, and each text is a required ntext column.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class AreaLocalization
    {
        public AreaLocalization()
        {
        }

        public System.Guid AreaLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }
        public System.Guid AreaId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
    }
}
