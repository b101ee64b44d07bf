namespace Renrotec.KitchenEngine.QSRAdapter
{
    /// <summary>
    /// Count/veto kinds of a kitchen component: Menu is a component as the menu builds the item;
    /// every other action (added, extra, removed, with serving option) is a bump over the menu.
    /// </summary>
    internal static class CountVetoAction
    {
        public const QSRItemComponent.ComponentAction Menu = QSRItemComponent.ComponentAction.BYO;
    }
}
