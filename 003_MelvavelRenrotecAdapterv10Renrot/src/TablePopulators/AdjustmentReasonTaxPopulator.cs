/*
 * Defines the AdjustmentReasonTaxes table in the local SQL Server Compact database, where each row
 * pairs an adjustment reason id with a tax id under a row-GUID key. Its source query is empty, so
 * the populator supplies the table shape and no source query text.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    [DependsOn(typeof(AdjustmentReasonPopulator))]
    [DependsOn(typeof(TaxPopulator))]
    internal class AdjustmentReasonTaxPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "AdjustmentReasonTaxes"; }
        }

        /// <summary>
        /// The key column is marked ROWGUIDCOL. No foreign keys are declared, so the create
        /// statement does not depend on other tables existing.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [AdjustmentReasonTaxes] (
  [AdjustmentReasonTaxId] uniqueidentifier ROWGUIDCOL NOT NULL
, [AdjustmentReasonId] uniqueidentifier NOT NULL
, [TaxId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_AdjustmentReasonTaxes] PRIMARY KEY ([AdjustmentReasonTaxId])
)";
            }
        }

        /// <summary>
        /// Empty query text, so there is no source selection for this table.
        /// </summary>
        protected override string SELECT_SQL {
            get { return @""; }
        }
    }
}
