/*
 * Holds the menu lookup tables: dictionaries of combos, components, component categories, menus,
 * menu items and serving options keyed by Guid, plus lookups that group menu items and component
 * data under a Guid. The parameterless constructor starts each of them empty. The template
 * constructor shares the template's collection objects by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.MenuItems;

namespace Renrotec.DAL.Configuration
{
    using Combo = Renrotec.DAL.DTO.Combo;
    using Component = Renrotec.DAL.DTO.MenuItems.Component;
    using ComponentCategory = Renrotec.DAL.DTO.MenuItems.ComponentCategory;
    using Menu = Renrotec.DAL.DTO.MenuItems.Menu;
    using MenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;
    using ServingOption = Renrotec.DAL.DTO.MenuItems.ServingOption;
    /// <summary>
    /// Encapsulates menu configuration elements.
    /// Every configuration element is always present.  It will never be null.
    /// Consuming code should not verify that the elements exist.
    /// </summary>
    public class MenuConfiguration
    {
        public MenuConfiguration()
        {
            Combos = new Dictionary<Guid, Combo>();
            // Holds combos apart from Combos, so a key found in one need not be in the other. Each
            // key maps to one combo.
            CombosByMenuItemId = new Dictionary<Guid, Combo>();
            ComponentCategories = new Dictionary<Guid, ComponentCategory>();
            Components = new Dictionary<Guid, Component>();
            Menus = new Dictionary<Guid, Menu>();
            MenuItems = new Dictionary<Guid, MenuItem>();
            // ILookup has no public constructor, so an empty lookup is made by running ToLookup
            // over an empty sequence. The key and element selectors never run; they only fix the
            // lookup's types to Guid and MenuItem. Indexing the result with any Guid yields an
            // empty sequence, and Contains returns false.
            MenuItemsByMenuItemCategoryId = Enumerable.Empty<object>().ToLookup(_ => default(Guid), _ => default(MenuItem));
            MenuItemComponentsByMenuItemId = Enumerable.Empty<object>().ToLookup(_ => default(Guid), _ => default(MenuItemComponentData));
            MenuItemComponentServingOptionsByMenuItemId = Enumerable.Empty<object>().ToLookup(_ => default(Guid), _ => default(MenuItemComponentServingOptionData));
            MenuItemComponentServingOptionsByComponentId = Enumerable.Empty<object>().ToLookup(_ => default(Guid), _ => default(MenuItemComponentServingOptionData));
            ServingOptions = new Dictionary<Guid, ServingOption>();
        }

        /// <summary>
        /// Shares each collection with the template by reference; nothing is rebuilt or copied.
        /// </summary>
        public MenuConfiguration(MenuConfiguration template)
        {
            Combos = template.Combos;
            CombosByMenuItemId = template.CombosByMenuItemId;
            ComponentCategories = template.ComponentCategories;
            Components = template.Components;
            Menus = template.Menus;
            MenuItems = template.MenuItems;
            MenuItemsByMenuItemCategoryId = template.MenuItemsByMenuItemCategoryId;
            MenuItemComponentsByMenuItemId = template.MenuItemComponentsByMenuItemId;
            MenuItemComponentServingOptionsByMenuItemId = template.MenuItemComponentServingOptionsByMenuItemId;
            MenuItemComponentServingOptionsByComponentId = template.MenuItemComponentServingOptionsByComponentId;
            ServingOptions = template.ServingOptions;
        }

        public IReadOnlyDictionary<Guid, Combo> Combos { get; set; }
        public IReadOnlyDictionary<Guid, Combo> CombosByMenuItemId { get; set; }
        public IReadOnlyDictionary<Guid, ComponentCategory> ComponentCategories { get; set; }
        public IReadOnlyDictionary<Guid, Component> Components { get; set; }
        public IReadOnlyDictionary<Guid, Menu> Menus { get; set; }
        public IReadOnlyDictionary<Guid, MenuItem> MenuItems { get; set; }
        /// <summary>
        /// Unlike the dictionaries, the lookups return an empty sequence for an unknown key instead
        /// of throwing from the indexer.
        /// </summary>
        public ILookup<Guid, MenuItem> MenuItemsByMenuItemCategoryId { get; set; }
        public ILookup<Guid, MenuItemComponentData> MenuItemComponentsByMenuItemId { get; set; }
        public ILookup<Guid, MenuItemComponentServingOptionData> MenuItemComponentServingOptionsByMenuItemId { get; set; }
        public ILookup<Guid, MenuItemComponentServingOptionData> MenuItemComponentServingOptionsByComponentId { get; set; }
        public IReadOnlyDictionary<Guid, ServingOption> ServingOptions { get; set; }
    }
}
