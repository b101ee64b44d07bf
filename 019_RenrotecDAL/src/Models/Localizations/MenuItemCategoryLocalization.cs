/*
 * Entity holding a menu item category's name and description in one account language, linked by
 * MenuItemCategoryId and AccountLanguageId. Both texts are required and stored as ntext columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL.Models.Localizations
{
    public class MenuItemCategoryLocalization
    {
        public MenuItemCategoryLocalization()
        {
        }

        public System.Guid MenuItemCategoryLocalizationId { get; set; }
        public System.Guid AccountLanguageId { get; set; }
        public System.Guid MenuItemCategoryId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
    }
}
