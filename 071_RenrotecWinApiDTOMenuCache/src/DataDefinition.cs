/*
 * Gathers every data collection of the menu cache into one object. The constructor gives each of
 * the 23 properties an empty wrapper or list. A fresh instance therefore has no null collections,
 * though the public setters can still set one to null.
 */
using System.Collections.Generic;
using Renrotec.WinApi.DTO.MenuCache.Composite;
using ComponentCategory = Renrotec.WinApi.DTO.MenuCache.Composite.ComponentCategory;

namespace Renrotec.WinApi.DTO.MenuCache
{
	public class DataDefinition
	{

		/// <summary>
		/// The order of these assignments does not matter, because each one creates its own
		/// independent empty object.
		/// </summary>
		public DataDefinition()
		{
			Areas = new Areas();
			// Convenience-center categories, printers, programs and payment options are plain
			// lists rather than ICompositeEntity wrappers.
			ConvenienceCenterCategories = new List<ConvenienceCenterCategory>();
			DayParts = new DayParts();
			Menus = new Menus();
			AreaDayPartMenus = new AreaDayPartMenus();
			ServingOptions = new ServingOptions();
			ServingOptionCategories = new ServingOptionCategories();
			ServingOptionCategoryTags = new ServingOptionCategoryTags();
			Locations = new Locations();
			PricingLevels = new PricingLevels();
			PricingOverrides = new PricingOverrides();
			Printers = new List<Printer>();
			Programs = new List<Program>();
			PromoItems = new PromoItems();
			MenuItemCategories = new MenuItemCategories();
			MenuItemCategoryTags = new MenuItemCategoryTags();
			MenuItems = new MenuItems();
			Courses = new Courses();
			Components = new Components();
			ComponentCategories = new ComponentCategories();
			ComponentCategoryTags = new ComponentCategoryTags();
			Rules = new Rules();
			PaymentOptions = new List<PaymentOption>();
		}

		public Areas Areas { get; set; }

		public List<ConvenienceCenterCategory> ConvenienceCenterCategories { get; set; }

		public Locations Locations { get; set; }

		public AreaDayPartMenus AreaDayPartMenus { get; set; }

		public DayParts DayParts { get; set; }

		public Menus Menus { get; set; }

		public PricingLevels PricingLevels { get; set; }

		public PricingOverrides PricingOverrides { get; set; }

		public MenuItems MenuItems { get; set; }

		public Courses Courses { get; set; }

        public ServingOptions ServingOptions { get; set; }

		public ServingOptionCategories ServingOptionCategories { get; set; }

		public ServingOptionCategoryTags ServingOptionCategoryTags { get; set; }

		public MenuItemCategories MenuItemCategories { get; set; }

		public MenuItemCategoryTags MenuItemCategoryTags { get; set; }

		public Components Components { get; set; }

		public ComponentCategories ComponentCategories { get; set; }

		public ComponentCategoryTags ComponentCategoryTags { get; set; }

		public List<PaymentOption> PaymentOptions { get; set; }

		public List<Printer> Printers { get; set; }

		public List<Program> Programs { get; set; }

		public PromoItems PromoItems { get; set; }

		public Rules Rules { get; set; }

	}
}
