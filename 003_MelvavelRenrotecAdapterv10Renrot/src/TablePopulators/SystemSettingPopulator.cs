/*
 * Builds a site's SystemSettings table by overriding three members of TablePopulator: the
 * destination table name, a CREATE TABLE statement and one large SQL Server SELECT. That SELECT is
 * many queries joined by UNION ALL. Each query yields the ten columns of the CREATE TABLE, in the
 * same order. Stored setting rows are copied with site overrides applied, but children of nine
 * parent settings are left out of that copy and rebuilt from per-site, per-concept and per-account
 * tables, mostly by turning each table column into one setting row. The SQL expects @siteId and
 * @accountId to be bound by the caller, and one query also embeds a value read from the
 * application config.
 */
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Holds no state of its own; all behaviour lives in three overridden string properties, so
    /// SELECT_SQL is assembled again on every read.
    /// </summary>
    internal class SystemSettingPopulator : TablePopulator
    {
        /// <summary>
        /// The SELECT branches read a source table with this same name (FROM [SystemSettings]), so
        /// the stored settings and the rebuilt table share one name and column set.
        /// </summary>
        protected override string DestinationTableName
        {
            get { return "SystemSettings"; }
        }
        /// <summary>
        /// Column order here matches the column order of every SELECT branch, which UNION ALL and
        /// the insert rely on. SystemSettingId is the primary key, and UNION ALL keeps duplicates,
        /// so the combined SELECT must not return one id twice. Branches using newid() get a fresh
        /// id per row, but branches that copy stored ids depend on their filters not overlapping.
        /// ModifiedOn has a default, yet the shown branches supply their own value, either the
        /// stored one or getdate().
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                // Value is a nullable ntext, so the branches can pass a NULL value through
                // unchanged, as the access-token row does when no active token exists. Name is
                // limited to 100 characters, which holds the renamed and dotted names the branches
                // produce.
                return @"
CREATE TABLE [SystemSettings] (
  [SystemSettingId] uniqueidentifier NOT NULL
, [Name] nvarchar(100) NOT NULL
, [Description] nvarchar(500) NULL
, [CategoryId] int NULL
, [NodeTypeId] int NOT NULL
, [ValueTypeId] int NOT NULL
, [Value] ntext NULL
, [ParentSettingId] uniqueidentifier NULL
, [ModifiedOn] datetime DEFAULT (getdate()) NOT NULL
, [Notes] nvarchar(1000) NULL
, CONSTRAINT [PK_SystemSettings] PRIMARY KEY ([SystemSettingId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            // A new list is built each time the property is read, and the config value embedded in
            // the fixed-URL row is read at that same moment, so a change to the config shows up in
            // the next SQL string built.
            get
            {
                //Build a list of strings (in this case, a list of SelectSql queries combined by a UNION)
                var sqlStatements = new List<string>();
                // Copies every stored setting and applies the site's override first: COALESCE
                // takes the override value, then the stored value, then ''. For example, stored
                // 'A' with override 'B' gives 'B', and stored NULL with no override gives ''. The
                // derived table ssso is the override table with one setting's rows replaced by
                // rows built from each site's concept MediaItemIdLogo, so that setting follows the
                // concept. SELECT * there needs SystemSettingSiteOverride to have four columns
                // whose order matches the synthesized SELECT: a new id, the setting id, the site
                // id and the value.
                sqlStatements.Add(@"
SELECT 
	ss.[SystemSettingId]
	,ss.[Name]
	,CONVERT(nvarchar(1000), ss.[Description]) [Description]
	,ss.[CategoryId]
	,ss.[NodeTypeId]
	,ss.[ValueTypeId]
	,COALESCE(ssso.[Value], ss.[Value],'') Value
	,ss.[ParentSettingId]
	,ss.[ModifiedOn]
	,ss.[Notes]
FROM [SystemSettings] ss
CROSS JOIN Sites st
LEFT JOIN 
	(SELECT * FROM SystemSettingSiteOverride
		WHERE SystemSettingId <>'44131D1D-3E77-4636-9E7A-77835D118581'
		UNION ALL
		SELECT newid(), '44131D1D-3E77-4636-9E7A-77835D118581', s.SiteId, CONVERT(nvarchar(50),c.MediaItemIdLogo)
			FROM Concepts c
				INNER JOIN Sites s
					ON c.ConceptId = s.ConceptId) ssso
	ON ss.SystemSettingId = ssso.SystemSettingId
		AND ssso.SiteId = st.SiteId
WHERE st.SiteId = @siteId

AND ss.SystemSettingId <> '01F380BA-E4B4-4246-9819-E6AC0C4C83A6'	-- AccountId
	AND ss.ParentSettingId NOT IN ('4AD0251E-D505-4159-AF27-F302A8EC55B0', -- Email
									'538CAFE6-BA18-4427-BE53-B10C19CE0F46', -- Kitchen
									'7EA77D2D-AB99-4D31-B4BC-0F76B4D5D98C', --online ordering
									'66AAF64B-F56B-49BE-A75D-70C5850BCCEF', --receipt
									'E20BE7DA-C9E7-44D3-810D-A8CAD80E1A58', --client app
									'74D0A8B7-3822-4DEA-8F6B-97E5BFE245D7', -- service display
									'1325B48C-90B5-4184-AFE4-A39B688B7111', --table
									'C7CD693F-D1C7-455B-B2C9-0AC8F094C5F8', --timeclock
									'81F8D3C2-CF9F-4825-9A03-F08200673B63' -- payment
)");

                // Adds stored rows picked by name, with their raw stored Value and no site
                // override. In the first branch, the NOT IN test is unknown for a row whose
                // ParentSettingId is NULL, so such rows are dropped there and come back only
                // through a branch like this one. A listed name whose parent is non-NULL and not
                // among the nine excluded ids passes both branches, giving the same
                // SystemSettingId twice. Several dotted names in this list are also produced by
                // the payment branch's renaming, so one Name can arrive with two different ids.
                sqlStatements.Add(@"
SELECT 
	ss.[SystemSettingId]
	, ss.[Name]
	, ss.[Description]
	,ss.[CategoryId]
	,ss.[NodeTypeId]
	,ss.[ValueTypeId]
	,ss.[Value]
	,ss.[ParentSettingId]
	,ss.[ModifiedOn]
	,ss.[Notes]
FROM [SystemSettings] ss
WHERE Name IN (
			'ROOT',
			'HttpPingUrl',
			'Mercury.MerchantId',
			'Mercury.WebServiceUrl',
			'Mercury.WebServiceUrl2',
			'Mercury.HostList',
			'Heartland.LicenseId',
			'Heartland.Site_Id',
			'Heartland.DeviceId',
			'Heartland.UserName',
			'Heartland.WebServiceUrl',
			'Magensa.ProcessorName',
            'Magensa.CustomerCode',
			'Magensa.UserName',
			'Magensa.WebServiceUrl',
			'Heartland.DeveloperId',
			'Heartland.VersionNbr',
			'WorldPay.AccountId',
            'WorldPay.SubId',
			'WorldPay.WebServiceUrl',
			'TSYS.DeveloperId',
			'TSYS.TransactionKey',
			'TSYS.DeviceId',
			'TSYS.UserName',
			'TSYS.WebServiceUrl',
			'Paytronix.WebServiceUrl',
			'Paytronix.StoreNumber',
			'Paytronix.PortNumber',
			'IsGuestUIEnabled')");

                // Supplies the single setting that the first branch excludes by id. It keeps that
                // row's stored fields but replaces Value with the site's AccountId as text. The
                // CROSS JOIN with the SiteId filter gives exactly one row when the site exists and
                // none when it does not. Because the id is fixed in both places, changing it in
                // one branch without the other would either drop the setting or return it twice.
                sqlStatements.Add(@"
SELECT 
	  [SystemSettingId]
	  ,ss1.[Name]
	  ,CONVERT(nvarchar(1000),[Description]) [Description]
	  ,[CategoryId]
	  ,[NodeTypeId]
	  ,[ValueTypeId]
	  ,CONVERT(nvarchar(max),s.AccountId) Value
	  ,[ParentSettingId]
	  ,[ModifiedOn]
	  ,[Notes]
FROM SystemSettings ss1
	CROSS JOIN Sites s
WHERE SiteId = @siteId
		AND ss1.SystemSettingId='01F380BA-E4B4-4246-9819-E6AC0C4C83A6'

");
                // Emits one fixed row whose Value comes from the app setting read through
                // ConfigurationManager. A missing key gives ''. Each single quote is doubled so
                // the text stays inside the SQL string literal: a value of ab'c is written as
                // 'ab''c', which SQL reads back as ab'c. Its ParentSettingId is the id the first
                // branch labels payment, so this row sits beside the payment pivot rows that
                // replace that parent's stored children.
                sqlStatements.Add(@"
SELECT 
	CONVERT(uniqueidentifier, '75876ce4-7705-4318-a2a4-af13e14cce15') [SystemSettingId]
	,'Shift4.WebServiceUrl' [Name]
	,'Payment' [Description]
	,1 [CategoryId]
	,32767 [NodeTypeId]
	,0 [ValueTypeId]
	,'" + (System.Configuration.ConfigurationManager.AppSettings["Shift4.Uri"] ?? string.Empty).Replace("'", "''") + @"' [Value]
	,CONVERT(uniqueidentifier, '81F8D3C2-CF9F-4825-9A03-F08200673B63') [ParentSettingId]
	,GETDATE() [ModifiedOn]
	,'Shift4 main web service url' [Notes]
");

                // A fixed row with a literal id. The next branch uses that id as the
                // ParentSettingId of its four rows, so the two literals must change together. Its
                // own parent is the same GUID used later by AllowManualOpenClose and the
                // integration rows, written there in upper case. uniqueidentifier comparison
                // ignores letter case, so they are one value.
                sqlStatements.Add(@"
SELECT
	CONVERT(uniqueidentifier,'cfdf04d2-15fe-4ae3-aa49-2f7bfb05a54f') SystemSettingId,
	CONVERT(nvarchar(128), 'AutoLogOff') Name,
	CONVERT(nvarchar(128), 'AutoLogOff') Description,
	1 CategoryId,
	1 NodeTypeId,
	0 ValueTypeId,
	CONVERT(nvarchar(max),'') Value,
	CONVERT(uniqueidentifier, 'd29eb42e-3dc4-450c-bd16-f9f085cc9236') [ParentSettingId],
	getdate() ModifiedOn,
	'' Notes
");

                // Turns AutoLogoffConceptSettings columns into one row per column, parented to the
                // AutoLogOff row above. Both the site's concept row and any row marked
                // IsDefaultValue pass the WHERE, so more than four candidate rows can exist. TOP 4
                // caps the output at four, the number of named columns, taking the site's concept
                // rows first and keeping one settings row's columns together. Columns not named
                // in the CASE get ''.
                sqlStatements.Add(@"
SELECT * FROM (SELECT TOP 4
	newid() SystemSettingId,
	CONVERT(nvarchar(128),sc.[Name]) [Name],
	CONVERT(nvarchar(128),sc.[Name]) [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	CONVERT(nvarchar(max), CASE
		WHEN sc.Name = 'CounterServiceModeAutoLogoffInSec' THEN t.CounterServiceModeAutoLogoffInSec
		WHEN sc.Name = 'DefaultAutoLogoffInSec' THEN t.DefaultAutoLogoffInSec
		WHEN sc.Name = 'DriveThruModeAutoLogoffInSec' THEN t.DriveThruModeAutoLogoffInSec
		WHEN sc.Name = 'TableServiceModeAutoLogoffInSec' THEN t.TableServiceModeAutoLogoffInSec
	ELSE
		''
	END) [Value],
	CAST('cfdf04d2-15fe-4ae3-aa49-2f7bfb05a54f' as uniqueidentifier) [ParentSettingId],
	getdate() [ModifiedOn],
	'' [Notes]
FROM syscolumns sc
	INNER JOIN sysobjects so
		ON sc.id = so.id
		AND so.[type] = 'U'
		AND so.[Name] = 'AutoLogoffConceptSettings'
		AND sc.[name] NOT IN ('IsDefaultValue','AutoLogoffConceptSettingId','ConceptId')
	CROSS JOIN AutoLogoffConceptSettings t
	LEFT JOIN Sites s
		ON t.ConceptId = s.ConceptId
WHERE s.SiteId = @siteId
		OR t.IsDefaultValue = 1
ORDER BY CASE WHEN s.SiteId = @siteId THEN 0 ELSE 1 END, t.AutoLogoffConceptSettingId, s.SiteId, sc.[name]
) autoLogoff
");

                // Pivots the site's EmailSiteSettings row into one setting per column, skipping
                // the key, site and default-flag columns. The syscolumns rows filtered by the
                // table's object id list its columns, the CROSS JOIN pairs each column name with
                // the site's row, and the CASE reads the matching column. For example, SMTPHost
                // 'h' and SMTPPort 25 give rows SMTPHost='h' and SMTPPort='25'. SMTPUseSSL is
                // written '1' or '0', and a NULL bit gives '0'. A column not named in the CASE
                // still becomes a row valued ''. The parent is the first branch's Email id, so
                // these rows replace the stored children.
                sqlStatements.Add(@"
SELECT
	newid() SystemSettingId,
	sc.[name] [Name],
	CONVERT(nvarchar(1000),sc.[name]) [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	ISNULL(CASE WHEN sc.[name] = 'SMTPFromAddress'
			THEN CONVERT(nvarchar(2000),ess.SMTPFromAddress)
		WHEN sc.[name] = 'SMTPSSLUserName'
			THEN CONVERT(nvarchar(2000),ess.SMTPSSLUserName)
		WHEN sc.[name] = 'SMTPUseSSL'
			THEN CASE WHEN ess.SMTPUseSSL = 1 THEN '1' ELSE '0' END
		WHEN sc.[name] = 'SMTPSSLPassword'
			THEN CONVERT(varchar(2000), ess.SMTPSSLPassword)
		WHEN sc.[name] = 'SMTPPort'
			THEN CONVERT(varchar(2000), ess.SMTPPort)
		WHEN sc.[name] = 'SMTPHost'
			THEN CONVERT(varchar(2000), ess.SMTPHost)
		WHEN sc.[name] = 'PasswordResetSubject'
			THEN CONVERT(varchar(2000), ess.PasswordResetSubject)
		WHEN sc.[name] = 'PasswordResetMessage'
			THEN CONVERT(varchar(max), ess.PasswordResetMessage)
	ELSE CONVERT(nvarchar(2000),'')
	END,'') Value,
	CAST('4AD0251E-D505-4159-AF27-F302A8EC55B0' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM syscolumns sc
	CROSS JOIN EmailSiteSettings ess
	INNER JOIN Sites s
		ON s.SiteId = ess.SiteId
WHERE
		s.SiteId = @siteId
		AND 
		sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'EmailSiteSettings')
		AND sc.[name]<>'IsDefaultValue'
		AND sc.[name]<>'EmailSiteSettingId'
		AND sc.[name]<>'SiteId'
");

                // Same column pivot over GuestFacingSiteSettings. Bits become 'true' or 'false',
                // and columns not named in the CASE default to 'false' rather than ''. ValueTypeId
                // is 0 for DefaultUrl and 3 for every other column. IsMembershipEnabled is emitted
                // as MembershipEnabled. IsPreOrderEnabled is parented to the payment id, where the
                // payment branch skips its own column of that name, so this is the one row of that
                // name under payment. The other rows use a parent that the first branch does not
                // exclude, so stored children of that parent are also copied.
                sqlStatements.Add(@"
SELECT
	newid() SystemSettingId,
	CASE
		WHEN sc.[name] = 'IsMembershipEnabled' THEN 'MembershipEnabled'
		ELSE sc.[name]
	END [Name],
	CONVERT(nvarchar(1000),sc.[name]) [Description],
	1 CategoryId,
	32767 NodeTypeId,
	ISNULL(CASE 
				WHEN sc.[name] = 'DefaultUrl' THEN 0
		ELSE 3
	END, 0) ValueTypeId,
	CONVERT(nvarchar(2000),ISNULL(CASE 
		WHEN sc.[name] = 'IsPreOrderEnabled'
			THEN CASE WHEN gfss.IsPreOrderEnabled = 1 THEN 'true' ELSE 'false' END
		WHEN sc.[name] = 'IsMembershipEnabled'
			THEN CASE WHEN gfss.IsMembershipEnabled = 1 THEN 'true' ELSE 'false' END
		WHEN sc.[name] = 'IsWebBrowsingEnabled'
			THEN CASE WHEN gfss.IsWebBrowsingEnabled = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'IsMultipleLanguagesEnabled'
			THEN CASE WHEN gfss.IsMultipleLanguagesEnabled = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'IsConvenienceCenterEnabled'
			THEN CASE WHEN gfss.IsConvenienceCenterEnabled = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'IsPaymentNotAllowed'
			THEN CASE WHEN gfss.IsPaymentNotAllowed = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'IsEmailOptInAllowed'
			THEN CASE WHEN gfss.IsEmailOptInAllowed = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'GratuitySelectedByDefault'
			THEN CONVERT(nvarchar(2000), gfss.GratuitySelectedByDefault)
        WHEN sc.[name] = 'SuggestedGratuity'
			THEN CONVERT(nvarchar(2000), gfss.SuggestedGratuity)
        WHEN sc.[name] = 'DefaultLanguageId'
			THEN CONVERT(nvarchar(2000), COALESCE(gfss.DefaultLanguageId, CAST(CAST(0 AS BINARY) AS UNIQUEIDENTIFIER)))
        WHEN sc.[name] = 'KioskPrompt'
		    THEN CONVERT(nvarchar(2000), gfss.KioskPrompt)
		WHEN sc.[name] = 'DefaultUrl' 
            THEN gfss.DefaultUrl 	ELSE 'false' END,'false')) Value,
	CASE WHEN sc.[name] = 'IsPreOrderEnabled' THEN
        CAST('81f8d3c2-cf9f-4825-9a03-f08200673b63' as uniqueidentifier) -- Legacy -- Emit IsPreOrderEnabled to Payment subsystem
    ELSE
        CAST('17474ec5-eb0a-442f-9c36-2011ad3408da' as uniqueidentifier)
    END ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM syscolumns sc
	CROSS JOIN GuestFacingSiteSettings gfss
	INNER JOIN Sites s
		ON s.SiteId = gfss.SiteId
WHERE s.SiteId= @siteId
		AND sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'GuestFacingSiteSettings')
		AND sc.[name]<>'IsDefaultValue'
		AND sc.[name]<>'SiteId'
");
                // Pivot of JukeboxSiteSettings. IsEnabled is emitted as JukeboxIsEnabled with
                // 'true' or 'false'. The host id and API key are copied as text, and any other
                // column gives ''. The parent id is shared with the next branch and is not among
                // the nine that the first branch excludes, so stored children of it still come
                // through there as well.
                sqlStatements.Add(@"
SELECT
	newid() SystemSettingId,
	CASE
			WHEN sc.[name]='IsEnabled'
				THEN 'JukeboxIsEnabled'
			ELSE
				sc.[name]
	END [Name],
	sc.[name] [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	CAST(ISNULL(CASE
		WHEN sc.[name] = 'IsEnabled'
			THEN CASE WHEN ess.IsEnabled = 1 THEN 'true' ELSE 'false' END
		WHEN sc.[name] = 'iJukeboxHostId'
			THEN CONVERT(nvarchar(2000), ess.[iJukeboxHostId])
		WHEN sc.[name] = 'iJukeboxApiKey'
			THEN CONVERT(nvarchar(2000), ess.[iJukeboxApiKey])
				ELSE CONVERT(nvarchar(2000),'')
			END,'') as nvarchar(max)) Value,
	CAST('88268881-C293-429E-8CCA-8FF98C5A45D5' as uniqueidentifier) [ParentSettingId],
	getdate() [ModifiedOn],
	CONVERT(nvarchar(2000),'') [Notes]
FROM syscolumns sc
	CROSS JOIN JukeboxSiteSettings ess
	INNER JOIN Sites s
		ON s.SiteId = ess.SiteId
WHERE
		s.SiteId = @siteId
		AND 
		sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'JukeboxSiteSettings')
		AND sc.[name]<>'IsDefaultValue'
		AND sc.[name]<>'JukeboxSiteSettingId'
		AND sc.[name]<>'SiteId'
");
                // Same parent as the previous branch, but read per account. The settings row is
                // found through the site's AccountId, so every site of one account gets identical
                // values. MenuItemId is emitted as JukeboxMenuItemId. Only AccountId and
                // IsDefaultValue are skipped, so any further column becomes a row valued ''.
                sqlStatements.Add(@"
SELECT
	newid() SystemSettingId,
	CASE
			WHEN sc.[name]='MenuItemId'
				THEN 'JukeboxMenuItemId'
			ELSE
				sc.[name]
	END [Name],
	sc.[name] [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	CAST(ISNULL(CASE
		  WHEN sc.[name] = 'MenuItemId'
			  THEN CONVERT(nvarchar(2000), ess.[MenuItemId])
	  ELSE CONVERT(nvarchar(2000),'')
	END,'') as nvarchar(max)) Value,
	CAST('88268881-C293-429E-8CCA-8FF98C5A45D5' as uniqueidentifier) [ParentSettingId],
	getdate() [ModifiedOn],
	CONVERT(nvarchar(2000),'') [Notes]
FROM syscolumns sc
	CROSS JOIN JukeboxAccountSettings ess
	INNER JOIN Sites s
		ON s.AccountId = ess.AccountId
WHERE
		s.SiteId = @siteId
		AND 
		sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'JukeboxAccountSettings')
		AND sc.[name] <> 'AccountId'
		AND sc.[name] <> 'IsDefaultValue'
");
                // Kitchen pivot under the first branch's Kitchen id. The PrinterId column is
                // emitted as ScheduledOrderPrinter. The receipt branch renames its own PrinterId
                // to LabelPrinter, so the two printer columns end up under different names.
                // PresentationMode is converted to varchar(25), and bit columns become 'true' or
                // 'false', with NULL giving 'false'. The outer CAST makes this branch's Value
                // nvarchar(max).
                sqlStatements.Add(@"
SELECT
	newid() SystemSettingId,
	CASE WHEN sc.[name] = 'PrinterId'
		THEN 'ScheduledOrderPrinter'
	ELSE
		sc.[name]
	END [Name],
	CONVERT(nvarchar(1000), sc.[name]) [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	CAST(ISNULL(CASE WHEN sc.[name] = 'KitchenManagementEngine'
			THEN CONVERT(nvarchar(2000),ess.KitchenManagementEngine)
		WHEN sc.[name] = 'PrinterId'
			THEN CONVERT(nvarchar(2000),ess.PrinterId)
		WHEN sc.[name] = 'QSRKitchenAdapterQueue'
			THEN CONVERT(nvarchar(2000),ess.QSRKitchenAdapterQueue)
		WHEN sc.[name] = 'PresentationMode'
			THEN CONVERT(varchar(25), ess.PresentationMode)
		WHEN sc.[name] = 'EnableVideoOnTheFly'
			THEN CASE WHEN ess.EnableVideoOnTheFly = 1 THEN 'true' ELSE 'false' END
		WHEN sc.[name] = 'DisplayGuestIdentifierInKitchen'
			THEN CASE WHEN ess.DisplayGuestIdentifierInKitchen = 1 THEN 'true' ELSE 'false' END
		WHEN sc.[name] = 'EnableNotifyOtherStations'
			THEN CASE WHEN ess.EnableNotifyOtherStations = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'ConsolidateLikeItems'
			THEN CASE WHEN ess.ConsolidateLikeItems = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'ItemsOnExistingCheck'
			THEN CASE WHEN ess.ItemsOnExistingCheck = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'PrintBINNumPriorToPrepDesc'
			THEN CASE WHEN ess.PrintBINNumPriorToPrepDesc = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'PrintItemByCourse'
			THEN CASE WHEN ess.PrintItemByCourse = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'UseExternalCodeForOrderType'
			THEN CASE WHEN ess.UseExternalCodeForOrderType = 1 THEN 'true' ELSE 'false' END

	ELSE CONVERT(nvarchar(2000),'')
	END,'') as nvarchar(max)) Value,
	CAST('538CAFE6-BA18-4427-BE53-B10C19CE0F46' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM syscolumns sc
	CROSS JOIN KitchenSiteSettings ess
	INNER JOIN Sites s
		ON s.SiteId = ess.SiteId
WHERE
		s.SiteId = @siteId
		AND sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'KitchenSiteSettings')
		AND sc.[name]<>'IsDefaultValue'
		AND sc.[name]<>'KitchenSiteSettingId'
		AND sc.[name]<>'SiteId'
");
                // Repeats the first branch's override logic but keeps only names matching the
                // three filters, whatever their parent. The first LIKE matches names starting with
                // its prefix, the second matches names ending in HtmlTemplate, and LogoPath is
                // matched exactly. This brings back such settings under the nine excluded parents,
                // with the site override applied. A matching row whose parent the first branch
                // does not exclude is returned by both branches.
                sqlStatements.Add(@"
SELECT 
	ss.[SystemSettingId]
	,ss.[Name]
	,CONVERT(nvarchar(1000), ss.[Description]) [Description]
	,ss.[CategoryId]
	,ss.[NodeTypeId]
	,ss.[ValueTypeId]
	,COALESCE(ssso.[Value], ss.[Value],'') Value
	,ss.[ParentSettingId]
	,ss.[ModifiedOn]
	,ss.[Notes]
FROM [SystemSettings] ss
CROSS JOIN Sites st
LEFT JOIN 
	(SELECT * FROM SystemSettingSiteOverride
		WHERE SystemSettingId <>'44131D1D-3E77-4636-9E7A-77835D118581'
		UNION ALL
		SELECT newid(), '44131D1D-3E77-4636-9E7A-77835D118581', s.SiteId, CONVERT(nvarchar(50),c.MediaItemIdLogo)
			FROM Concepts c
				INNER JOIN Sites s
					ON c.ConceptId = s.ConceptId) ssso
	ON ss.SystemSettingId = ssso.SystemSettingId
		AND ssso.SiteId = st.SiteId
WHERE st.SiteId = @siteId
AND (ss.Name like 'Valutec.%' OR ss.Name like '%HtmlTemplate' OR ss.Name='LogoPath')
");

                // Online-ordering pivot under the first branch's online ordering id. The four bit
                // columns become 'true' or 'false', and a NULL reaches the inner ELSE, giving
                // 'false'. Hours of operation and IP address are copied as text. Any other column,
                // apart from the three skipped ones, gives ''.
                sqlStatements.Add(@"
SELECT
	newid() SystemSettingId,
	sc.[name] [Name],
	sc.[name] [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	cast(ISNULL(CASE
		WHEN sc.[name] = 'OnlineOrderingEnabled'
			THEN CASE WHEN ess.OnlineOrderingEnabled = 1 THEN 'true' ELSE 'false' END
		WHEN sc.[name] = 'ViewingMenuEnabled'
			THEN CASE WHEN ess.ViewingMenuEnabled = 1 THEN 'true' ELSE 'false' END
		WHEN sc.[name] = 'PreOrdersEnabled'
			THEN CASE WHEN ess.PreOrdersEnabled = 1 THEN 'true' ELSE 'false' END
		WHEN sc.[name] = 'TakeoutOrdersEnabled'
			THEN CASE WHEN ess.TakeoutOrdersEnabled = 1 THEN 'true' ELSE 'false' END
		WHEN sc.[name] = 'HoursOfOperation'
			THEN CONVERT(nvarchar(2000),ess.HoursOfOperation)
		WHEN sc.[name] = 'IpAddress'
			THEN CONVERT(nvarchar(2000),ess.IpAddress)
	ELSE CONVERT(nvarchar(2000),'')
	END,'') as nvarchar(max)) Value,
	CAST('7EA77D2D-AB99-4D31-B4BC-0F76B4D5D98C' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM syscolumns sc
	CROSS JOIN OnlineOrderingSiteSettings ess
	INNER JOIN Sites s
		ON s.SiteId = ess.SiteId
WHERE
		s.SiteId = @siteId
		AND  sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'OnlineOrderingSiteSettings')
		AND sc.[name]<>'IsDefaultValue'
		AND sc.[name]<>'OnlineOrderingSiteSettingId'
		AND sc.[name]<>'SiteId'
");
                // Payment pivot under the first branch's payment id. The first CASE renames
                // columns to dotted names: a column named as a prefix followed by a field becomes
                // Prefix.Field, and unlisted columns keep their own name. IsSignedChitRequired
                // becomes CustomerPaymentSignature, valued RequiresSignedChit or SignOnStaffScreen
                // instead of true or false. Many value arms use column names without the ess
                // alias. Those names resolve only while neither syscolumns nor Sites has a column
                // of the same name. IsPreOrderEnabled is skipped here and supplied by the
                // guest-facing branch.
                sqlStatements.Add(@"
SELECT
	newid() SystemSettingId,
	CASE
	WHEN sc.[name] = 'IsSignedChitRequired'
		THEN 'CustomerPaymentSignature'
	WHEN sc.[name] = 'PPIAccountToken'
		THEN 'PPI.AccountToken'
	WHEN sc.[name] = 'PaytronixGiftCardMerchantId'
		THEN 'Paytronix.MerchantId'
	WHEN sc.[name] = 'PaytronixGiftCardStoreCode'
		THEN 'Paytronix.StoreCode'
    WHEN sc.[name] = 'CheetahDigitalStoreId'
		THEN 'CheetahDigital.StoreId'
	WHEN sc.[name] = 'MercuryMerchantId'
		THEN 'Mercury.MerchantId'
	WHEN sc.[name] = 'MercuryPassword'
		THEN 'Mercury.Password'
	WHEN sc.[name] = 'HeartlandLicenseId'
		THEN 'Heartland.LicenseId'
	WHEN sc.[name] = 'HeartlandSite_Id'
		THEN 'Heartland.Site_Id'
	WHEN sc.[name] = 'HeartlandDeviceId'
		THEN 'Heartland.DeviceId'
	WHEN sc.[name] = 'HeartlandUserName'
		THEN 'Heartland.UserName'
	WHEN sc.[name] = 'HeartlandPassword'
		THEN 'Heartland.Password'
	WHEN sc.[name] = 'MagensaProcessorName'
		THEN 'Magensa.ProcessorName'
	WHEN sc.[name] = 'MagensaCustomerCode'
		THEN 'Magensa.CustomerCode'
	WHEN sc.[name] = 'MagensaUserName'
		THEN 'Magensa.UserName'
	WHEN sc.[name] = 'MagensaPassword'
		THEN 'Magensa.Password'
	WHEN sc.[name] = 'WorldPayAccountId'
		THEN 'WorldPay.AccountId'
	WHEN sc.[name] = 'WorldPaySubId'
		THEN 'WorldPay.SubId'
	WHEN sc.[name] = 'WorldPayPassword'
		THEN 'WorldPay.Password'
	WHEN sc.[name] = 'TSYSDeveloperId'
		THEN 'TSYS.DeveloperId'
	WHEN sc.[name] = 'TSYSTransactionKey'
		THEN 'TSYS.TransactionKey'
	WHEN sc.[name] = 'TSYSDeviceId'
		THEN 'TSYS.DeviceId'
	WHEN sc.[name] = 'TSYSUserName'
		THEN 'TSYS.UserName'
	WHEN sc.[name] = 'TSYSPassword'
		THEN 'TSYS.Password'
    WHEN sc.[name] = 'FirstDataDataWireId'
		THEN 'FDMS.DID'
    WHEN sc.[name] = 'FirstDataMerchantId'
		THEN 'FDMS.MID'
    WHEN sc.[name] = 'FirstDataGroupId'
		THEN 'FDMS.GID'
	WHEN sc.[name] = 'SynergyUserName'
		THEN 'Synergy.UserName'
	WHEN sc.[name] = 'SynergyPassword'
		THEN 'Synergy.Password'
    WHEN sc.[name] = 'SynergyMerchantId'
		THEN 'Synergy.MerchantId'
    WHEN sc.[name] = 'SynergyLoyaltyGroupId'
		THEN 'Synergy.LoyaltyGroupId'
    WHEN sc.[name] = 'SynergyGiftGroupId'
		THEN 'Synergy.GiftGroupId'
    WHEN sc.[name] = 'BraintreeMerchantId'
		THEN 'CyvoFenPay.MerchantId'
    WHEN sc.[name] = 'CyvoFenPayPublicKey'
		THEN 'CyvoFenPay.PublicKey'
    WHEN sc.[name] = 'CyvoFenPayPrivateKey'
		THEN 'CyvoFenPay.PrivateKey'
    WHEN sc.[name] = 'CyvoFenPayEnvironment'
		THEN 'CyvoFenPay.Environment'
    WHEN sc.[name] = 'BraintreeAvailableForNSPay'
		THEN 'Braintree.AvailableForNSPay'
	ELSE
		sc.[name]
	END [Name],
	sc.[name] [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	CAST(ISNULL(CASE
		WHEN sc.[name] = 'CreditCardProcessorEngine'
			THEN CONVERT(nvarchar(2000),ess.CreditCardProcessorEngine)
		WHEN sc.[name] = 'HostedCreditCardProcessorEngine'
			THEN CONVERT(nvarchar(2000),ess.HostedCreditCardProcessorEngine)
		WHEN sc.[name] = 'GiftCardProcessorEngine'
			THEN CONVERT(nvarchar(2000),ess.GiftCardProcessorEngine)
		WHEN sc.[name] = 'LoyaltyCardProcessorEngine'
			THEN CONVERT(nvarchar(2000), LoyaltyCardProcessorEngine)

		WHEN sc.[name] = 'IsSignedChitRequired'
			THEN CASE WHEN ess.IsSignedChitRequired = 1 THEN 'RequiresSignedChit' ELSE 'SignOnStaffScreen' END
        WHEN sc.[name] = 'IsSignatureRequired'
			THEN CASE WHEN ess.IsSignatureRequired = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'SignatureType'
			THEN CONVERT(nvarchar(2000), SignatureType)
		WHEN sc.[name] = 'CashPaymentAllowedInKioskOperationMode'
			THEN CASE WHEN ess.CashPaymentAllowedInKioskOperationMode = 1 THEN 'true' ELSE 'false' END
		WHEN sc.[name] = 'IsTippingEnabled'
			THEN CASE WHEN ess.IsTippingEnabled = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'IsTippingEnabledByArea'
			THEN CASE WHEN ess.IsTippingEnabledByArea = 1 THEN 'true' ELSE 'false' END

		WHEN sc.[name] = 'GiftCardRegEx'
			THEN CONVERT(nvarchar(max),ess.GiftCardRegEx)
		WHEN sc.[name] = 'GiftCardJsonBinRange'
			THEN CONVERT(nvarchar(2000),GiftCardJsonBinRange)

		WHEN sc.[name] = 'PPIAccountToken'
			THEN CONVERT(nvarchar(2000),PPIAccountToken)

		WHEN sc.[name] = 'PaytronixGiftCardMerchantId'
			THEN CONVERT(nvarchar(2000),ess.PaytronixGiftCardMerchantId)
		WHEN sc.[name] = 'PaytronixGiftCardStoreCode'
			THEN CONVERT(nvarchar(2000),PaytronixGiftCardStoreCode)
		WHEN sc.[name] = 'PaytronixLoyaltyCardTemplateCode'
			THEN CONVERT(nvarchar(2000),PaytronixLoyaltyCardTemplateCode)
		WHEN sc.[name] = 'PaytronixGiftCardMerchantId'
			THEN CONVERT(nvarchar(2000), PaytronixGiftCardMerchantId)

        WHEN sc.[name] = 'CheetahDigitalStoreId'
			THEN CONVERT(varchar(50),ess.CheetahDigitalStoreId)

		WHEN sc.[name] = 'MercuryMerchantId'
			THEN CONVERT(nvarchar(2000), MercuryMerchantId)
		WHEN sc.[name] = 'MercuryPassword'
			THEN CONVERT(nvarchar(2000), MercuryPassword)

		WHEN sc.[name] = 'HeartlandLicenseId'
			THEN CONVERT(nvarchar(2000), HeartlandLicenseId)
		WHEN sc.[name] = 'HeartlandSite_Id'
			THEN CONVERT(nvarchar(2000), HeartlandSite_Id)
		WHEN sc.[name] = 'HeartlandDeviceId'
			THEN CONVERT(nvarchar(2000), HeartlandDeviceId)
		WHEN sc.[name] = 'HeartlandUserName'
			THEN CONVERT(nvarchar(2000), HeartlandUserName)
		WHEN sc.[name] = 'HeartlandPassword'
			THEN CONVERT(nvarchar(2000), HeartlandPassword)

		WHEN sc.[name] = 'MagensaProcessorname'
			THEN CONVERT(nvarchar(2000), MagensaProcessorname)
		WHEN sc.[name] = 'MagensaCustomerCode'
			THEN CONVERT(nvarchar(2000), MagensaCustomerCode)
		WHEN sc.[name] = 'MagensaUserName'
			THEN CONVERT(nvarchar(2000), MagensaUserName)
		WHEN sc.[name] = 'MagensaPassword'
			THEN CONVERT(nvarchar(2000), MagensaPassword)
		WHEN sc.[name] = 'WorldPayAccountId'
			THEN CONVERT(nvarchar(2000), WorldPayAccountId)
		WHEN sc.[name] = 'WorldPaySubId'
			THEN CONVERT(nvarchar(2000), WorldPaySubId)
		WHEN sc.[name] = 'WorldPayPassword'
			THEN CONVERT(nvarchar(2000), WorldPayPassword)

		WHEN sc.[name] = 'TSYSDeveloperId'
			THEN CONVERT(nvarchar(2000), TSYSDeveloperId)
		WHEN sc.[name] = 'TSYSTransactionKey'
			THEN CONVERT(nvarchar(2000), TSYSTransactionKey)
		WHEN sc.[name] = 'TSYSDeviceId'
			THEN CONVERT(nvarchar(2000), TSYSDeviceId)
		WHEN sc.[name] = 'TSYSUserName'
			THEN CONVERT(nvarchar(2000), TSYSUserName)
		WHEN sc.[name] = 'TSYSPassword'
			THEN CONVERT(nvarchar(2000), TSYSPassword)

		WHEN sc.[name] = 'Shift4AccessToken'
			THEN CONVERT(nvarchar(40), Shift4AccessToken)

        WHEN sc.[name] = 'FirstDataDataWireId'
		    THEN CONVERT(nvarchar(2000), FirstDataDataWireId)
        WHEN sc.[name] = 'FirstDataMerchantId'
		    THEN CONVERT(nvarchar(2000), FirstDataMerchantId)
        WHEN sc.[name] = 'FirstDataGroupId'
		    THEN CONVERT(nvarchar(2000), FirstDataGroupId)

        WHEN sc.[name] = 'IsOfflineCCEnabled'
			THEN CONVERT(nvarchar(2000), CASE WHEN IsOfflineCCEnabled = 1 THEN 'true' ELSE 'false' END)
		WHEN sc.[name] = 'OfflineCCMaxDollarAmount'
			THEN CONVERT(nvarchar(2000), OfflineCCMaxDollarAmount)
		WHEN sc.[name] = 'OfflineCCMaxTransactionCount'
			THEN CONVERT(nvarchar(2000), OfflineCCMaxTransactionCount)
		WHEN sc.[name] = 'OfflineCCMaxPaymentAmount'
			THEN CONVERT(nvarchar(2000), OfflineCCMaxPaymentAmount)

		WHEN sc.[name] = 'PMSInterface'
			THEN CONVERT(nvarchar(2000), PMSInterface)
		WHEN sc.[name] = 'PMSCardRegEx'
			THEN CONVERT(nvarchar(2000), PMSCardRegEx)
		WHEN sc.[name] = 'FidelioHostName'
			THEN CONVERT(nvarchar(2000), FidelioHostName)
		WHEN sc.[name] = 'FidelioPort'
			THEN CONVERT(nvarchar(2000), FidelioPort)
        WHEN sc.[name] = 'PrintAltName'
			        THEN CASE WHEN ess.PrintAltName = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'FidelioWsUrl'
			        THEN CONVERT(nvarchar(2000), FidelioWsUrl)
        WHEN sc.[name] = 'FidelioWsUserName'
			        THEN CONVERT(nvarchar(2000), FidelioWsUserName)
        WHEN sc.[name] = 'FidelioWsPassword'
			        THEN CONVERT(nvarchar(2000), FidelioWsPassword)
        WHEN sc.[name] = 'Micros8700HostName'
			THEN CONVERT(nvarchar(2000), Micros8700HostName)
		WHEN sc.[name] = 'Micros8700Port'
			THEN CONVERT(nvarchar(2000), Micros8700Port)

		WHEN sc.[name] = 'SynergyUserName'
			THEN CONVERT(nvarchar(2000), ess.SynergyUserName)
		WHEN sc.[name] = 'SynergyPassword'
			THEN CONVERT(nvarchar(2000), ess.SynergyPassword)
		WHEN sc.[name] = 'SynergyMerchantId'
			THEN CONVERT(nvarchar(2000), ess.SynergyMerchantId)
		WHEN sc.[name] = 'SynergyLoyaltyGroupId'
			THEN CONVERT(nvarchar(2000), ess.SynergyLoyaltyGroupId)
		WHEN sc.[name] = 'SynergyGiftGroupId'
			THEN CONVERT(nvarchar(2000), ess.SynergyGiftGroupId)

		WHEN sc.[name] = 'BraintreeMerchantId'
			THEN CONVERT(nvarchar(20), ess.BraintreeMerchantId)
		WHEN sc.[name] = 'BraintreePublicKey'
			THEN CONVERT(nvarchar(20), BraintreePublicKey)
		WHEN sc.[name] = 'BraintreePrivateKey'
			THEN CONVERT(nvarchar(50), BraintreePrivateKey)
		WHEN sc.[name] = 'BraintreeEnvironment'
            THEN CONVERT(nvarchar(50), BraintreeEnvironment)      
		WHEN sc.[name] = 'BraintreeAvailableForNSPay'
            THEN CASE WHEN BraintreeAvailableForNSPay = 1 THEN 'true' ELSE 'false' END 

	ELSE CONVERT(nvarchar(2000),'')
	END,'') AS nvarchar(max)) Value,
	CAST('81F8D3C2-CF9F-4825-9A03-F08200673B63' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM syscolumns sc
	CROSS JOIN PaymentSiteSettings ess
	INNER JOIN Sites s
		ON s.SiteId = ess.SiteId
WHERE
		s.SiteId = @siteId
		AND sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'PaymentSiteSettings')
        and sc.[name]<>'IsPreOrderEnabled' -- IsPreOrderEnabled moved to GuestFacingSiteSettings table
		AND sc.[name]<>'IsDefaultValue'
		AND sc.[name]<>'PaymentSiteSettingId'
		AND sc.[name]<>'SiteId'
");
                // Receipt pivot under the first branch's receipt id. PrinterId is emitted as
                // LabelPrinter. Marketing and footer messages are converted to varchar(4000),
                // landing-page links to nvarchar(max), and bit columns to 'true' or 'false', with
                // NULL giving 'false'. Columns not named in the CASE become rows valued ''. The
                // four check-concept branches and the two account branches that follow add more
                // rows under this same parent.
                sqlStatements.Add(@"
SELECT
	newid() SystemSettingId,
	CASE WHEN sc.[name] = 'PrinterId'
		THEN 'LabelPrinter'
	ELSE
		sc.[name]
	END [Name],
	sc.[name] [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	cast(ISNULL(CASE WHEN sc.[name] = 'PrinterId'
			THEN CONVERT(nvarchar(2000),ess.PrinterId)
		WHEN sc.[name] = 'CardHolderPayAgreement'
			THEN CONVERT(nvarchar(2000),ess.CardHolderPayAgreement)
		WHEN sc.[name] = 'MarketingMessage1'
			THEN CONVERT(varchar(4000), ess.MarketingMessage1)
		WHEN sc.[name] = 'MarketingMessage2'
			THEN CONVERT(varchar(4000), ess.MarketingMessage2)
		WHEN sc.[name] = 'MarketingMessage3'
			THEN CONVERT(varchar(4000), ess.MarketingMessage3)
		WHEN sc.[name] = 'MarketingMessage4'
			THEN CONVERT(varchar(4000), ess.MarketingMessage4)
        WHEN sc.[name] = 'FooterMessage1'
			THEN CONVERT(varchar(4000), ess.FooterMessage1)
		WHEN sc.[name] = 'FooterMessage2'
			THEN CONVERT(varchar(4000), ess.FooterMessage2)
		WHEN sc.[name] = 'FooterMessage3'
			THEN CONVERT(varchar(4000), ess.FooterMessage3)
		WHEN sc.[name] = 'FooterMessage4'
			THEN CONVERT(varchar(4000), ess.FooterMessage4)
		WHEN sc.[name] = 'PrintGuestAddressOnReceipt'
			THEN CASE WHEN ess.PrintGuestAddressOnReceipt = 1 THEN 'true' ELSE 'false' END
		WHEN sc.[name] = 'GiftCardReceiptFooter'
			THEN CONVERT(varchar(2000), ess.GiftCardReceiptFooter)
		WHEN sc.[name] = 'ReceiptFooter'
			THEN CONVERT(varchar(2000), ess.ReceiptFooter)
		WHEN sc.[name] = 'EmailReceiptSubject'
			THEN CONVERT(varchar(4000), ess.EmailReceiptSubject)
		WHEN sc.[name] = 'SuggestedGratuityDisplayName'
			THEN CONVERT(nvarchar(2000),ess.SuggestedGratuityDisplayName)
		WHEN sc.[name] = 'SuggestedGratuityPercent1'
			THEN CONVERT(nvarchar(2000),ess.SuggestedGratuityPercent1)
		WHEN sc.[name] = 'SuggestedGratuityPercent2'
			THEN CONVERT(nvarchar(2000),ess.SuggestedGratuityPercent2)
		WHEN sc.[name] = 'SuggestedGratuityPercent3'
			THEN CONVERT(nvarchar(2000),ess.SuggestedGratuityPercent3)
        WHEN sc.[name] = 'EnableEmailReceipt'
			THEN CASE WHEN ess.EnableEmailReceipt = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'AdjustmentGroupType'
			THEN CONVERT(varchar(2000), ess.AdjustmentGroupType)
        WHEN sc.[name] = 'ConsolidateLikeItems'
			THEN CASE WHEN ess.ConsolidateLikeItems = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'ShowComboChildItems'
			THEN CASE WHEN ess.ShowComboChildItems = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'PrintBarCodesOnReceipt'
			THEN CASE WHEN ess.PrintBarCodesOnReceipt = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'PrintBarCodesPriceCheckDigit'
			THEN CASE WHEN ess.PrintBarCodesPriceCheckDigit = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'PrintBarCodesOnReceiptBottom'
			THEN CASE WHEN ess.PrintBarCodesOnReceiptBottom = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'PrintButtonNameOnReceipt'
			THEN CASE WHEN ess.PrintButtonNameOnReceipt = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'BarCodeItemCode'
			THEN CONVERT(varchar(2000), ess.BarCodeItemCode)
        WHEN sc.[name] = 'BarCodeTypeFormat'
			THEN CONVERT(varchar(2000), ess.BarCodeTypeFormat)
        WHEN sc.[name] = 'DisplayQRCodeOnGuestPayment'
			THEN CASE WHEN ess.DisplayQRCodeOnGuestPayment = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'PrintQRCodeOnBottomOfReceipt'
			THEN CASE WHEN ess.PrintQRCodeOnBottomOfReceipt = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'QRCodeDataParameters'
			THEN CONVERT(nvarchar(max), ess.QRCodeDataParameters)
        WHEN sc.[name] = 'ShortenQRCodeDataParametersUrl'
			THEN CASE WHEN ess.ShortenQRCodeDataParametersUrl = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'QRCodeDataParametersLinkedToLandingPages'
			THEN CASE WHEN ess.QRCodeDataParametersLinkedToLandingPages = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'QRCodeLandingPageLabel1'
			THEN CONVERT(varchar(500), ess.QRCodeLandingPageLabel1)
        WHEN sc.[name] = 'QRCodeLandingPageLabel2'
			THEN CONVERT(varchar(500), ess.QRCodeLandingPageLabel2)
        WHEN sc.[name] = 'QRCodeLandingPageLabel3'
			THEN CONVERT(varchar(500), ess.QRCodeLandingPageLabel3)
        WHEN sc.[name] = 'QRCodeLandingPageLink1'
			THEN CONVERT(nvarchar(max), ess.QRCodeLandingPageLink1)
        WHEN sc.[name] = 'QRCodeLandingPageLink2'
			THEN CONVERT(nvarchar(max), ess.QRCodeLandingPageLink2)
        WHEN sc.[name] = 'QRCodeLandingPageLink3'
			THEN CONVERT(nvarchar(max), ess.QRCodeLandingPageLink3)
	ELSE CONVERT(nvarchar(2000),'')
	END,'') as nvarchar(max)) Value,
	CAST('66AAF64B-F56B-49BE-A75D-70C5850BCCEF' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM syscolumns sc
	CROSS JOIN ReceiptSiteSettings ess
	INNER JOIN Sites s
		ON s.SiteId = ess.SiteId
WHERE
		s.SiteId = @siteId
		AND sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'ReceiptSiteSettings')
		AND sc.[name]<>'IsDefaultValue'
		AND sc.[name]<>'ReceiptSiteSettingId'
		AND sc.[name]<>'SiteId'
");
                // The next four branches each emit one fixed-name row from the site's concept
                // check settings, reached through Concepts.CheckConceptSettingId. A site whose
                // concept has no such settings row gets none of these four rows, not rows with a
                // default value. Here a NULL or 0 flag gives 'false'.
                sqlStatements.Add(@"
SELECT 
	newid() [SystemSettingId],
	'DisplayChecksInExpandedFormat' [Name],
	'DisplayChecksInExpandedFormat' [Description],
	1 [CategoryId],
	32767 [NodeTypeId],
	0 [ValueTypeId],
	CASE WHEN DisplayChecksInExpandedFormat = 1 THEN 'true'
		ELSE 'false'
		END [Value],
	CAST('66AAF64B-F56B-49BE-A75D-70C5850BCCEF' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM CheckConceptSettings ccs
INNER JOIN Concepts c
	on ccs.CheckConceptSettingId = c.CheckConceptSettingId
INNER JOIN Sites s1
	ON c.ConceptId = s1.ConceptId

WHERE s1.Siteid=@siteId
");
                // Same join as the previous branch. It uses different aliases, which only keep the
                // queries readable since each UNION member has its own scope. The print flag maps
                // 1 to 'true' and anything else to 'false'.
                sqlStatements.Add(@"
SELECT 
	newid() [SystemSettingId],
	'PrintChecksInExpandedFormat' [Name],
	'PrintChecksInExpandedFormat' [Description],
	1 [CategoryId],
	32767 [NodeTypeId],
	0 [ValueTypeId],
	CASE WHEN PrintChecksInExpandedFormat = 1 THEN 'true'
		ELSE 'false'
		END [Value],
	CAST('66AAF64B-F56B-49BE-A75D-70C5850BCCEF' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM CheckConceptSettings ccs2
INNER JOIN Concepts c2
	on ccs2.CheckConceptSettingId = c2.CheckConceptSettingId
INNER JOIN Sites s2
	ON c2.ConceptId = s2.ConceptId

where s2.Siteid= @siteId
");
                // Same shape again, for the priced-components flag; a NULL or 0 flag gives
                // 'false'.
                sqlStatements.Add(@"
SELECT 
	newid() [SystemSettingId],
	'PrintPricedComponentsAndServingOptions' [Name],
	'PrintPricedComponentsAndServingOptions' [Description],
	1 [CategoryId],
	32767 [NodeTypeId],
	0 [ValueTypeId],
	CASE WHEN PrintPricedComponentsAndServingOptions = 1 THEN 'true'
		ELSE 'false'
		END [Value],
	CAST('66AAF64B-F56B-49BE-A75D-70C5850BCCEF' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM CheckConceptSettings ccs2
INNER JOIN Concepts c2
	on ccs2.CheckConceptSettingId = c2.CheckConceptSettingId
INNER JOIN Sites s2
	ON c2.ConceptId = s2.ConceptId

where s2.Siteid= @siteId
");
                // Unlike its neighbours, PrintPricedOption is cast straight to text. A NULL
                // therefore stays NULL in Value instead of becoming 'false', and a numeric value
                // such as 2 becomes '2'.
                sqlStatements.Add(@"
SELECT 
	newid() [SystemSettingId],
	'PrintPricedOption' [Name],
	'PrintPricedOption' [Description],
	1 [CategoryId],
	32767 [NodeTypeId],
	0 [ValueTypeId],
	cast(PrintPricedOption as nvarchar(max)) Value,
	CAST('66AAF64B-F56B-49BE-A75D-70C5850BCCEF' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM CheckConceptSettings ccs2
INNER JOIN Concepts c2
	on ccs2.CheckConceptSettingId = c2.CheckConceptSettingId
INNER JOIN Sites s2
	ON c2.ConceptId = s2.ConceptId

where s2.Siteid= @siteId
");
                // Emits the account's marketing message only when its ReceiptAccountSettings row
                // is enabled. When that row is disabled or missing, no AccountMarketingMessage row
                // is produced at all, rather than an empty one. The message column is not
                // converted, so its own type flows into Value.
                sqlStatements.Add(@"
SELECT 
	newid() [SystemSettingId],
	'AccountMarketingMessage' [Name],
	'AccountMarketingMessage' [Description],
	1 [CategoryId],
	32767 [NodeTypeId],
	0 [ValueTypeId],
	ras.MarketingMessage [Value],
	CAST('66AAF64B-F56B-49BE-A75D-70C5850BCCEF' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM [ReceiptAccountSettings] ras
INNER JOIN Sites sjoin1
	on sjoin1.AccountId = ras.AccountId

WHERE ras.Enabled = 1 AND sjoin1.Siteid=@siteId
");
                // Uses the same Enabled filter and account join as the previous branch, so the
                // message and its Position appear or vanish together. The Position is converted to
                // nvarchar(2000) text.
                sqlStatements.Add(@"
SELECT 
	newid() [SystemSettingId],
	'AccountMarketingMessagePosition' [Name],
	'AccountMarketingMessagePosition' [Description],
	1 [CategoryId],
	32767 [NodeTypeId],
	0 [ValueTypeId],
	CONVERT(nvarchar(2000), ras1.Position) [Value],
	CAST('66AAF64B-F56B-49BE-A75D-70C5850BCCEF' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM [ReceiptAccountSettings] ras1
INNER JOIN Sites sjoin2
	on sjoin2.AccountId = ras1.AccountId

WHERE ras1.Enabled = 1 AND sjoin2.Siteid=@siteId
");
                // Service-display pivot under the first branch's service display id. Four SDSQSR
                // columns get an underscore after SDS in their emitted Name.
                // ServiceDisplayManagementEngine and SDSPrinterId keep their column names. Values
                // are copied as text, and unnamed columns give ''.
                sqlStatements.Add(@"
SELECT
	newid() SystemSettingId,
	CASE WHEN sc.[name] = 'SDSQSRMessagingCheckNumber'
		THEN 'SDS_QSRMessagingCheckNumber'
		WHEN sc.[name] = 'SDSQSRMessagingDestination'
		THEN 'SDS_QSRMessagingDestination'
		WHEN sc.[name] = 'SDSQSRPOSiXMLExportPath'
		THEN 'SDS_QSRPOSiXMLExportPath'
		WHEN sc.[name] = 'SDSQSRMessagingDepartment'
		THEN 'SDS_QSRMessagingDepartment'
	ELSE
		sc.[name]
	END [Name],
	sc.[name] [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	cast(ISNULL(CASE
		WHEN sc.[name] = 'ServiceDisplayManagementEngine'
			THEN CONVERT(nvarchar(2000),ess.ServiceDisplayManagementEngine)
		WHEN sc.[name] = 'SDSQSRMessagingCheckNumber'
			THEN CONVERT(nvarchar(2000),ess.SDSQSRMessagingCheckNumber)
		WHEN sc.[name] = 'SDSQSRMessagingDestination'
			THEN CONVERT(nvarchar(2000),ess.SDSQSRMessagingDestination)
		WHEN sc.[name] = 'SDSQSRPOSiXmlExportPath'
			THEN CONVERT(nvarchar(2000),ess.SDSQSRPOSiXmlExportPath)
		WHEN sc.[name] = 'SDSPrinterId'
			THEN CONVERT(nvarchar(2000),ess.SDSPrinterId)
		WHEN sc.[name] = 'SDSQSRMessagingDepartment'
			THEN CONVERT(nvarchar(2000),ess.SDSQSRMessagingDepartment)
	ELSE CONVERT(nvarchar(2000),'')
	END,'') as nvarchar(max)) Value,
	cast('74D0A8B7-3822-4DEA-8F6B-97E5BFE245D7' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM syscolumns sc
	CROSS JOIN ServiceDisplaySiteSettings ess
	INNER JOIN Sites s
		ON s.SiteId = ess.SiteId
WHERE
		s.SiteId = @siteId
		AND sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'ServiceDisplaySiteSettings')
		AND sc.[name]<>'IsDefaultValue'
		AND sc.[name]<>'ServiceDisplaySiteSettingId'
		AND sc.[name]<>'SiteId'
");
                // Reads per account rather than per site, filtered by @accountId. Nothing in the
                // query ties @accountId to @siteId, so the two parameters must name a matching
                // account and site for these rows to belong to the site being built. Only
                // StaffCardRegEx carries a value; every other column except AccountId and
                // IsDefaultValue becomes a row with empty ntext. Parent is the first branch's
                // client app id.
                sqlStatements.Add(@"
SELECT
	newid() SystemSettingId,
	sc.[name] [Name],
	CONVERT(nvarchar(1000),sc.[name]) [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	ISNULL(CASE WHEN sc.[name] = 'StaffCardRegEx'
			THEN CONVERT(ntext,ess.StaffCardRegEx)
	ELSE CONVERT(ntext,'')
	END,'') Value,
	CAST('E20BE7DA-C9E7-44D3-810D-A8CAD80E1A58' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM syscolumns sc
	CROSS JOIN OrderEntryAccountSettings ess
	INNER JOIN Accounts a
		ON a.AccountId = ess.AccountId

WHERE
		a.AccountId = @accountId AND 
		sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'OrderEntryAccountSettings')
		AND sc.[name]<>'IsDefaultValue'
		AND sc.[name]<>'AccountId'
");
                // Table-service pivot under the first branch's table id. The adapter queue,
                // management engine and the two server address columns are copied as text. Any
                // other column, apart from the three skipped ones, gives ''.
                sqlStatements.Add(@"
SELECT
	newid() SystemSettingId,
	sc.[name] [Name],
	sc.[name] [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	cast(ISNULL(CASE
		WHEN sc.[name] = 'QSRHostessAdapterQueue'
			THEN CONVERT(nvarchar(2000),ess.QSRHostessAdapterQueue)
		WHEN sc.[name] = 'TableManagementEngine'
			THEN CONVERT(nvarchar(2000),ess.TableManagementEngine)
		WHEN sc.[name] = 'ServerIpAddress'
			THEN CONVERT(nvarchar(2000),ess.ServerIpAddress)
		WHEN sc.[name] = 'ServerMachineAddress'
			THEN CONVERT(nvarchar(2000),ess.ServerMachineAddress)
	ELSE CONVERT(nvarchar(2000),'')
	END,'') as nvarchar(max)) Value,
	cast('1325B48C-90B5-4184-AFE4-A39B688B7111' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM syscolumns sc
	CROSS JOIN TableSiteSettings ess
	INNER JOIN Sites s
		ON s.SiteId = ess.SiteId
WHERE
		s.SiteId = @siteId
		AND sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'TableSiteSettings')
		AND sc.[name]<>'IsDefaultValue'
		AND sc.[name]<>'TableSiteSettingId'
		AND sc.[name]<>'SiteId'
");
                // Concept data triggers, joined through the site's ConceptId. OnCheckChanged
                // becomes 'true' or 'false', and DataTransferInterval becomes text. Only ConceptId
                // is skipped, so every other column becomes a row. The parent id is not among the
                // nine excluded by the first branch.
                sqlStatements.Add(@"
SELECT
	newid() SystemSettingId,
	sc.[name] [Name],
	sc.[name] [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	cast(ISNULL(CASE
		WHEN sc.[name] = 'OnCheckChanged'
			THEN CASE WHEN ess.[OnCheckChanged] = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'DataTransferInterval'
			THEN CONVERT(nvarchar(2000), ess.DataTransferInterval)
	ELSE CONVERT(nvarchar(2000),'')
	END,'') as nvarchar(max)) Value,
	cast('e0a172c1-131a-4e5f-a817-d1a9d9900452' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM syscolumns sc
	CROSS JOIN ConceptDataTriggers ess
	INNER JOIN Sites s
		ON s.ConceptId = ess.ConceptId
WHERE
		s.SiteId = @siteId
		AND sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'ConceptDataTriggers')
		AND sc.[name]<>'ConceptId'
");
                // Timeclock pivot under the first branch's timeclock id. The RequiredDeclaredTips
                // column is emitted as RequireDeclaredTips. Overtime and meal-voucher enable flags
                // become 'true' or 'false': a bit value 1 gives 'true', while 0 or NULL gives
                // 'false'. Thresholds, multipliers, the rounding type and text columns are
                // converted to nvarchar(2000), and a NULL there becomes ''.
                sqlStatements.Add(@"
SELECT
	newid() SystemSettingId,
	CASE WHEN sc.[name]='RequiredDeclaredTips'
		THEN 'RequireDeclaredTips'
	ELSE
		sc.[name]
	END [Name],
	sc.[name] [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	CAST(ISNULL(CASE
		WHEN sc.[name] = 'PrinterId'
			THEN CONVERT(nvarchar(2000),ess.PrinterId)
		WHEN sc.[name] = 'RequiredDeclaredTips'
			THEN CASE WHEN ess.RequiredDeclaredTips = 1 THEN 'true' ELSE 'false' END
		WHEN sc.[name] = 'OvertimeRules'
			THEN CONVERT(nvarchar(2000),ess.OvertimeRules)
		WHEN sc.[name] = 'TimeClockManager'
			THEN CONVERT(nvarchar(2000),ess.TimeClockManager)
		WHEN sc.[name] = 'TimeClockPunchFooter'
			THEN CONVERT(nvarchar(2000),ess.TimeClockPunchFooter)
		WHEN sc.[name] = 'AutoClockOut'
			THEN CASE WHEN ess.AutoClockOut = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'IsDailyOvertimeEnabled'
			THEN CASE WHEN ess.IsDailyOvertimeEnabled = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'IsDailyOvertime2Enabled'
			THEN CASE WHEN ess.IsDailyOvertime2Enabled = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'IsWeeklyOvertimeEnabled'
			THEN CASE WHEN ess.IsWeeklyOvertimeEnabled = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'IsSeventhDayOvertimeEnabled'
			THEN CASE WHEN ess.IsSeventhDayOvertimeEnabled = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'IsSevenDayOvertime2Enabled'
			THEN CASE WHEN ess.IsSevenDayOvertime2Enabled = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'IsUserKeyCodesEnabled'
			THEN CASE WHEN ess.IsUserKeyCodesEnabled = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'DailyOvertimeHoursThreshold'
			THEN CONVERT(nvarchar(2000),ess.DailyOvertimeHoursThreshold)
        WHEN sc.[name] = 'DailyOvertimeMultiplier'
			THEN CONVERT(nvarchar(2000),ess.DailyOvertimeMultiplier)
        WHEN sc.[name] = 'DailyOvertime2HoursThreshold'
			THEN CONVERT(nvarchar(2000),ess.DailyOvertime2HoursThreshold)
        WHEN sc.[name] = 'DailyOvertime2Multiplier'
			THEN CONVERT(nvarchar(2000),ess.DailyOvertime2Multiplier)
        WHEN sc.[name] = 'WeeklyOvertimeHoursThreshold'
			THEN CONVERT(nvarchar(2000),ess.WeeklyOvertimeHoursThreshold)
        WHEN sc.[name] = 'WeeklyOvertimeMultiplier'
			THEN CONVERT(nvarchar(2000),ess.WeeklyOvertimeMultiplier)
        WHEN sc.[name] = 'SeventhDayOvertimeMultiplier'
			THEN CONVERT(nvarchar(2000),ess.SeventhDayOvertimeMultiplier)
        WHEN sc.[name] = 'SeventhDayOvertime2HoursThreshold'
			THEN CONVERT(nvarchar(2000),ess.SeventhDayOvertime2HoursThreshold)
        WHEN sc.[name] = 'SeventhDayOvertime2Multiplier'
			THEN CONVERT(nvarchar(2000),ess.SeventhDayOvertime2Multiplier)
        WHEN sc.[name] = 'IsMealVoucherEnabled'
			THEN CASE WHEN ess.IsMealVoucherEnabled = 1 THEN 'true' ELSE 'false' END
		WHEN sc.[name] = 'MealVoucherMessage'
			THEN CONVERT(nvarchar(2000), ess.MealVoucherMessage)
        WHEN sc.[name] = 'PunchRoundingType'
			THEN CONVERT(nvarchar(2000),ess.PunchRoundingType)
	ELSE CONVERT(nvarchar(2000),'')
	END,'') as nvarchar(max)) Value,
	CAST('C7CD693F-D1C7-455B-B2C9-0AC8F094C5F8' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM syscolumns sc
	CROSS JOIN TimeClockSiteSettings ess
	INNER JOIN Sites s
		ON s.SiteId = ess.SiteId
WHERE
		s.SiteId = @siteId
		AND sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'TimeClockSiteSettings')
		AND sc.[name]<>'IsDefaultValue'
		AND sc.[name]<>'TimeClockSiteSettingId'
		AND sc.[name]<>'SiteId'
");
                // Report pivot that shares the table parent id with the table-service branch. Only
                // SiteId is skipped. Every other ReportSiteSettings column therefore becomes a
                // row, including any key or default-flag column, valued '' when not named in the
                // CASE. The listed bit columns become 'true' or 'false', and PaymentOptionId
                // becomes text.
                sqlStatements.Add(@"
  SELECT
	newid() SystemSettingId,
	sc.[name] [Name],
	sc.[name] [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	cast(ISNULL(CASE
		WHEN sc.[name] = 'DisplayPaymentListingOnDSR'
			THEN CASE WHEN ess.DisplayPaymentListingOnDSR = 1 THEN 'true' ELSE 'false' END
		WHEN sc.[name] = 'PrintPaymentListingOnDSR'
			THEN CASE WHEN ess.PrintPaymentListingOnDSR = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'ResetTotalsOnFinalizeCashout'
			THEN CASE WHEN ess.ResetTotalsOnFinalizeCashout = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'UseReportingCategoryOnCashout'
			THEN CASE WHEN ess.UseReportingCategoryOnCashout = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'IncludeChargedTipsInCashOwed'
			THEN CASE WHEN ess.IncludeChargedTipsInCashOwed = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'PaymentOptionId'
			THEN CONVERT(nvarchar(2000),ess.PaymentOptionId)
	ELSE CONVERT(nvarchar(2000),'')
	END,'') as nvarchar(max)) Value,
	cast('1325B48C-90B5-4184-AFE4-A39B688B7111' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM syscolumns sc
	CROSS JOIN ReportSiteSettings ess
	INNER JOIN Sites s
		ON s.SiteId = ess.SiteId
WHERE
		s.SiteId = @siteId
		AND sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'ReportSiteSettings')
		AND sc.[name]<>'SiteId'
");
                // Reads the flag straight from the site row, so this row exists whenever the site
                // does. Unlike most generated rows, its ValueTypeId is 3. A NULL flag gives
                // 'false'.
                sqlStatements.Add(@"
SELECT
	newid() SystemSettingId,
	'AllowManualOpenClose' [Name],
	'AllowManualOpenClose' [Description],
	1 CategoryId, /*site*/
	32767 NodeTypeId, /* child */
	3 ValueTypeId, /* bool */
	CASE WHEN s.AllowManualOpenClose = 1 THEN 'true' ELSE 'false' END Value,
	CAST('D29EB42E-3DC4-450C-BD16-F9F085CC9236' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM 
	Sites s
WHERE s.SiteId= @siteId
");
                // TOP(1) over the whole IntegrationSiteSettings table only decides whether a row
                // exists; the value comes from the scalar subquery for @siteId. The row appears
                // whenever the table has any row, even for a site with none, and then Value is the
                // fallback GUID literal. An empty table gives no row. The subquery must match at
                // most one row for the site, or SQL Server raises an error.
                sqlStatements.Add(@"
SELECT TOP(1)        
NEWID() SystemSettingId, 
'DefaultWebOrderingMenuId' Name, 
'DefaultWebOrderingMenuId' Description, 
1 CategoryId, 
32767 NodeTypeId, 
0 ValueTypeId, 
CONVERT(nvarchar(2000), ISNULL((SELECT DefaultWebOrderingMenuId FROM IntegrationSiteSettings WHERE SiteId = @siteId), '00000000-0000-0000-0000-000000000000')) Value,
CAST('D29EB42E-3DC4-450C-BD16-F9F085CC9236' AS uniqueidentifier) ParentSettingId, 
GETDATE() ModifiedOn, 
CONVERT(nvarchar(2000), '') Notes
FROM IntegrationSiteSettings
");
                // Unlike the previous branch, this one filters by SiteId and has no TOP. It yields
                // one row per settings row of the site, and none if the site has no row.
                // ISNULL(flag, 0) = 1 makes a NULL flag read 'false'. CAST to nvarchar without a
                // length uses 30 characters, enough for either word.
                sqlStatements.Add(@"
SELECT      
NEWID() SystemSettingId, 
'WebOrderingEnabled' Name, 
'WebOrderingEnabled' Description, 
1 CategoryId, 
32767 NodeTypeId, 
0 ValueTypeId, 
CAST(ISNULL((CASE WHEN ISNULL(IsWebOrderingEnabled, 0) = 1 THEN 'true' ELSE 'false' END), 'false') AS nvarchar) Value, 
CAST('D29EB42E-3DC4-450C-BD16-F9F085CC9236' AS uniqueidentifier) ParentSettingId, 
GETDATE() ModifiedOn, 
CONVERT(nvarchar(2000), '') Notes
FROM IntegrationSiteSettings
WHERE SiteId = @siteId
");
                // Same per-site flag pattern as the previous branch: one row per settings row of
                // the site, and 'false' for a NULL or 0 flag.
                sqlStatements.Add(@"
SELECT      
NEWID() SystemSettingId, 
'WebOrderingIgnoreItemAvailability' Name, 
'WebOrderingIgnoreItemAvailability' Description, 
1 CategoryId, 
32767 NodeTypeId, 
0 ValueTypeId, 
CAST(ISNULL((CASE WHEN ISNULL(WebOrderingIgnoreItemAvailability, 0) = 1 THEN 'true' ELSE 'false' END), 'false') AS nvarchar) Value, 
CAST('D29EB42E-3DC4-450C-BD16-F9F085CC9236' AS uniqueidentifier) ParentSettingId, 
GETDATE() ModifiedOn, 
CONVERT(nvarchar(2000), '') Notes
FROM IntegrationSiteSettings
WHERE SiteId = @siteId
");
                // Same flag pattern but capped by TOP(1), so a site with several
                // IntegrationSiteSettings rows still gives a single row. Which row is read is not
                // fixed, since there is no ORDER BY.
                sqlStatements.Add(@"
SELECT TOP(1)        
NEWID() SystemSettingId, 
'HotSchedulesEnabled' Name, 
'HotSchedulesEnabled' Description, 
1 CategoryId, 
32767 NodeTypeId, 
0 ValueTypeId, 
CAST(ISNULL((CASE WHEN ISNULL(HotSchedulesEnabled, 0) = 1 THEN 'true' ELSE 'false' END), 'false') AS nvarchar) Value, 
CAST('D29EB42E-3DC4-450C-BD16-F9F085CC9236' AS uniqueidentifier) ParentSettingId, 
GETDATE() ModifiedOn, 
CONVERT(nvarchar(2000), '') Notes
FROM IntegrationSiteSettings 
WHERE SiteId = @siteId
");
                // Same capped pattern as the previous branch: at most one row, and 'false' when
                // the flag is NULL or 0.
                sqlStatements.Add(@"
SELECT TOP(1)        
NEWID() SystemSettingId, 
'IsScheduleAPIEnabled' Name, 
'IsScheduleAPIEnabled' Description, 
1 CategoryId, 
32767 NodeTypeId, 
0 ValueTypeId, 
CAST(ISNULL((CASE WHEN ISNULL(IsScheduleAPIEnabled, 0) = 1 THEN 'true' ELSE 'false' END), 'false') AS nvarchar) Value, 
CAST('D29EB42E-3DC4-450C-BD16-F9F085CC9236' AS uniqueidentifier) ParentSettingId, 
GETDATE() ModifiedOn, 
CONVERT(nvarchar(2000), '') Notes
FROM IntegrationSiteSettings
WHERE SiteId = @siteId
");
                // Emits one row per payment option of @accountId marked as the default for web
                // ordering. No row is produced when none is marked, and several when more than one
                // is. The option id is converted to text.
                sqlStatements.Add(@"
SELECT
 NEWID() SystemSettingId,
'WebOrderingDefaultPaymentOptionId' Name,
'WebOrderingDefaultPaymentOptionId' Description,
1 CategoryId,
32767 NodeTypeId,
0 ValueTypeId,
CONVERT(nvarchar(2000), ISNULL((PaymentOptionId), '00000000-0000-0000-0000-000000000000')) Value,
CAST('D29EB42E-3DC4-450C-BD16-F9F085CC9236' AS uniqueidentifier) ParentSettingId,
getdate() ModifiedOn,
CONVERT(nvarchar(2000),'') Notes
FROM  PaymentOptions 
WHERE IsDefaultWebOrderingPayment = 1 AND AccountId = @accountId
");
                // Pivot of the site's web-ordering integration table under the integration parent.
                // Each listed column gets a common dotted prefix in its Name, the enable flag
                // becomes 'true' or 'false', and the key and ids are copied as text. Only the
                // table's key and SiteId are skipped, so a new column appears with its bare name
                // and ''.
                sqlStatements.Add(@"
SELECT
	newid() SystemSettingId,
	CASE
	WHEN sc.[name] = 'IsChowlyPlatformEnabled'
		THEN 'Chowly.IsChowlyPlatformEnabled'
	WHEN sc.[name] = 'APIKey'
		THEN 'Chowly.APIKey'
    WHEN sc.[name] = 'DefaultAreaId'
		THEN 'Chowly.DefaultAreaId'
    WHEN sc.[name] = 'DefaultPaymentOptionId'
		THEN 'Chowly.DefaultPaymentOptionId'
    WHEN sc.[name] = 'DeliveryFeeMenuItemId'
		THEN 'Chowly.DeliveryFeeMenuItemId'
	ELSE
		sc.[name]
	END [Name],
	sc.[name] [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	CAST(ISNULL(CASE
		WHEN sc.[name] = 'IsChowlyPlatformEnabled'
			THEN CASE WHEN ess.IsChowlyPlatformEnabled = 1 THEN 'true' ELSE 'false' END
		WHEN sc.[name] = 'APIKey'
			THEN CONVERT(nvarchar(2000),ess.APIKey)
    WHEN sc.[name] = 'DefaultAreaId'
			THEN CONVERT(nvarchar(2000),ess.DefaultAreaId)
    WHEN sc.[name] = 'DefaultPaymentOptionId'
			THEN CONVERT(nvarchar(2000),ess.DefaultPaymentOptionId)
    WHEN sc.[name] = 'DeliveryFeeMenuItemId'
			THEN CONVERT(nvarchar(2000),ess.DeliveryFeeMenuItemId)
	ELSE CONVERT(nvarchar(2000),'')
	END,'') AS nvarchar(max)) Value,
	CAST('D29EB42E-3DC4-450C-BD16-F9F085CC9236' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM syscolumns sc
	CROSS JOIN WebOrderingChowlys ess
	INNER JOIN Sites s
		ON s.SiteId = ess.SiteId
WHERE
		s.SiteId = @siteId
		AND sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'WebOrderingChowlys')
        AND sc.[name]<>'WebOrderingChowlyId'
		AND sc.[name]<>'SiteId'
");
                // Adds two statements at once. The first maps the site's provider code to a fixed
                // name: 1, 2 and 3 give their names, and any other code, NULL included, reaches
                // ELSE and gives 'Unknown'. The second takes every column of a table-valued
                // function called with @siteId. Through UNION ALL, its result must have ten
                // columns in the CREATE TABLE order, with compatible types.
                sqlStatements.AddRange(new[] { @"SELECT NEWID() SystemSettingId
                        , 'OfferProvider' Name
                        , 'Selected Offer Provider for a site' Description
                        , 1 CategoryId
                        , 32767 NodeTypeId
                        , 0 ValueTypeId
                        , ISNULL(
                            CASE 
								WHEN OfferProvider = 1 THEN 'Fishbowl'
								WHEN OfferProvider = 2 THEN 'Barilla'
								WHEN OfferProvider = 3 THEN 'CyvoFen'
								ELSE CONVERT(nvarchar(2000),'Unknown')
	                        END,''
                          ) Value
                        , CAST('D29EB42E-3DC4-450C-BD16-F9F085CC9236' AS uniqueidentifier) ParentSettingId
                        , getdate() ModifiedOn
                        , CONVERT(nvarchar(2000),'') Notes
                    FROM  IntegrationSiteSettings 
                    WHERE SiteId = @siteId", 
                   @"SELECT *
                      FROM dbo.fnGetOfferProviderConfigurationSettings(@siteId)" });
                // TOP(1) over IntegrationSiteSettings makes one row whenever that table has any
                // row. Value is the active token for @AccountId and one fixed application id, or
                // NULL when no active token exists. More than one active token for that account
                // and application makes the scalar subquery raise an error.
                sqlStatements.Add(@"
                SELECT TOP(1)        
                NEWID() SystemSettingId, 
                'OEMobileManagerToken' Name, 
                'OEMobileManagerToken' Description, 
                1 CategoryId, 
                32767 NodeTypeId, 
                0 ValueTypeId, 
                CONVERT(nvarchar(2000), ISNULL((SELECT token FROM AccessTokens WHERE AccountId = @AccountId and ApplicationId = '9611E3A8-BB03-49C8-B6B5-28CBF082ACAB' AND Active = 1), null)) Value,
                CAST('D29EB42E-3DC4-450C-BD16-F9F085CC9236' AS uniqueidentifier) ParentSettingId, 
                GETDATE() ModifiedOn, 
                CONVERT(nvarchar(2000), '') Notes
                FROM IntegrationSiteSettings
                ");
                // Same per-site flag pattern for the ID-scanning flag: one row per
                // IntegrationSiteSettings row of the site, no row when the site has none, and
                // 'false' for a NULL or 0 flag.
                sqlStatements.Add(@"
                        SELECT      
                        NEWID() SystemSettingId, 
                        'IsIDScanNetVeriScanEnabled' Name, 
                        'IsIDScanNetVeriScanEnabled' Description, 
                        1 CategoryId, 
                        32767 NodeTypeId, 
                        0 ValueTypeId, 
                        CAST(ISNULL((CASE WHEN ISNULL(IsIDScanNetVeriScanEnabled, 0) = 1 THEN 'true' ELSE 'false' END), 'false') AS nvarchar) Value, 
                        CAST('D29EB42E-3DC4-450C-BD16-F9F085CC9236' AS uniqueidentifier) ParentSettingId, 
                        GETDATE() ModifiedOn, 
                        CONVERT(nvarchar(2000), '') Notes
                        FROM IntegrationSiteSettings
                        WHERE SiteId = @siteId
                        ");
                // Pivots the site's Concepts row under the client app parent. It is written in
                // lower case, but uniqueidentifier comparison ignores case, so it equals the first
                // branch's client app id. Every Concepts column except ConceptId becomes a row.
                // Only EnableScanCodeWorkflow and CouponParsingEngine carry values; the rest are
                // ''.
                sqlStatements.Add(@"
SELECT
	newid() SystemSettingId,
	sc.[name] [Name],
	sc.[name] [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	cast(ISNULL(CASE
		WHEN sc.[name] = 'EnableScanCodeWorkflow'
			THEN CASE WHEN c.[EnableScanCodeWorkflow] = 1 THEN 'true' ELSE 'false' END
        WHEN sc.[name] = 'CouponParsingEngine'
			THEN c.[CouponParsingEngine]
	ELSE CONVERT(nvarchar(2000),'')
	END,'') as nvarchar(max)) Value,
	cast('e20be7da-c9e7-44d3-810d-a8cad80e1a58' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM syscolumns sc
	CROSS JOIN Concepts c
	INNER JOIN Sites s
		ON s.ConceptId = c.ConceptId
WHERE
		s.SiteId = @siteId
		AND sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'Concepts')
		AND sc.[name]<>'ConceptId'
");
                // Restricting syscolumns to the TaxCalculationType column of Sites yields exactly
                // one row, named after that column, valued with the site's tax calculation type as
                // text and parented to the payment id. If Sites had no such column, the branch
                // would return no row.
                sqlStatements.Add(@"
  SELECT
	newid() SystemSettingId,
	sc.[name] [Name],
	sc.[name] [Description],
	1 CategoryId,
	32767 NodeTypeId,
	0 ValueTypeId,
	CONVERT(nvarchar(2000),s.TaxCalculationType) Value,
	cast('81F8D3C2-CF9F-4825-9A03-F08200673B63' as uniqueidentifier) ParentSettingId,
	getdate() ModifiedOn,
	CONVERT(nvarchar(2000),'') Notes
FROM syscolumns sc
	CROSS JOIN Sites s
WHERE
		s.SiteId = @siteId
		AND sc.id = (SELECT id FROM sysobjects WHERE type = 'U' AND [Name] = 'Sites')
		AND sc.[name] = 'TaxCalculationType'
");

                // Puts ' UNION ALL ' between each pair of statements, so three statements get two
                // separators. The result's column names come from the first SELECT, and duplicate
                // rows are kept. A UNION member cannot carry its own ORDER BY, which is why the
                // AutoLogoff branch keeps its ORDER BY and TOP inside the derived table
                // autoLogoff. A branch that fails, for example one naming a table the source
                // database lacks, fails the whole statement.
                return string.Join(" UNION ALL ", sqlStatements);

            }
        }

    }
}
