/*
 * Supplies the SQL for the PaidOutReasons table: the destination schema and a SELECT that mixes
 * account-specific active reasons with system-generated ones.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class PaidOutReasonPopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "PaidOutReasons"; } }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [PaidOutReasons] (
  [PaidOutReasonId] uniqueidentifier NOT NULL
, [Name] nvarchar(4000) NOT NULL
, [ExternalCode] int NOT NULL
, [ExternalCode2] nvarchar(255) NULL
, [IsSystemGenerated] bit NOT NULL
, CONSTRAINT [PK_PaidOutReasons] PRIMARY KEY ([PaidOutReasonId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // AND binds before OR, so a row is read when it is active and belongs to
                // @accountId, or when IsSystemGenerated = 1 whatever its account or active flag;
                // IsActive is filtered on but not copied.
                return @"
SELECT
	PaidOutReasonId,
	Name,
	ExternalCode,
    ExternalCode2,
    IsSystemGenerated
FROM PaidOutReasons
WHERE IsActive = 1
	AND AccountId = @accountId
    OR IsSystemGenerated = 1
";
            }
        }
    }
}
