/*
 * Builds the Roles table from the source Jobs of one account, renaming JobId to RoleId; only
 * @accountId is bound, as the select names no site.
 */
using Melvavel.RenrotecAdapter_v_1_0.Adapters;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    internal class RolePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "Roles"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return
 @"
CREATE TABLE [Roles] (
  [RoleId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, CONSTRAINT [PK_Roles] PRIMARY KEY ([RoleId])
);";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // UserRolePopulator also reads JobId as RoleId, so the two tables share the same
                // ids.
                return @"
SELECT
    JobId RoleId,
    Name,
    Description
FROM Jobs
WHERE AccountId = @accountId";
            }
        }
    }
}
