namespace Renrotec.DAL.Configuration
{
    /// <summary>
    /// Encapsulates system settings configuration elements.
    /// Every configuration element is always present.  It will never be null.
    /// Consuming code should not verify that the elements exist.
    /// </summary>
    public class SystemSettingsConfiguration
    {
        public SystemSettingsConfiguration()
        {
            Miscellaneous = new MiscellaneousSystemSettingsConfiguration();
            Payment = new PaymentSystemSettingsConfiguration();
            TimeClock = new TimeClockSystemSettingsConfiguration();
        }

        /// <summary>
        /// Builds new child objects from the template's children, so reassigning a child setting on
        /// this instance does not change the template's.
        /// </summary>
        public SystemSettingsConfiguration(SystemSettingsConfiguration template)
        {
            Miscellaneous = new MiscellaneousSystemSettingsConfiguration(template.Miscellaneous);
            Payment = new PaymentSystemSettingsConfiguration(template.Payment);
            TimeClock = new TimeClockSystemSettingsConfiguration(template.TimeClock);
        }

        /// <summary>
        /// Private setters keep each child object fixed after construction; only its own properties
        /// can change.
        /// </summary>
        public MiscellaneousSystemSettingsConfiguration Miscellaneous { get; private set; }
        public PaymentSystemSettingsConfiguration Payment { get; private set; }
        public TimeClockSystemSettingsConfiguration TimeClock { get; private set; }
    }
}
