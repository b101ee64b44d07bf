using System;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlServerCe;
using log4net;
using System.Reflection;
using System.IO;

namespace TorveTec.Domain.Model.Aggregates.CALSAVOAggregate
{
    /// <summary>
    /// Builds entity connections to database files kept in the CALSAVOStaging folder beside the
    /// executing assembly.
    /// </summary>
    public static class ConnectionFactory
    {
        static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        static string _ConnectionStringFormat = "Data Source={0};Persist Security Info=False;";

        private static string StagingPath
        {
            get { return Path.Combine(AssemblyPath, "CALSAVOStaging"); }
        }

        private static string AssemblyPath
        {
            get
            {
                // CodeBase is a URI, so it goes through Uri.LocalPath to get a file system path
                // before the directory is taken.
                return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            }
        }

        public static EntityConnection CALSAVODatabaseConnection(string filename)
        {
            var m = Path.Combine(StagingPath, filename);
            // Fails early with a logged error. Opening a connection to a missing file would only
            // fail later and with a less clear message.
            if (!File.Exists(m))
            {
                Log.ErrorFormat("File {0} does not exist", m);
                throw new FileNotFoundException(string.Format("File {0} does not exist", m));
            }
            // The metadata names resources embedded in the loaded assemblies. The model resource
            // names must match these exactly.
            return CreateCALSAVOConnection(filename, @"metadata=res://*/Renrotec.DAL.RenrotecModel.csdl|res://*/Renrotec.DAL.RenrotecModel.ssdl|res://*/Renrotec.DAL.RenrotecModel.msl");
        }

        private static EntityConnection CreateCALSAVOConnection(string filename, string metaData)
        {
            return new EntityConnection(new EntityConnectionStringBuilder
            {
                Provider = "System.Data.SqlClient",
                ProviderConnectionString = string.Format(_ConnectionStringFormat, Path.Combine(StagingPath, filename)).ToString(),
                Metadata = metaData
            }.ToString());
        }
    }
}
