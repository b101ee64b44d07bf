using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    ///     <summary>
    ///         InterfaceColor table populator
    ///     </summary>
    internal class InterfaceColorPopulator : TablePopulator {
        /// <summary>
        ///     The name of the set.
        /// </summary>
        protected override string DestinationTableName {
            // The local table name must match the CREATE TABLE name below.
            get { return "InterfaceColors"; }
        }

        /// <summary>
        ///     The create table sql.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                // Color is limited to seven characters. Longer values would fail on insert. The
                // table has no key.
                return @"
CREATE TABLE [InterfaceColors] (
  [InterfaceColorId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NULL
, [EnumValue] int NOT NULL
, [Color] nvarchar(7) NOT NULL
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
