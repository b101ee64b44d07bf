/*
 * Defines the PricingOverrideJunction table, which links a pricing override to menus, menu items,
 * components or serving options. No source query text is supplied.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class PricingOverrideJunctionPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "PricingOverrideJunction"; }
        }

        /// <summary>
        /// Every column except the row id is nullable, so a row may fill any subset of the link
        /// columns. No primary or foreign keys are declared.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [PricingOverrideJunction] (
  [PricingOverrideJunctionId] uniqueidentifier NOT NULL
, [MenuId] uniqueidentifier NULL
, [MenuItemId] uniqueidentifier NULL
, [PricingOverrideId] uniqueidentifier NULL
, [MenuItemComponentId] uniqueidentifier NULL
, [MenuItemServingOptionId] uniqueidentifier NULL
, [ComponentId] uniqueidentifier NULL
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
