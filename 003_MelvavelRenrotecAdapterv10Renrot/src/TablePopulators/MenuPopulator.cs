/*
 * Creates the local Menus table and copies the name, description, external code and receipt prefix
 * of every menu owned by one account.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class MenuPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "Menus"; }
        }

        /// <summary>
        /// ReceiptPrefix holds at most five characters. Description and ExternalCode may be NULL.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [Menus] (
  [MenuId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NULL
, [ExternalCode] int NULL
, [ReceiptPrefix] NVARCHAR(5) NULL
, CONSTRAINT [PK_Menus] PRIMARY KEY ([MenuId])
)";
            }
        }

        protected override string SELECT_SQL {
            get {
                return @"
SELECT
    MenuId
	,Name
	,Description
    ,ExternalCode
    ,ReceiptPrefix
FROM Menus
WHERE AccountId = @accountId";
            }
        }
    }
}
