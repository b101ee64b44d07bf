using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    ///     <summary>
    ///         InterfaceDimension table populator
    ///     </summary>
    internal class InterfaceDimensionPopulator : TablePopulator {
        /// <summary>
        ///     The name of the set.
        /// </summary>
        protected override string DestinationTableName {
            // The local table name must match the CREATE TABLE name below.
            get { return "InterfaceDimensions"; }
        }

        /// <summary>
        ///     The create table sql.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                // EnumValue is nullable here, unlike in the colors and fonts tables. The table has
                // no key.
                return @"
CREATE TABLE [InterfaceDimensions] (
  [InterfaceDimensionId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NULL
, [EnumValue] int NULL
, [Dimension] int NOT NULL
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
