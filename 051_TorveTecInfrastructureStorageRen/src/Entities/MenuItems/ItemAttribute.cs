/*
 * Defines an attribute by field name and an integer data type, and holds the values recorded for
 * it.
 */
using System;
using System.Collections.Generic;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class ItemAttribute : Entity
    {
        public ItemAttribute()
        {
            // Starts with an empty list so callers can add values without a null check.
            this.ItemAttributeValues = new List<ItemAttributeValue>();
        }

        public Guid ItemAttributeId { get; set; }
        public string FieldName { get; set; }
        public int DataType { get; set; }


        public virtual ICollection<ItemAttributeValue> ItemAttributeValues { get; set; }
    }
}
