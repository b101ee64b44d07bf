/*
 * Copies the combo qualifier upcharges for one account into a ComboQualifierUpcharges table. Each
 * row names an upcharge for a menu item under a qualifier, and the table references Qualifiers and
 * MenuItems.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(MenuItemPopulator))]
    [DependsOn(typeof(QualifierPopulator))]
    [DependsOn(typeof(ComboQualifierPopulator))]
    class ComboQualifierUpchargePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "ComboQualifierUpcharges";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // Both foreign keys need their target rows to have been copied already, which is
                // why the class depends on the menu item and qualifier populators.
                return @"
CREATE TABLE [ComboQualifierUpcharges] (
  [ComboQualifierUpchargeId] uniqueidentifier NOT NULL
, [Name] nvarchar(500) NOT NULL
, [MenuItemId] uniqueidentifier NOT NULL
, [QualifierId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_ComboQualifierUpcharges] PRIMARY KEY ([ComboQualifierUpchargeId])
, CONSTRAINT [FK_ComboQualifierUpcharges_Qualifiers] FOREIGN KEY ([QualifierId]) REFERENCES [Qualifiers]([QualifierId])
, CONSTRAINT [FK_ComboQualifierUpcharges_MenuItems] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems]([MenuItemId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The account filter applies to the combo's menu item, not to the upcharge's own
                // MenuItemId. DISTINCT is required because a qualifier used by two combos yields
                // two joined rows for the same upcharge, and without it the second row would break
                // the primary key.
                return @"
SELECT DISTINCT
	ucmi.ComboQualifierUpchargeId,
    ucmi.Name,
	ucmi.MenuItemId,
    ucmi.QualifierId
FROM ComboQualifierUpcharges ucmi
INNER JOIN ComboQualifiers cq
ON ucmi.QualifierId = cq.QualifierId
INNER JOIN Combos c
on cq.ComboId = c.ComboId
INNER JOIN MenuItems mi
ON mi.MenuItemId = c.MenuItemId
WHERE mi.AccountId = @accountId
";
            }
        }
    }
}
