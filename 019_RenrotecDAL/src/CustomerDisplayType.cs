/*
 * Pole through OEDevice take values 0 to 3, and LED is set to 4.
 */
namespace Renrotec.DAL
{
    public enum CustomerDisplayType
    {
        Pole,
        PAX,
        Delphi,
        OEDevice,
        LED = 4
    }
}
