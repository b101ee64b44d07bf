/*
 * Gathers the web-ordering collections into one object: serving options with their categories and
 * tags, pricing levels and overrides, components and their categories, media items and tags,
 * rules, menu items, menus and menu categories. It carries no DataContract attribute, so a
 * data-contract serializer infers its contract from all public read/write properties and uses the
 * property names as they stand. Most properties hold a wrapper class that in turn holds an array.
 * MenuItemCategory and MenuItemCategoryTag hold a single object instead.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering {
    public class DataDefinition {
        
        /// <summary>
        /// Assigns a fresh instance to every property, so code reading a newly built DataDefinition
        /// meets no null wrapper unless one is set to null later. The constructor does not create
        /// the wrappers' own arrays: new Rules(), for example, leaves Rules.Rule null, so callers
        /// must still check the inner array before iterating.
        /// </summary>
        public DataDefinition() {
            this.ServingOptions = new ServingOptions();
            this.ServingOptionCategories = new ServingOptionCategories();
            this.ServingOptionCategoryTags = new ServingOptionCategoryTags();
            this.PricingLevels = new PricingLevels();
            this.PricingOverrides = new PricingOverrides();
            this.Components = new Components();
            this.ComponentCategories = new ComponentCategories();
            this.ComponentCategoryMediaItems = new ComponentCategoryMediaItems();
            this.ComponentCategoryTags = new ComponentCategoryTags();
            this.ComponentMediaItems = new ComponentMediaItems();
            // Uses the MenuItemComponentServingOptions wrapper, whereas MenuItem stores the same
            // element type as a bare array under a property of the same name.
            this.MenuItemComponentServingOptions = new MenuItemComponentServingOptions();
            this.Rules = new Rules();
            this.MenuItems = new MenuItems();
            this.MenuItemMediaItems = new MenuItemMediaItems();
            this.Menus = new Menus();
            this.MenuMediaItems = new MenuMediaItems();
            this.MenuMenuCategories = new MenuMenuCategories();
            this.MenuItemCategory = new MenuItemCategory();
            this.MenuItemCategoryMediaItems = new MenuItemCategoryMediaItems();
            this.MenuItemCategoryTag = new MenuItemCategoryTag();
            this.MenuItemCategoryItems = new MenuItemCategoryItems();
        }


        /// <summary>
        /// Setters are public, so a caller or a deserializer can replace any wrapper after
        /// construction, including with null.
        /// </summary>
        public ServingOptions ServingOptions {
            get;
            set;
        }

        public ServingOptionCategories ServingOptionCategories {
            get;
            set;
        }

        public ServingOptionCategoryTags ServingOptionCategoryTags {
            get;
            set;
        }

        public PricingLevels PricingLevels {
            get;
            set;
        }

        public PricingOverrides PricingOverrides {
            get;
            set;
        }

        public Components Components {
            get;
            set;
        }

        public ComponentCategories ComponentCategories {
            get;
            set;
        }

        public ComponentCategoryMediaItems ComponentCategoryMediaItems {
            get;
            set;
        }

        public ComponentCategoryTags ComponentCategoryTags {
            get;
            set;
        }

        public ComponentMediaItems ComponentMediaItems {
            get;
            set;
        }

        public MenuItemComponentServingOptions MenuItemComponentServingOptions {
            get;
            set;
        }

        public Rules Rules {
            get;
            set;
        }

        public MenuItems MenuItems {
            get;
            set;
        }

        public MenuItemMediaItems MenuItemMediaItems {
            get;
            set;
        }

        public Menus Menus {
            get;
            set;
        }

        public MenuMediaItems MenuMediaItems {
            get;
            set;
        }

        public MenuMenuCategories MenuMenuCategories {
            get;
            set;
        }

        public MenuItemCategory MenuItemCategory {
            get;
            set;
        }

        public MenuItemCategoryMediaItems MenuItemCategoryMediaItems {
            get;
            set;
        }

        public MenuItemCategoryTag MenuItemCategoryTag {
            get;
            set;
        }

        public MenuItemCategoryItems MenuItemCategoryItems {
            get;
            set;
        }
    }
}
