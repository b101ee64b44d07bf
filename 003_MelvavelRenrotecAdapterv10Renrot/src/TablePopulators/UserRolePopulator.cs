/*
 * Builds the UserRoles table from each user job rate of the site's users, stored as user-role
 * rows; it depends on the Users and Roles populators.
 */
using Melvavel.RenrotecAdapter_v_1_0.Adapters;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(UserPopulator))]
    [DependsOn(typeof(RolePopulator))]
    internal class UserRolePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "UserRoles"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
            return
 @"
CREATE TABLE [UserRoles] (
  [UserRoleId] uniqueidentifier NOT NULL
, [UserId] uniqueidentifier NOT NULL
, [RoleId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_UserRoles] PRIMARY KEY ([UserRoleId])
);";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // UserJobRateId becomes UserRoleId and JobId becomes RoleId, matching the RoleId
                // that RolePopulator gives each job; the inner join drops users with no job rate.
                return
      @"
SELECT 
	ujr.UserJobRateId UserRoleId,
	ujr.UserId,
	ujr.JobId RoleId

FROM [dbo].[fnGetSiteUsers](@siteId) u

INNER JOIN UserJobRates ujr
        ON u.[UserId] = ujr.[UserId]
";
            }
        }
    }
}
