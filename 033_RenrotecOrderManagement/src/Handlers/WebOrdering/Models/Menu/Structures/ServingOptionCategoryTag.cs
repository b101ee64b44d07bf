using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    /// <summary>
    /// Settable so a serializer can fill it from the menu data.
    /// </summary>
    public class ServingOptionCategoryTag
    {
        public Guid? ServingOptionCategoryTagId { get; set; }
        public string TagName { get; set; }
    }
}
