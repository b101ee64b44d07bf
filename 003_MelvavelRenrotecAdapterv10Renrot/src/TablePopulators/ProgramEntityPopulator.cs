/*
 * Defines the ProgramEntities table, which ties a program to an entity and its entity type. No
 * source query text is supplied.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class ProgramEntityPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "ProgramEntities"; }
        }

        /// <summary>
        /// EntityId may be NULL while EntityTypeId is required, so a row can name a type without a
        /// specific entity.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [ProgramEntities] (
  [ProgramEntityId] uniqueidentifier NOT NULL
, [ProgramId] uniqueidentifier NOT NULL
, [EntityId] uniqueidentifier NULL
, [EntityTypeId] uniqueidentifier NOT NULL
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
