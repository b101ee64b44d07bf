/*
 * Creates the Users table and fills it with the distinct user rows returned by the source function
 * for the site; only @siteId is bound.
 */
using Melvavel.RenrotecAdapter_v_1_0.Adapters;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    internal class UserPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "Users"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return
 @"
CREATE TABLE [Users] (
  [UserId] uniqueidentifier NOT NULL
, [UserName] ntext NOT NULL
, [UserName2] nvarchar(200) NULL -- Required until the current server and client switch to Nickname
, [Nickname] nvarchar(2000) NULL
, [FullName] ntext NOT NULL
, [Disabled] bit NOT NULL
, [KeyCode] ntext NOT NULL
, [ExternalCode] int NULL
, [Password] nchar(60) NULL
, CONSTRAINT [PK_Users] PRIMARY KEY ([UserId])
);";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The COALESCE and ISNULL calls keep NOT NULL columns filled: with Nickname null,
                // UserName falls back to FullName, and with both null it becomes an empty string;
                // a null KeyCode also becomes empty. PasswordHash is stored as Password.
                return
      @"
SELECT DISTINCT
	[UserId],
	COALESCE([Nickname], [FullName], '') [UserName],
	COALESCE([UserName], '') [UserName2],
	[Nickname] [Nickname],
	[FullName],
    [Disabled],
	ISNULL([KeyCode], '') [KeyCode],
	[ExternalCode],
	[PasswordHash] [Password]

FROM [dbo].[fnGetSiteUsers](@siteId)";
            }
        }
    }
}
