/*
 * Lets callers pick open, closed or all checks, where a check counts as closed exactly when it has
 * a close time.
 */
using CyvoFen.Reporting.BI.DTO.Sales.Checks;

namespace CyvoFen.Reporting.BI.Classes
{
    public static class CheckFilter
    {
		/// <summary>
		/// Aliases equal their target value, so a switch can list only one of them.
		/// </summary>
		public enum CheckOpenOrClosedFilter
		{
			OpenOrClosed,
			Open,
			Closed,
			// Names the callers use for the three filters above.
			OpenOnly = Open,
			ClosedOnly = Closed,
			ClosedChecksOnly = Closed,
			ClosedChecksAndVoidRefundChecks = Closed,
			AllChecks = OpenOrClosed,
			All = OpenOrClosed,
			NoneSpecified = OpenOrClosed
		}

		public static bool IsOpen(ICheck check) 
			=> !check.CloseDateTime.HasValue;

		public static bool IsClosed(ICheck check) 
			=> check.CloseDateTime.HasValue;
    }
}
