/*
 * Describes one component of an ordered item, extending AdjustableOrderedItem, with a quantity,
 * placement, modifier, display orders and a combo flag.
 */
namespace CyvoFen.Core.DTO.Data
{
	public class Component : AdjustableOrderedItem
	{
		public Component()
		{
			Quantity = 1;
		}

		public enum ComponentModifier { None, Add, Remove, Extra, Change, No, NoPrep, Regular, ServOpt };

		public enum PlacementLocationTag
		{
			All,
			Left,
			Right,
			TopLeft,
			BottomLeft,
			BottomRight,
			TopRight,
			None
		}

		public int Quantity { get; set; }

        /// <summary>
        /// These are public fields, not properties. They default to the first enum members, All and
        /// None.
        /// </summary>
        public PlacementLocationTag Placement;
        public ComponentModifier Modifier;

        public int ComponentCategoryDisplayOrder { get; set; }

        public int KitchenDisplayOrder { get; set; }

        public bool IsComboComponent { get; set; }
	}
}
