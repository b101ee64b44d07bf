/*
 * Defines the SiteTransactions table, whose transaction numbers are generated locally. No source
 * query text is supplied.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class SiteTransactionPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "SiteTransactions"; }
        }

        /// <summary>
        /// IDENTITY(1000100,1) numbers rows itself, so the first inserted row gets 1000100 and the
        /// next 1000101. ServerId may be NULL.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [SiteTransactions] (
  [SiteTransactionNumber] int IDENTITY (1000100,1) NOT NULL
, [SiteId] uniqueidentifier NOT NULL
, [ServerId] uniqueidentifier NULL
, [CreateDate] datetime NOT NULL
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
