namespace Renrotec.QSRLibrary.Data
{
    /// <summary>
    /// Values start at 1, so a default Item has Type 0, which matches no member.
    /// </summary>
    public enum ItemTypes
    {
        FoodItem = 1,    /* a regular food item */
        ComboItem = 2,   /* combo parent ID - not used for output */
        /// <summary>
        /// Only meaningful under a ComboItem parent, linked through ParentItemNumber.
        /// </summary>
        PieceDetail = 3, /* combo child ID - used on ComboItem only */
        MixedItem = 4,   /* mixed parent ID - not used for output */
        SideItem = 5,    /* not used for output */
        Condiment = 6,   /* not used for output */
        PizzaSection = 7,
        Menu = FoodItem   /* a plain menu item (SDS message text), shown as a regular food item */
    }
}
