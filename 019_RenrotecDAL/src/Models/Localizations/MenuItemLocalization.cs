/*
 * Entity giving a menu item's name and description for one account language. MenuItemId and
 * AccountLanguageId link the row, and both texts are required ntext columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class MenuItemLocalization
    {
        public MenuItemLocalization()
        {
        }

        public System.Guid MenuItemLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }

        public System.Guid MenuItemId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
    }
}
