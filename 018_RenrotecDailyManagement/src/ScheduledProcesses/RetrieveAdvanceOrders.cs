/*
 * Quartz job that, each time it fires, asks HouseKeeping to fetch advance orders for the current
 * business date; the scheduler's job factory must supply HouseKeeping through the constructor.
 */
using System;
using System.Reflection;
using log4net;
using Quartz;

namespace Renrotec.DailyManagement.ScheduledProcesses
{
	/// <summary>
	/// Retrieves the advance orders for the current business date
	/// </summary>
	public class RetrieveAdvanceOrders: IJob
	{
		readonly HouseKeeping _houseKeeping;

		public RetrieveAdvanceOrders(HouseKeeping houseKeeping)
		{
			_houseKeeping = houseKeeping;
		}

		static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		public async System.Threading.Tasks.Task Execute(IJobExecutionContext context)
		{
			try
			{
				
				_houseKeeping.RetrieveAdvanceOrdersForCurrentBusinessDate();
			
			}
			catch (Exception ex)
			{
				// The exception is logged and swallowed, so Quartz sees the run finish normally.
				Log.Fatal("Exception thrown during RetrieveAdvanceOrders.Execute()", ex);
			}
		}
	}
}
