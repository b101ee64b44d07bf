/*
 * Copies an account's combos into a local Combos table, with the combo type and active flag taken
 * from joined tables rather than from the combo row itself.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(MenuItemPopulator))]
    internal class ComboPopulator : TablePopulator
    {
        protected override string DestinationTableName => "Combos";

        protected override string CREATE_SQL => @"
CREATE TABLE [Combos] (
  [ComboId] uniqueidentifier NOT NULL
, [MenuItemId] uniqueidentifier NOT NULL
, [ComboTypeId] int NOT NULL
, [AdjustmentReasonId] uniqueidentifier NOT NULL
, [Active] bit NOT NULL
, [ApplyAsMenuItemDiscounts] bit DEFAULT (0) NOT NULL
, [BypassComboLast] [bit] NULL
, [QualifierPriceEnforcement] [int] NULL
, [IsAutoComboEnabled] bit DEFAULT (0) NOT NULL
, [IsWalkThroughComboEnabled] bit DEFAULT (0) NOT NULL
, CONSTRAINT [PK_Combos] PRIMARY KEY ([ComboId])
, CONSTRAINT [FK_Combos_MenuItems] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems]([MenuItemId])
)";

        /// <summary>
        /// ComboTypeId is filled from ComboTypes.EnumValue, not the source ComboTypeId, and Active
        /// from the combo's menu item IsActive; the AdjustmentReasons join keeps only combos whose
        /// adjustment reason belongs to the same account as the menu item, though no reason column
        /// is read from it.
        /// </summary>
        protected override string SELECT_SQL => @"
SELECT
c.ComboId,
c.MenuItemId,
ct.EnumValue ComboTypeId,
c.AdjustmentReasonId,
mi.IsActive Active,
c.ApplyAsMenuItemDiscounts,
c.BypassComboLast,
c.QualifierPriceEnforcement,
c.IsAutoComboEnabled,
c.IsWalkThroughComboEnabled
FROM Combos c
	INNER JOIN MenuItems mi
		ON c.MenuItemId = mi.MenuItemId
	INNER JOIN AdjustmentReasons ar
		ON c.AdjustmentReasonId = ar.AdjustmentReasonId
			AND mi.AccountId = ar.AccountId
	INNER JOIN ComboTypes ct
		ON c.ComboTypeId = ct.ComboTypeId

WHERE mi.AccountId = @accountId";
    }
}
