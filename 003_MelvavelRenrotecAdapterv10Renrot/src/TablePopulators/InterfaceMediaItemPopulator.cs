using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    ///     <summary>
    ///         InterfaceMediaItem table populator
    ///     </summary>
    internal class InterfaceMediaItemPopulator : TablePopulator {
        /// <summary>
        ///     The name of the set.
        /// </summary>
        protected override string DestinationTableName {
            // The local table name must match the CREATE TABLE name below.
            get { return "InterfaceMediaItems"; }
        }

        /// <summary>
        ///     The create table sql.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                // MediaItemId is required but has no foreign key, so this table can be created
                // before any media table.
                return @"
CREATE TABLE [InterfaceMediaItems] (
  [InterfaceMediaItemId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NULL
, [EnumValue] int NULL
, [MediaItemId] uniqueidentifier NOT NULL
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
