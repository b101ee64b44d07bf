/*
 * Builds the QualifierMenuItems table: for each qualifier tied to a combo or to a program, the
 * menu items that satisfy it. An item counts if it is listed directly or reached through the
 * qualifier's menu item categories. Four SELECT branches are combined: combo direct, combo by
 * category, program direct and program by category. The combo branches filter by account only,
 * while the program branches also filter by site.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(MenuItemPopulator))]
    [DependsOn(typeof(QualifierPopulator))]
    internal class QualifierMenuItemPopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "QualifierMenuItems"; } }

        /// <summary>
        /// The foreign keys require MenuItems and Qualifiers to exist first. The key is the Id
        /// column rather than the qualifier and item pair, and the four flags default to 0.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [QualifierMenuItems] (
  [QualifierId] uniqueidentifier NOT NULL
, [MenuItemId] uniqueidentifier NOT NULL
, [Id] uniqueidentifier NOT NULL
, [IsUpchargeComponent] BIT NOT NULL DEFAULT ((0))
, [IsUpchargeServingOption] BIT NOT NULL DEFAULT ((0))
, [IsCombo] BIT NOT NULL DEFAULT ((0))
, [IsDefault] BIT NOT NULL DEFAULT ((0))
, CONSTRAINT [PK_QualifierMenuItems] PRIMARY KEY ([Id])
, CONSTRAINT [FK_QualifierMenuItems_MenuItems] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems]([MenuItemId])
, CONSTRAINT [FK_QualifierMenuItems_Qualifiers] FOREIGN KEY ([QualifierId]) REFERENCES [Qualifiers]([QualifierId])
)";
            }
        }

        /// <summary>
        /// Each row gets a fresh newid() as its Id instead of a source key. The category branches
        /// take their upcharge flags from the category link and set IsCombo and IsDefault to 0. The
        /// combo branches also need a ComboTypes row and an AdjustmentReasons row on the same
        /// account. For example, a qualifier that lists item X directly and also holds a category
        /// containing X yields two rows for X, each with its own Id.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
	q.QualifierId,
	qmi.MenuItemId,
	newid() Id,
    qmi.IsUpchargeComponent,
    qmi.IsUpchargeServingOption,
    qmi.IsCombo,
    qmi.IsDefault
FROM Combos c
	INNER JOIN MenuItems mi
		ON c.MenuItemId = mi.MenuItemId
	INNER JOIN AdjustmentReasons ar
		ON c.AdjustmentReasonId = ar.AdjustmentReasonId
			AND mi.AccountId = ar.AccountId
	INNER JOIN ComboTypes ct
		ON c.ComboTypeId = ct.ComboTypeId
	INNER JOIN ComboQualifiers cq
		ON c.ComboId = cq.ComboId
	INNER JOIN Qualifiers q
		ON cq.QualifierId = q.QualifierId
	INNER JOIN QualifierMenuItems qmi
		ON qmi.QualifierId = q.QualifierId
WHERE mi.AccountId = @accountId

UNION ALL

SELECT
	q2.QualifierId,
	mici2.MenuItemId,
	newid() Id,
    qmic2.IsUpchargeComponent,
    qmic2.IsUpchargeServingOption,
    0 IsCombo,
    0 IsDefault
FROM Combos c2
	INNER JOIN MenuItems mi2
		ON c2.MenuItemId = mi2.MenuItemId
	INNER JOIN AdjustmentReasons ar2
		ON c2.AdjustmentReasonId = ar2.AdjustmentReasonId
			AND mi2.AccountId = ar2.AccountId
	INNER JOIN ComboTypes ct2
		ON c2.ComboTypeId = ct2.ComboTypeId
	INNER JOIN ComboQualifiers cq2
		ON c2.ComboId = cq2.ComboId
	INNER JOIN Qualifiers q2
		ON cq2.QualifierId = q2.QualifierId
	INNER JOIN QualifierMenuItemCategories qmic2
		ON qmic2.QualifierId = q2.QualifierId
	INNER JOIN MenuItemCategoryItems mici2
		ON qmic2.MenuItemCategoryId = mici2.MenuItemCategoryId
WHERE mi2.AccountId = @accountId

UNION ALL

SELECT
	q.QualifierId,
	qmi.MenuItemId,
	newid() Id,
    qmi.IsUpchargeComponent,
    qmi.IsUpchargeServingOption,
    qmi.IsCombo,
    qmi.IsDefault
FROM Programs p
	INNER JOIN ProgramQualifiers pq
		ON p.ProgramId = pq.ProgramId
	INNER JOIN Qualifiers q
		ON pq.QualifierId = q.QualifierId
	INNER JOIN QualifierMenuItems qmi
		ON qmi.QualifierId = q.QualifierId
	INNER JOIN MenuItems mi
		ON qmi.MenuItemId = mi.MenuItemId

WHERE mi.AccountId = @accountId
	AND p.SiteId = @siteId
UNION 
SELECT
	q2.QualifierId,
	mici2.MenuItemId,
	newid() Id,
    qmic2.IsUpchargeComponent,
    qmic2.IsUpchargeServingOption,
    0 IsCombo,
    0 IsDefault
FROM Programs p2
	INNER JOIN ProgramQualifiers pq2
		ON p2.ProgramId = pq2.ProgramId
	INNER JOIN Qualifiers q2
		ON pq2.QualifierId = q2.QualifierId
	INNER JOIN QualifierMenuItemCategories qmic2
		ON qmic2.QualifierId = q2.QualifierId
	INNER JOIN MenuItemCategoryItems mici2
		ON qmic2.MenuItemCategoryId = mici2.MenuItemCategoryId
	INNER JOIN MenuItems mi2
		ON mici2.MenuItemId = mi2.MenuItemId

WHERE mi2.AccountId = @accountId
	AND p2.SiteId = @siteId";
            }
        }
    }
}
