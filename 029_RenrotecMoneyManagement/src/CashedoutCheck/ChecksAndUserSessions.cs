#region Using Directives
using System.Collections.Generic;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO.Payments;
#endregion

namespace Renrotec.MoneyManagement.CashedoutCheck
{
	/// <summary>
	/// Represents the non cashedout checks and user sessions
	/// </summary>
	public class ChecksAndUserSessions
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ChecksAndUserSessions"/> class.
		/// </summary>
		public ChecksAndUserSessions()
		{
			// Both lists start out empty rather than null, so callers can add to them or loop over
			// them without a null check.
			Checks = new List<Check>();
			UserSession = new List<UserSession>();
		}

		/// <summary>
		/// Gets or sets the checks.
		/// </summary>
		/// <value>The checks.</value>
		public List<Check> Checks { get; set; }

		/// <summary>
		/// Gets or sets the user session.
		/// </summary>
		/// <value>The user session.</value>
		public List<UserSession> UserSession
		{
			get; set;
		}
	}
}
