/*
 * Picks the table-management back end from the TableManagementEngine system setting and hands out
 * the table event listener, through one lazily created shared factory. Each GetTableManagement
 * call reads the setting again, so a changed setting takes effect on the next call.
 */
using Renrotec.Common.Utils;
using Renrotec.GuestEngine.Interfaces;
using Renrotec.GuestEngine.QSRAdapter;
using Renrotec.GuestEngine.QSRSimulator;
using log4net;

namespace Renrotec.GuestEngine.GuestManagement
{
    public class GuestSystemFactory : IGuestSystemFactory
    {
        private const string GUEST_MGMT_QSR = "QSR";
        private const string GUEST_MGMT_SIM = "GuestManagementSimulator";

        private static GuestSystemFactory instance = null;
        private static readonly ILog Log = LogManager.GetLogger("GuestSystemFactory");

        public static GuestSystemFactory Instance
        {
            get
            {
                // Every read of Instance takes the lock, so concurrent first callers still end up
                // with a single factory.
                lock (typeof(GuestSystemFactory))
                {
                    if (instance == null)
                    {
                        instance = new GuestSystemFactory();
                    }

                    return instance;
                }
            }
        }

        private GuestSystemFactory()
        {
        }

        public ITableManagement GetTableManagement()
        {
            // Read from db - add to db to Configuration::Setting
            ITableManagement tableMgmt = null;

            var settingValue = SystemSettings.Instance.GetSetting(SettingCategory.Table, SettingName.TableManagementEngine);

            if (settingValue == null)
            {
                // A missing setting row throws here, while a row with an empty value falls back to
                // the simulator below.
                throw new System.NullReferenceException("System Setting is missing: " + SettingName.TableManagementEngine);
            }

            var guestMgmt = settingValue.Value;

            // Db value may be empty, equals QSR, or equals GuestManagementSimulator
            if (string.IsNullOrEmpty(guestMgmt))
            {
                guestMgmt = GUEST_MGMT_SIM;
            }

            // The match ignores case, so values such as "QSRSimulator" or "simulator" both become
            // GUEST_MGMT_SIM before the switch.
            if (guestMgmt.ToLower().Contains("simulator"))
            {
                guestMgmt = GUEST_MGMT_SIM;
            }
            
            // Only the exact string "QSR" selects the adapter; "qsr" or any other text reaches
            // default and gets a simulator.
            switch (guestMgmt)
            {
                case GUEST_MGMT_QSR: //  "QSR"
                    tableMgmt = QSRAdapter.TableManagement.Instance;
                    break;
                case GUEST_MGMT_SIM: //  "GuestManagementSimulator"
                default:
                    // A new simulator object is created on every call, whereas the QSR case
                    // returns the adapter's shared Instance.
                    tableMgmt = new QSRSimulator.TableManagement();
                    break;
            }

            return tableMgmt;
        }

        public ITableEventListener GetTableEventListener()
        {
            return TableEventListener.Instance;
        }
    }
}
