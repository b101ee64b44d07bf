using System;
using System.Collections.Generic;
using System.IO;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.CacheManagement;
using Renrotec.Common.Utilities;
using Renrotec.DAL;
using Renrotec.DAL.Connection;
using Renrotec.DAL.DatabaseUpgrades;

namespace Backend.Tests
{
    /// <summary>
    /// The configured site the running program starts with: the configuration database and the pushed CALSAVO
    /// snapshot, as the back office delivers them, made here through the DAL and put in the program's data folder.
    /// Each group of tests adds the rows it needs in its own part of this class.
    /// </summary>
    internal static partial class ConfiguredSite
    {
        static partial void AddSignInAndTables(RenrotecModelContainer db, CALSAVO snapshot);
        static partial void AddOrdersAndPayments(RenrotecModelContainer db, CALSAVO snapshot);
        static partial void AddServices(RenrotecModelContainer db, CALSAVO snapshot);
        static partial void AddInspector(RenrotecModelContainer db, CALSAVO snapshot);
        static partial void AddDatabaseMode(RenrotecModelContainer db, CALSAVO snapshot);

        internal static void Prepare(string dataFolder)
        {
            File.Delete(ConfigurationDatabaseParameters.Instance.ConnectionString);
            CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);
            var snapshot = new CALSAVO { PaymentOptionInActiveSites = new List<PaymentOptionInActiveSites>() };
            using (var db = new RenrotecModelContainer())
            {
                AddSignInAndTables(db, snapshot);
                AddOrdersAndPayments(db, snapshot);
                AddServices(db, snapshot);
                AddInspector(db, snapshot);
                AddDatabaseMode(db, snapshot);
                db.SaveChanges();
            }
            File.Copy(ConfigurationDatabaseParameters.Instance.ConnectionString, Path.Combine(dataFolder, "CALSAVO.sdf"), true);
            Directory.CreateDirectory(Path.Combine(dataFolder, "Sessions"));
            File.WriteAllText(Path.Combine(dataFolder, "Sessions", FileCache.CacheType.CALSAVOJsonData + ".txt"), Convert.ToBase64String(ObjUtils.ConvertToJsonAndCompressNewtonsoft(snapshot)));
        }
    }
}
