namespace Renrotec.OrderManagement
{
    /// <summary>
    /// Names of the CALSAVO system settings read by name.
    /// </summary>
    public enum SystemSettingsEnum
    {
        WebOrderingIgnoreItemAvailability
    }
}
