/*
 * Six order service modes, numbered consecutively from zero to five.
 */
namespace Renrotec.KitchenEngine.KitchenManagement.FreshKDS.Objects
{
    public enum Mode
    {
        ForHere = 0,
        ToGo = 1,
        Pickup = 2,
        DriveThru = 3,
        Delivery = 4,
        CurbSide = 5
    }
}
