/*
 * Groups stock levels into menu items and components. The constructor creates both lists empty, so
 * a new instance with nothing added serializes as two empty lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.UnavailableItems
{
        [DataContract, Serializable]
        public class ItemsWithInsufficientStocks
        {
            [DataMember]
            public List<StockLevel> MenuItems { get; set; }

            [DataMember]
            public List<StockLevel> Components { get; set; }

            public ItemsWithInsufficientStocks()
            {
                MenuItems = new List<StockLevel>();
                Components = new List<StockLevel>();
            }
        }
}
