/*
 * Font size choices; the numeric value of each is sent as the ESC '!' parameter byte.
 */
namespace Renrotec.PrintEngine.HTMLReport.Interfaces.Enums
{
    public enum FontSize
    {
        Default = 0x00,
        Large = 0x10,
        ExtraLarge = 0x30
    };
}
