using System;

namespace Renrotec.DAL
{	
	/// <summary>
	/// Object representation of the `JobManageBreakSiteSetting` table.	
	/// </summary>	
	public class JobManageBreakSiteSetting
	{
		/// <summary>
		/// An empty constructor to build a JobManageBreakSiteSetting.
		/// </summary>
		public JobManageBreakSiteSetting()
		{

		}
		/// <summary>
		/// JobId and SiteId together form the key. No other columns are mapped.
		/// </summary>
		public System.Guid JobId { get; set; } // JobID (Primary key)
		public System.Guid SiteId { get; set; } // SiteID (Primary key)
}
}
