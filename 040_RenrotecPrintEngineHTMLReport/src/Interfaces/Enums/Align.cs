/*
 * Text alignment choices; SetTextAlignment sends the numeric value as the command parameter.
 */
namespace Renrotec.PrintEngine.HTMLReport.Interfaces.Enums
{
    public enum Align
    {
        Left = 0,
        Center = 1,
        Right = 2
    };
}
