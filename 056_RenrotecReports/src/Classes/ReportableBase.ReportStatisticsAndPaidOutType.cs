using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes
{
	#region Public Structures

	/// <summary>
	///  This structure is used to compile a scoreboard of report performance.
	/// </summary>
	public struct ReportStatistics
	{
		/// <summary>
		/// Label used to match the timing entries to a report.
		/// </summary>
		public string ReportName;
		/// <summary>
		/// The web service time and the calculation time are kept apart so each can be compared on
		/// its own.
		/// </summary>
		public TimeSpan WebServiceTimeSpan;
		public TimeSpan CalculationTimeSpan;
	}

	#endregion
	#region Enums

	/// <summary>
	/// Used by the PaidInOut report to determine where to get the record data from.
	/// </summary>
	[Serializable]
	public enum PaidOutType
	{
		/// <summary>
		/// PaidOut is the first member, so it is the default value of an uninitialized PaidOutType.
		/// </summary>
		PaidOut,
		PaidIn,
	}

	#endregion
}
