/*
 * Holds a menu's name and description. Area, category, media and pricing rows link to it by
 * MenuId.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class Menu : Entity
    {
        public Menu()
        {
        }

        public Guid MenuId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
