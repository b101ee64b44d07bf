using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    ///     <summary>
    ///         KitchenDestinationDisplayMode table populator
    ///     </summary>
    internal class KitchenDestinationDisplayModePopulator : TablePopulator {
        /// <summary>
        ///     The name of the set.
        /// </summary>
        protected override string DestinationTableName {
            // The returned name and the CREATE TABLE name are both used as written.
            get { return "KitchenDestinationDisplayModes"; }
        }

        /// <summary>
        ///     The create table sql.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                // Name is capped at 50 characters and Description at 100. No key is declared.
                return @"
CREATE TABLE [KitchenDestinationDisplayModes] (
  [KitchenDestinationDisplayModeId] uniqueidentifier NOT NULL
, [Name] nvarchar(50) NOT NULL
, [Description] nvarchar(100) NULL
, [EnumName] nvarchar(50) NOT NULL
, [ExternalCode] int NOT NULL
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
