/*
 * Rounds a double up to a number of decimal places: 1.231 at 2 places gives 1.24.
 */
namespace System
{
    public static class MathExtensions
    {
        public static double RoundUp(this double input, int places)
        {
            var multiplier = Math.Pow(10, Convert.ToDouble(places));
            return Math.Ceiling(input * multiplier) / multiplier;
        }
    }
}
