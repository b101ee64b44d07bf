/*
 * Defines the Qualifiers table and fills it, one row per qualifier, with the qualifiers used by
 * the account's combos or by programs at one site.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    internal class QualifierPopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "Qualifiers"; } }

        /// <summary>
        /// HasCombo defaults to 0, and IsForQualificationOnly is nullable so that the NULL from the
        /// program branch can be stored.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [Qualifiers] (
  [QualifierId] uniqueidentifier NOT NULL
, [Name] nvarchar(4000) NOT NULL
, [OrderItemQuantityRequired] int NOT NULL
, [OrderItemDollarAmountRequired] [decimal](18, 2) NULL
, [HasCombo] BIT NOT NULL DEFAULT ((0))
, [IsForQualificationOnly] BIT NULL
, CONSTRAINT [PK_Qualifiers] PRIMARY KEY ([QualifierId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // IsForQualificationOnly comes from the combo link, and the program branch fills
                // it with NULL. A qualifier shared by two combos, or by a combo and a program,
                // is kept once per QualifierId, preferring a non-NULL combo flag.
                return @"
SELECT
r.QualifierId,
r.Name,
r.OrderItemQuantityRequired,
r.OrderItemDollarAmountRequired,
r.HasCombo,
r.IsForQualificationOnly
FROM (
SELECT
u.*,
ROW_NUMBER() OVER (PARTITION BY u.QualifierId ORDER BY CASE WHEN u.IsForQualificationOnly IS NULL THEN 1 ELSE 0 END, u.IsForQualificationOnly DESC) AS rn
FROM (
SELECT
q.QualifierId,
q.Name,
q.OrderItemQuantityRequired,
q.OrderItemDollarAmountRequired,
q.HasCombo,
cq.IsForQualificationOnly
FROM Qualifiers q
INNER JOIN ComboQualifiers cq
ON q.QualifierId = cq.QualifierId
INNER JOIN Combos c
on cq.ComboId = c.ComboId
INNER JOIN MenuItems mi
ON mi.MenuItemId = c.MenuItemId
WHERE mi.AccountId = @accountId

UNION ALL

SELECT
q2.QualifierId,
q2.Name,
q2.OrderItemQuantityRequired,
q2.OrderItemDollarAmountRequired,
q2.HasCombo,
NULL as 'IsForQualificationOnly'
FROM Qualifiers q2
INNER JOIN ProgramQualifiers pq
ON q2.QualifierId = pq.QualifierId
INNER JOIN Programs p
ON pq.ProgramId = p.ProgramId
WHERE p.AccountId = @accountId
	AND p.SiteId = @siteId
) u
) r
WHERE r.rn = 1";
            }
        }
    }
}
