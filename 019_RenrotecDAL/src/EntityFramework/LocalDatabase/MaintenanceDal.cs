/*
 * Deletes WCFLogs rows at least daysToPurge days old with one SQL command.
 */
using System;
using System.Data.SqlClient;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    public class MaintenanceDal
    {
        public static void PurgeWCFLogs(int daysToPurge = 14)
        {
            try
            {
                var dataEntities = new RenrotecDataEntities();
                // DATEDIFF counts midnights crossed: with 14, a row logged at 23:59 already
                // qualifies thirteen days and two minutes later.
                dataEntities.Database.ExecuteSqlCommand(
                    "DELETE FROM WCFLogs WHERE DATEDIFF(dd, RequestDateTime, GETDATE())>=@daysToPurge",
                    new SqlParameter("@daysToPurge", daysToPurge)
                    );
            }
            catch (Exception)
            {
                // Failures lose their original exception.
                throw new InvalidProgramException("Error purging WCF Logs");
            }
        }
    }
}
