/*
 * Copies the menu items attached to combo qualifier upcharges into a ComboQualifierUpchargeItems
 * table for one account. Each row links one upcharge to one menu item, and the DependsOn
 * attributes match the two foreign keys.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(MenuItemPopulator))]
    [DependsOn(typeof(ComboQualifierUpchargePopulator))]
    class ComboQualifierUpchargeItemPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "ComboQualifierUpchargeItems";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // The primary key is the item's own id, so the same upcharge and menu item could
                // be linked by more than one row.
                return @"
CREATE TABLE [ComboQualifierUpchargeItems] (
  [ComboQualifierUpchargeItemId] uniqueidentifier NOT NULL
, [ComboQualifierUpchargeId] uniqueidentifier NOT NULL
, [MenuItemId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_ComboQualifierUpchargeItems] PRIMARY KEY ([ComboQualifierUpchargeItemId])
, CONSTRAINT [FK_ComboQualifierUpchargeItems_ComboQualifierUpcharges] FOREIGN KEY ([ComboQualifierUpchargeId]) REFERENCES [ComboQualifierUpcharges]([ComboQualifierUpchargeId])
, CONSTRAINT [FK_ComboQualifierUpchargeItems_MenuItems] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems]([MenuItemId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Filters by the item's own menu item account, and keeps only items whose upcharge
                // the parent populator selects (through ComboQualifiers and Combos), so no row
                // breaks its foreign key.
                return @"
SELECT
	uc.ComboQualifierUpchargeItemId,
	uc.ComboQualifierUpchargeId,
	uc.MenuItemId
FROM ComboQualifierUpchargeItems uc
  INNER JOIN MenuItems a
		ON a.MenuItemId = uc.MenuItemId
WHERE a.AccountId = @accountId
  AND uc.ComboQualifierUpchargeId IN (
	SELECT ucmi.ComboQualifierUpchargeId
	FROM ComboQualifierUpcharges ucmi
	INNER JOIN ComboQualifiers cq
	ON ucmi.QualifierId = cq.QualifierId
	INNER JOIN Combos c
	on cq.ComboId = c.ComboId
	INNER JOIN MenuItems mi
	ON mi.MenuItemId = c.MenuItemId
	WHERE mi.AccountId = @accountId)
";
            }
        }
    }
}
