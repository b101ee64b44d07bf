/*
 * Loads the program definitions from the CALSAVO JSON cache into an internal list. It then
 * publishes them on config.Definitions.Programs keyed by ProgramId and marks the cache Ready with
 * a timestamp. Errors are logged and flagged, not thrown.
 */
using Renrotec.DAL.Configuration;
using System;
using System.Collections.Generic;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.CacheManagement
{
	using System.Linq;

	using Renrotec.DAL;
	using Renrotec.DAL.DTO.Configuration;
	using Renrotec.DAL.EntityFramework;

	using Program = Renrotec.DAL.DTO.Configuration.Program;

	internal class Programs : BaseCacheData, ICacheData
	{
		private static readonly CacheManager _cacheManager = CacheManager.Instance;

		private List<Program> _programList = new List<Program>();
		internal IList<Program> ProgramList
		{
			get { return _programList; }
		}

		public override void InitializeCache(OrderEntryConfiguration config)
		{
			base.InitializeCache(config);

			try
			{
				// GetAllItems2 already returns Program DTOs, so they are copied into the list
				// without any field mapping.
				List<Program> programs = _cacheManager.CALSAVOJson.CacheData.Programs.GetAllItems2();

				// The list is cleared first, so a second initialization replaces the programs
				// rather than appending duplicates that ToDictionary would reject.
				_programList.Clear();
				_programList.AddRange(programs);

				// A duplicate ProgramId makes ToDictionary throw. The catch then leaves the status
				// unchanged.
				config.Definitions.Programs = _programList.ToDictionary(p => p.ProgramId, p => p);

				this.Timestamp = DateTime.Now;
				this.status = CacheStatus.Ready;

			}
			catch (Exception ex)
			{
				BaseCacheData.Log.Error(ex);
				ErrorsInitializingCache = true;
			}
		}

		public override int GetHashCode()
		{
			// This hashes the list reference, which the clear-and-refill load keeps the same.
			return ProgramList.GetHashCode();
		}

		public override bool IsValidCache
		{
			get { return ProgramList != null; }
		}
	}

}
