/*
 * Defines the PricingOverride table of named price adjustments. No source query text is supplied.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class PricingOverridePopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "PricingOverride"; }
        }

        /// <summary>
        /// Percent, dollar amount and fixed price are separate nullable float columns, so a row may
        /// set any of them. Name is limited to 50 characters.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [PricingOverride] (
  [PricingOverrideId] uniqueidentifier NOT NULL
, [Name] nvarchar(50) NOT NULL
, [Description] nvarchar(250) NULL
, [PercentAdjustment] float NULL
, [DollarAmountAdjustment] float NULL
, [FixedPrice] float NULL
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
