namespace Renrotec.KitchenEngine.Interfaces
{
    /// <summary>
    /// A kitchen system that prints the transactions on the kitchen printers. KitchenManager sends
    /// to it after the kitchen system for the LogicControls, QSR and FreshKDS types.
    /// </summary>
    public interface IKitchenPrintingSystem : IKitchenSystem
    {
    }
}
