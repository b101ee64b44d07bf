namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Each qualifier row needs its combo present through the foreign key.
    /// </summary>
    [DependsOn(typeof(ComboPopulator))]
    internal class ComboQualifierPopulator : TablePopulator
    {
        protected override string DestinationTableName => "ComboQualifiers";

        protected override string CREATE_SQL => @"
CREATE TABLE [ComboQualifiers] (
  [QualifierId] uniqueidentifier NOT NULL
, [ComboId] uniqueidentifier NOT NULL
, [Priority] int NULL
, [Name] nvarchar(500) NULL
, [OrderItemQuantityRequired] int NOT NULL
, [OrderItemDollarAmountRequired] [decimal](18, 2) NULL
, [IsForQualificationOnly] [bit] NULL
, CONSTRAINT [PK_ComboQualifiers] PRIMARY KEY ([QualifierId])
, CONSTRAINT [FK_ComboQualifiers_Combos] FOREIGN KEY ([ComboId]) REFERENCES [Combos]([ComboId])
)";

        /// <summary>
        /// Priority is the combo-qualifier display order. A qualifier shared by two combos is kept
        /// once, under its lowest display order, to fit the QualifierId primary key; the joins keep the same account
        /// filter as the combo query.
        /// </summary>
        protected override string SELECT_SQL => @"
SELECT QualifierId, ComboId, Priority, Name, OrderItemQuantityRequired, OrderItemDollarAmountRequired, IsForQualificationOnly
FROM (
SELECT
	q.QualifierId,
	c.ComboId,
	cq.DisplayOrder Priority,
	q.Name,
	q.OrderItemQuantityRequired,
    q.OrderItemDollarAmountRequired,
    cq.IsForQualificationOnly,
    ROW_NUMBER() OVER (PARTITION BY q.QualifierId ORDER BY cq.DisplayOrder, c.ComboId) RowNum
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

WHERE mi.AccountId = @accountId
) x
WHERE x.RowNum = 1
ORDER BY x.Priority";
    }
}
