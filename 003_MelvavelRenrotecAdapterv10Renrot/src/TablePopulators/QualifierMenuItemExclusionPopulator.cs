/*
 * Turns qualifier exclusions into flat qualifier and menu item pairs for the destination
 * QualifierMenuItemExclusions table. Qualifiers are reached in two ways: through combos whose menu
 * item belongs to the account, and through programs at the site. For each way, the query reads
 * both direct item exclusions and category exclusions, and it expands each category exclusion into
 * one row per item in that category.
 */
using System.Data.SqlClient;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(MenuItemPopulator))]
    [DependsOn(typeof(QualifierPopulator))]
    class QualifierMenuItemExclusionPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "QualifierMenuItemExclusions"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [QualifierMenuItemExclusions] (
  [Id] uniqueidentifier NOT NULL
, [QualifierId] uniqueidentifier NOT NULL
, [MenuItemId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_QualifierMenuItemExclusions] PRIMARY KEY ([Id])
, CONSTRAINT [FK_QualifierMenuItemExclusions_MenuItems] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems]([MenuItemId])
, CONSTRAINT [FK_QualifierMenuItemExclusions_Qualifiers] FOREIGN KEY ([QualifierId]) REFERENCES [Qualifiers]([QualifierId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The category branches expand through MenuItemCategoryItems, so a qualifier Q
                // excluding a category that holds items X and Y yields the pairs (Q, X) and (Q,
                // Y). The final UNION compares whole rows, but each row carries its own newid(),
                // so pairs repeated across branches all remain, each with a distinct Id. ORDER BY
                // sorts the whole result by QualifierId.
                return @"
SELECT
	newid() Id,
	q.QualifierId,
	qmiex.MenuItemId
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
	INNER JOIN QualifierMenuItemExclusions qmiex
		ON qmiex.QualifierId = q.QualifierId
WHERE mi.AccountId = @accountId

UNION ALL

SELECT
	newid() Id,
	q2.QualifierId,
	mici2.MenuItemId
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
	INNER JOIN QualifierMenuItemCategoryExclusions qmicex2
		ON qmicex2.QualifierId = q2.QualifierId
	INNER JOIN MenuItemCategoryItems mici2
		ON qmicex2.MenuItemCategoryId = mici2.MenuItemCategoryId
WHERE mi2.AccountId = @accountId

UNION ALL

SELECT
	newid() Id,
	q.QualifierId,
	qmiex.MenuItemId
FROM Programs p
	INNER JOIN ProgramQualifiers pq
		ON p.ProgramId = pq.ProgramId
	INNER JOIN Qualifiers q
		ON pq.QualifierId = q.QualifierId
	INNER JOIN QualifierMenuItemExclusions qmiex
		ON qmiex.QualifierId = q.QualifierId
	INNER JOIN MenuItems mi
		ON qmiex.MenuItemId = mi.MenuItemId

WHERE mi.AccountId = @accountId
	AND p.SiteId = @siteId
UNION 
SELECT
	newid() Id,
	q2.QualifierId,
	mici2.MenuItemId
FROM Programs p2
	INNER JOIN ProgramQualifiers pq2
		ON p2.ProgramId = pq2.ProgramId
	INNER JOIN Qualifiers q2
		ON pq2.QualifierId = q2.QualifierId
	INNER JOIN QualifierMenuItemCategoryExclusions qmicex2
		ON qmicex2.QualifierId = q2.QualifierId
	INNER JOIN MenuItemCategoryItems mici2
		ON qmicex2.MenuItemCategoryId = mici2.MenuItemCategoryId
	INNER JOIN MenuItems mi2
		ON mici2.MenuItemId = mi2.MenuItemId

WHERE mi2.AccountId = @accountId
	AND p2.SiteId = @siteId

ORDER BY QualifierId";
            
            }
        }
    }
}
