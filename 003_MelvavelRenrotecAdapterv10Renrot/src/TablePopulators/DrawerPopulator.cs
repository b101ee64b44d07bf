namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// A drawer belongs to the site of its printer, so Printers must be filled first for the
    /// FK_Drawer_Printer constraint.
    /// </summary>
    [DependsOn(typeof(PrinterPopulator))]
    internal class DrawerPopulator : TablePopulator
    {
        protected override string DestinationTableName => "Drawers";

        protected override string CREATE_SQL => @"
CREATE TABLE [Drawers] (
  [DrawerId] uniqueidentifier NOT NULL
, [PrinterId] uniqueidentifier NULL
, [DrawerName] ntext NULL
, [DrawerNumber] int NOT NULL
, [IsActive] bit NOT NULL
, CONSTRAINT [PK_Drawers] PRIMARY KEY ([DrawerId])
, CONSTRAINT [FK_Drawer_Printer] FOREIGN KEY ([PrinterId]) REFERENCES [Printers]([PrinterId])
)";

        /// <summary>
        /// Only drawers on this site's printers are copied, inactive ones included with IsActive
        /// kept. A drawer with no printer names no site and is not copied.
        /// </summary>
        protected override string SELECT_SQL => @"
SELECT
    d.DrawerId,
    d.PrinterId,
    d.DrawerName,
    d.DrawerNumber,
    d.IsActive
FROM Drawers d
    INNER JOIN Printers p
        ON p.PrinterId = d.PrinterId
WHERE p.SiteId = @siteId";
    }
}
