/*
 * A nesting upcharge node: each holds menu item ids, a priority and child upcharges of its own
 * type. Both lists start empty, so a tree can be built by appending.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.DAL.DTO
{
    [Serializable]
    public class ComboQualifierUpcharge
    {
        public ComboQualifierUpcharge()
        {
            MenuItemIds = new List<Guid>();
            ComboQualifierUpcharges = new List<ComboQualifierUpcharge>();
        }
        public List<Guid> MenuItemIds { get; set; }
        public int Priority { get; set; }
        public List<ComboQualifierUpcharge> ComboQualifierUpcharges { get; set; }
    }
}
