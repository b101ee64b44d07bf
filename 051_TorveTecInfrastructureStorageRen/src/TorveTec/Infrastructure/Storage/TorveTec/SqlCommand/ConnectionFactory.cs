/*
 * Builds SQL Server Compact connections to a database file and throws FileNotFoundException when
 * the path does not exist. The returned connection is not opened, so the caller must open and
 * dispose it.
 */
namespace TorveTec.Infrastructure.Storage.TorveTec.SqlCommand {
    using log4net;
    using System.Data.SqlServerCe;
    using System.IO;
    using System.Reflection;
    
    public class ConnectionFactory {
        #region Constants
        /// <summary>
        /// The lock timeout is in milliseconds, so 60000 waits up to one minute for a lock.
        /// </summary>
        private const string CALSAVO_CONNECTIONSTRING_FORMAT = "Data Source = {0}; default lock timeout = 60000;";

        #endregion

        #region Private Fields
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        public static SqlCeConnection CreateConnection(string calsavoFilePath) {
            if (!File.Exists(calsavoFilePath)) {
                throw new FileNotFoundException(calsavoFilePath);
            }
            Log.DebugFormat("Connecting to CALSAVO Path {0}", calsavoFilePath);
            return new SqlCeConnection(string.Format(CALSAVO_CONNECTIONSTRING_FORMAT, calsavoFilePath));
        }

    }
}
