/*
 * Defines the TaxRates table of named rates with cycle bounds. No source query text is supplied.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class TaxRatePopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "TaxRates"; }
        }
        /// <summary>
        /// CycleStart and Rate are float columns, while CycleEnd is declared as ntext.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [TaxRates] (
  [TaxRateId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [CycleStart] float NOT NULL
, [CycleEnd] ntext NOT NULL
, [Rate] float NOT NULL
, CONSTRAINT [PK_TaxRates] PRIMARY KEY ([TaxRateId])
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
