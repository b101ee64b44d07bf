/*
 * Names and describes one sales category; MenuItem points to it by SalesCategoryId.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class SalesCategory : Entity
    {
        public SalesCategory()
        {
        }

        public Guid SalesCategoryId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
