using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    /// <summary>
    /// Getter-only with no initializer; stays null unless a serializer writes the field.
    /// </summary>
    public class ServingOptionCategoryTag
    {
        public Guid? ServingOptionCategoryTagId { get; }
        public string TagName { get; }
    }
}
