/*
 * Chooses which display-system implementation handles messages, based on the
 * ServiceDisplayManagementEngine setting in the ServiceDisplay section. The factory is a lazily
 * created singleton guarded by a lock. Each GetServiceDisplaySystem call rereads the setting,
 * normalises it and maps it to an adapter.
 */
namespace Renrotec.SDSEngine.SDSManagement
{
    using System;
    using log4net;
    using Renrotec.DAL;
    using Renrotec.Common.Utils;
    using Renrotec.SDSEngine.Interfaces;
    using Renrotec.SDSEngine.SDSManagement.InternalAdapter;
    using Renrotec.DAL.DTO.Configuration;
    using Renrotec.SDSEngine.SDSSimulator;
    using Renrotec.SDSEngine.QSRAdapter;



    public class ServiceDisplaySystemFactory : IServiceDisplaySystemFactory
    {
        #region Singleton
        private static ServiceDisplaySystemFactory instance;

        public static ServiceDisplaySystemFactory Instance
        {
            get
            {
                // The lock is taken on every access, not just the first, so the null check and the
                // assignment cannot race.
                lock (typeof(ServiceDisplaySystemFactory))
                {
                    if ( instance == null )
                    {
                        instance = new ServiceDisplaySystemFactory();
                    }
                    return instance;
                }
            }
        }
        #endregion

        private ServiceDisplaySystemFactory() {}

        #region Private Members
        private static readonly ILog Log = LogManager.GetLogger("SDSManager");
        #endregion

        public IServiceDisplaySystem GetServiceDisplaySystem()
        {
            IServiceDisplaySystem serviceDisplaySystem = null;
			Setting settings = SystemSettings.Instance.GetSetting("ServiceDisplay", "ServiceDisplayManagementEngine");
            if ( settings == null )
            {
                // An absent setting throws, while a setting with an empty value falls through to
                // the qsr default below.
                throw new NullReferenceException("System Setting is missing: ServiceDisplayManagementEngine");
            }

            // Lower-casing lets "Internal" and "INTERNAL" both match the internal case.
            string engineName = settings.Value.ToLower();

            if ( string.IsNullOrEmpty(engineName) )
            {
                engineName = "qsr";
            }

            // Any value containing "simulator", such as "qsrsimulator", is mapped to the emulator.
            if ( engineName.Contains("simulator") )
            {
                engineName = "sim";
            }

            // A name that matches none of the three cases leaves the result null.
            switch ( engineName )
            {
                case "internal":
                    serviceDisplaySystem = InternalServiceDisplaySystem.Instance;
                    break;
                case "qsr":
                    serviceDisplaySystem = ServiceDisplaySystem.Instance;
                    break;
                case "sim":
                    // Unlike the other two cases, this creates a new emulator on every call.
                    serviceDisplaySystem = new ServiceDisplayEmulator();
                    break;
            }

            return serviceDisplaySystem;
        }
        
    }
}
