/*
 * Builds the AreaRoles table, which links areas to user roles, and fills it from a source query.
 * The query keeps a job's area access only for areas at one site and for users of that site. The
 * create statement names Areas and UserRoles in its foreign keys, so those tables must exist
 * before it runs.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    [DependsOn(typeof(UserRolePopulator))]
    [DependsOn(typeof(AreaPopulator))]
    internal class AreaRolePopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "AreaRoles"; }
        }

        /// <summary>
        /// Both foreign keys need their referenced tables and rows to exist when the table is
        /// created and loaded.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [AreaRoles] (
  [AreaRoleId] uniqueidentifier NOT NULL
, [AreaId] uniqueidentifier NOT NULL
, [UserRoleId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_AreaRoles] PRIMARY KEY ([AreaRoleId])
, CONSTRAINT [FK_AreaAreaRole] FOREIGN KEY ([AreaId]) REFERENCES [Areas]([AreaId])
, CONSTRAINT [FK_UserRoleAreaRole] FOREIGN KEY ([UserRoleId]) REFERENCES [UserRoles]([UserRoleId])

)";
            }
        }

        /// <summary>
        /// newid() gives each row a fresh AreaRoleId, so ids differ on every run. The UserRoleId
        /// column takes the value of UserJobRateId. For example, a job with access to one area at
        /// the site, held by two site users, yields two rows.
        /// </summary>
        protected override string SELECT_SQL {
            get {
                return @"
SELECT 
	newid() AreaRoleId,
	jaa.AreaId,
	ujr.UserJobRateId UserRoleId
FROM JobAreasAccess jaa
	INNER JOIN AreaSites asi
		ON jaa.AreaId = asi.AreaId
	INNER JOIN UserJobRates ujr
		ON jaa.JobId = ujr.JobId
	INNER JOIN [dbo].[fnGetSiteUsers](@siteId) u
		ON u.UserId = ujr.UserId
	INNER JOIN Jobs j
		ON jaa.JobId = j.JobId
WHERE asi.SiteId  = @siteId
";
            }
        }
    }
}
