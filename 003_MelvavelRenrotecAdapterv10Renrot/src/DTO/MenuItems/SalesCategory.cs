/*
 * Names a sales category and lists its menu items, which refer back through
 * MenuItem.SalesCategoryId; the constructor starts MenuItems as an empty list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Renrotec.Integration.Attributes;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class SalesCategory
    {

        public SalesCategory()
        {
            this.MenuItems = new List<MenuItem>();
        }

        public Guid SalesCategoryId { get; set; }  //SalesCategory_Id
        public string Name { get; set; }
        public string Description { get; set; }

        public virtual ICollection<MenuItem> MenuItems { get; set; }
    }
}
