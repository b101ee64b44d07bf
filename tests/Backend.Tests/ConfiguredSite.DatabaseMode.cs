using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Backend.Tests
{
    internal static partial class ConfiguredSite
    {
        /// <summary>The port of 053's reporting host that runs beside the program started in database mode.</summary>
        internal static readonly int ReportingPort = RunningWebServices.FreePort();

        /// <summary>
        /// The WCF settings a database-mode start builds its hosts from (host name, secured port) and the reporting
        /// host's address that ReportService calls (LocalService/RenrotecReportingUrl).
        /// </summary>
        static partial void AddDatabaseMode(RenrotecModelContainer db, CALSAVO snapshot)
        {
            Setting(db, "WCF", "ServiceHostName", "localhost");
            Setting(db, "WCF", "SecuredServicePortNumber", RunningWebServices.FreePort().ToString());
            Setting(db, "LocalService", "RenrotecReportingUrl", "http://localhost:" + ReportingPort + "/Renrotec.Reporting");
        }
    }
}
