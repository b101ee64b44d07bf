/*
 * Names a way of displaying media. The media join rows for menus, components and component
 * categories refer to it by id.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class MediaDisplayType : Entity
    {
        public MediaDisplayType()
        {
        }

        public Guid MediaDisplayTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
