/*
 * Copies the area, day-part and menu assignments, each with a menu display order, into a local
 * AreaDayPartMenus table; its three foreign keys reference the Areas, DayParts and Menus tables,
 * which matches the three populators named in DependsOn.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(DayPartPopulator))]
    [DependsOn(typeof(AreaPopulator))]
    [DependsOn(typeof(MenuPopulator))]
    internal class AreaDayPartMenuPopulator : TablePopulator
    {
        protected override string DestinationTableName => 
            "AreaDayPartMenus";

        protected override string CREATE_SQL => @"
CREATE TABLE [AreaDayPartMenus] (
  [AreaDayPartMenuId] uniqueidentifier NOT NULL
, [DayPartId] uniqueidentifier NOT NULL
, [MenuId] uniqueidentifier NOT NULL
, [AreaId] uniqueidentifier NOT NULL
, [MenuDisplayOrder] int NOT NULL
, CONSTRAINT [PK_AreaDayPartMenus] PRIMARY KEY ([AreaDayPartMenuId])
, CONSTRAINT [FK_AreaAreaDayPartMenu] FOREIGN KEY ([AreaId]) REFERENCES [Areas]([AreaId])
, CONSTRAINT [FK_DayPartAreaDayPartMenu] FOREIGN KEY ([DayPartId]) REFERENCES [DayParts]([DayPartId])
, CONSTRAINT [FK_MenuAreaDayPartMenu] FOREIGN KEY ([MenuId]) REFERENCES [Menus]([MenuId])
)";

        protected override string SELECT_SQL => @"
SELECT
    adpm.AreaDayPartMenuId,
    adpm.DayPartId,
    adpm.MenuId,
    adpm.AreaId, 
    adpm.MenuDisplayOrder
FROM AreaDayPartMenus adpm
    INNER JOIN Menus m
        ON adpm.MenuId = m.MenuId
    INNER JOIN AreaSites asi
        On asi.AreaId = adpm.AreaId
WHERE m.AccountId = @accountId
    AND asi.SiteId = @siteId";
    }
}
