/*
 * Defines the PermissionFunctions table, which pairs permission ids with function ids. No source
 * query text is supplied.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class PermissionFunctionPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "PermissionFunctions"; }
        }
        /// <summary>
        /// No primary key or foreign keys are declared, so rows are not checked against other
        /// tables.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [PermissionFunctions] (
  [PermissionFunctionId] uniqueidentifier NOT NULL
, [PermissionId] uniqueidentifier NOT NULL
, [FunctionId] uniqueidentifier NOT NULL
)";
            }
        }

        /// <summary>
        /// Empty query text, so there is no source selection.
        /// </summary>
        protected override string SELECT_SQL {
            get { return @""; }
        }

    }
}
