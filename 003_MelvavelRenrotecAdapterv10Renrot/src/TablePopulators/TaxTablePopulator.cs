/*
 * Defines the TaxTables table of sale-amount ranges, each carrying a tax value and a tax rate id.
 * No source query text is supplied.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class TaxTablePopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "TaxTables"; }
        }
        /// <summary>
        /// TaxRateId is stored without a foreign key, so this create does not depend on TaxRates
        /// existing.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [TaxTables] (
  [TaxTableId] uniqueidentifier NOT NULL
, [AmtOfSaleStart] float NOT NULL
, [AmtOfSaleEnd] float NOT NULL
, [Tax] ntext NOT NULL
, [TaxRateId] uniqueidentifier NOT NULL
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
