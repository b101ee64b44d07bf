/*
 * Creates the OperationModes table and copies all source operation modes into it, with no account
 * or site filter.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class OperationModePopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "OperationModes"; }
        }

        /// <summary>
        /// No primary key is declared, so the table itself does not reject duplicate ids.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [OperationModes] (
  [OperationModeId] uniqueidentifier NOT NULL
, [Name] nvarchar(150) NOT NULL
, [Description] nvarchar(255) NOT NULL
, [EnumName] nvarchar(100) NOT NULL
, [ExternalCode] int NOT NULL
)";
            }
        }

        /// <summary>
        /// With no WHERE clause, every source row is copied.
        /// </summary>
        protected override string SELECT_SQL {
            get {
                return @"
SELECT
    OperationModeId,
    Name,
    Description,
    EnumName,
    ExternalCode
FROM OperationModes";
            }
        }

    }
}
