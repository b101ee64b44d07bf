using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    ///     <summary>
    ///         EntityType table populator
    ///     </summary>
    internal class EntityTypePopulator : TablePopulator {
        /// <summary>
        ///     The name of the set.
        /// </summary>
        protected override string DestinationTableName {
            // The local table name must match the CREATE TABLE name below.
            get { return "EntityTypes"; }
        }

        /// <summary>
        ///     The create table sql.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                // No primary key is declared, so nothing locally stops two rows from sharing an
                // EntityTypeId.
                return @"
CREATE TABLE [EntityTypes] (
  [EntityTypeId] uniqueidentifier NOT NULL
, [EntityType] nvarchar(100) NOT NULL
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
