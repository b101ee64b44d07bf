/*
 * Keeps one shared configuration object, created on first use, that groups site data with
 * definitions, hardware, labor, menu, restaurant, system settings and break sections. Every caller
 * reaches it through Instance and sees the same sections.
 */
using Renrotec.DAL.DTO.Sites;
namespace Renrotec.DAL.Configuration
{
    using Site = Renrotec.DAL.DTO.Sites.Site;
    public class OrderEntryConfiguration
    {
        private static OrderEntryConfiguration instance;
        public static OrderEntryConfiguration Instance
        {
            get
            {
                // The first read builds the object, and every later read returns that same one.
                if (instance == null)
                {
                    instance = new OrderEntryConfiguration();
                }
                return instance;
            }
        }
        /// <summary>
        /// Being private, only Instance can create it. Each section starts as a new object, so no
        /// property begins null.
        /// </summary>
        private OrderEntryConfiguration()
        {
            Site = new Site();
            Definitions = new DefinitionsConfiguration();
            Hardware = new HardwareConfiguration();
            Labor = new LaborConfiguration();
            Hardware = new HardwareConfiguration();
            Menu = new MenuConfiguration();
            Restaurant = new RestaurantConfiguration();
            SystemSettings = new SystemSettingsConfiguration();
            Break = new BreakConfiguration();
        }
        /// <summary>
        /// Only Site has a public setter, so callers can swap the whole site object.
        /// </summary>
        public Site Site { get; set; }
        public DefinitionsConfiguration Definitions { get; private set; }
        public HardwareConfiguration Hardware { get; private set; }
        public LaborConfiguration Labor { get; private set; }
        public MenuConfiguration Menu { get; private set; }
        public RestaurantConfiguration Restaurant { get; private set; }
        public SystemSettingsConfiguration SystemSettings { get; private set; }
        public BreakConfiguration Break { get; private set; }
    }
}
