/*
 * Join row assigning a MenuItem to a PrepCategory with a preparation time in whole seconds, for
 * example 90 for a minute and a half.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public class MenuItemPrepCategory
    {
        public MenuItemPrepCategory()
        {
        }
        public System.Guid MenuItemPrepCategoryId { get; set; }
        public System.Guid MenuItemId { get; set; }
        public System.Guid PrepCategoryId { get; set; }
        public int PrepTimeInSeconds { get; set; }
        public virtual MenuItem MenuItem { get; set; }
        public virtual PrepCategory PrepCategory { get; set; }
    }
}
