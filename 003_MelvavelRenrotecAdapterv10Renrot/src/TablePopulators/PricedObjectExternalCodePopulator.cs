/*
 * Defines a one-column PricedObjectExternalCodes table of integer external codes. No source query
 * text is supplied.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class PricedObjectExternalCodePopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "PricedObjectExternalCodes"; }
        }

        /// <summary>
        /// There is no key or constraint, so duplicate codes are not rejected.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [PricedObjectExternalCodes] (
  [ExternalCode] int NOT NULL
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
