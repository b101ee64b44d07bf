using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    ///     <summary>
    ///         LocationUser table populator
    ///     </summary>
    internal class LocationUserPopulator : TablePopulator {
        /// <summary>
        ///     The name of the set.
        /// </summary>
        protected override string DestinationTableName {
            // The local table name must match the CREATE TABLE name below.
            get { return "LocationUsers"; }
        }

        /// <summary>
        ///     The create table sql.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                // CreatedOn is nullable datetime. No key or foreign key is declared.
                return @"
CREATE TABLE [LocationUsers] (
  [LocationUserId] uniqueidentifier NOT NULL
, [LocationId] uniqueidentifier NOT NULL
, [UserId] uniqueidentifier NOT NULL
, [CreatedOn] datetime NULL
)";
            }
        }

        /// <summary>
        ///     The select sql.
        /// </summary>
        protected override string SELECT_SQL {
            get {
                return "";
            }
        }
    }
}
