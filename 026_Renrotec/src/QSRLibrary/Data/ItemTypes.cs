/// <summary>
/// Refer to UniKds.h in PKds.
/// </summary>
namespace Renrotec.QSRLibrary.Data
{
    /// <summary>
    /// Indicate the type of a item.
    /// </summary>
    public enum ItemTypes
    {
        /// <summary>
        /// Food items.
        /// </summary>
        FoodItem = 0x01,

        /// <summary>
        /// Combo items. e.g. M_COMBO, S_COMBO, CUSTOM_COMBO
        /// </summary>
        ComboItem = 0x02,

        /// <summary>
        /// Extend Modifoer.
        /// </summary>
        PieceDetail = 0x03,

        /// <summary>
        /// If item is a MIXED_ITEM or CUSTOM_MIXED
        /// </summary>
        MixedItem = 0x04,

        /// <summary>
        /// Side Item.
        /// </summary>
        SideItem = 0x05,

        /// <summary>
        /// Modifier.
        /// </summary>
        Condiment = 0x06,

        /// <summary>
        /// For pizza.
        /// </summary>
        PizzaSection = 0x07,
    }

}
