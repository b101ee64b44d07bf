using System;

namespace Renrotec.Common.Utils
{
    /// <summary>
    /// The guest survey code printed on receipts: 14 digits naming the site, the business day and
    /// the check, so a survey answer can be traced back to the visit.
    /// </summary>
    public static class SurveyCode
    {
        /// <summary>
        /// Site number (4 digits), day of the year (3) and year (2) of the business date, and the
        /// check number (5). Longer numbers keep their last digits.
        /// </summary>
        public static string GetSurveyCode(int siteNumber, DateTime businessDate, int checkNumber)
        {
            return string.Format("{0:D4}{1:D3}{2:D2}{3:D5}",
                siteNumber % 10000, businessDate.DayOfYear, businessDate.Year % 100, checkNumber % 100000);
        }
    }
}
