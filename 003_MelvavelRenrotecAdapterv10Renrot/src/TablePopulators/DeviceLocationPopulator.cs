using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    ///     <summary>
    ///         DeviceLocation table populator
    ///     </summary>
    internal class DeviceLocationPopulator : TablePopulator {
        /// <summary>
        ///     The name of the set.
        /// </summary>
        protected override string DestinationTableName {
            // The local table name must match the CREATE TABLE name below.
            get { return "DeviceLocations"; }
        }

        /// <summary>
        ///     The create table sql.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                // LocationId defaults to a new GUID when an insert omits it. No key is declared,
                // so duplicate rows are allowed.
                return @"
CREATE TABLE [DeviceLocations] (
  [DeviceLocationId] uniqueidentifier NOT NULL
, [DeviceId] uniqueidentifier NOT NULL
, [LocationId] uniqueidentifier DEFAULT (newid()) NOT NULL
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
