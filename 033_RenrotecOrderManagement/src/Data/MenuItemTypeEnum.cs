namespace Renrotec.OrderManagement
{
    /// <summary>
    /// Enum names of the CALSAVO menu item types looked up by name.
    /// </summary>
    public enum MenuItemTypeEnum
    {
        Combo
    }
}
