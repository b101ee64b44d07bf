/*
 * Defines a StaffFacingSiteSettings table that holds one row of staff-facing flags and texts per
 * site, keyed by SiteId, and a query that reads that site's row from the source. The column list
 * in SELECT_SQL matches CREATE_SQL name for name and in the same order, so adding a setting means
 * changing both strings.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// CREATE_SQL declares no foreign keys, so neither listed table is needed for this CREATE
    /// statement to succeed.
    /// </summary>
    [DependsOn(typeof(SitePopulator))]
    [DependsOn(typeof(MenuItemCategoryPopulator))]
    internal class StaffFacingSiteSettingsPopulator : TablePopulator
    {
        protected override string DestinationTableName => "StaffFacingSiteSettings";

        /// <summary>
        /// SiteId is the primary key, so at most one settings row per site can be stored. The
        /// DEFAULT values apply only to inserts that leave a column out. WarningText and
        /// ResolutionText are the only nullable columns.
        /// </summary>
        protected override string CREATE_SQL => @"
                    CREATE TABLE [StaffFacingSiteSettings](
                          [SiteId] uniqueidentifier NOT NULL
                        , [IsGuestCountEnabled] BIT NOT NULL
                        , [WarningText] nvarchar(1000) NULL
                        , [ResolutionText] nvarchar(1000) NULL
                        , [IsAllowMenuItemCoursing] BIT NOT NULL DEFAULT ((0))
                        , [AdvanceOrderRequiredCustomerAccount] BIT NOT NULL DEFAULT ((1))
                        , [DisplayAllChecksFromLocationMap] BIT NOT NULL DEFAULT ((0))
                        , [AllowPhoneEntryOfMemberAccountOnDevice] BIT NOT NULL DEFAULT ((0))
                        , [AllowCheckMemo] BIT NOT NULL DEFAULT ((0))
                        , [AllowItemMemo] BIT NOT NULL DEFAULT ((0))
                        , [AllowGuestIdentifier] BIT NOT NULL DEFAULT ((0))
                        , [AllowCustomerDetailsMasking] BIT NOT NULL DEFAULT ((0))
                        , [AllowAdvanceOrderOutOfStockItem] BIT NOT NULL DEFAULT ((1))
                        , [ShowNonActiveMenuItemInMenuManager] BIT NOT NULL DEFAULT ((0))
                        , CONSTRAINT [PK_StaffFacingSiteSettings] PRIMARY KEY ([SiteId])
                    )";

        /// <summary>
        /// Every column is named explicitly, so a copied row carries the source's values rather
        /// than the defaults declared in CREATE_SQL.
        /// </summary>
        protected override string SELECT_SQL => @"
                    SELECT
                        SiteId,
                        IsGuestCountEnabled,
                        WarningText,
                        ResolutionText,
                        IsAllowMenuItemCoursing,
                        AdvanceOrderRequiredCustomerAccount,
                        DisplayAllChecksFromLocationMap,
                        AllowPhoneEntryOfMemberAccountOnDevice,
                        AllowCheckMemo,
                        AllowItemMemo,
                        AllowGuestIdentifier,
                        AllowCustomerDetailsMasking,
                        AllowAdvanceOrderOutOfStockItem,
                        ShowNonActiveMenuItemInMenuManager
                    FROM StaffFacingSiteSettings
                        WHERE SiteId = @siteId";
    }
}
