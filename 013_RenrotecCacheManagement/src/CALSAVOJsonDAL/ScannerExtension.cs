/*
 * Copies each cached adapter scanner record (COM port, disabled flag, name and id) into a new
 * data-layer Scanner, keeping input order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class ScannerExtension
	{
		public static List<Renrotec.DAL.Scanner> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Scanners> scanners)
		{
			return scanners.Select(s => new Renrotec.DAL.Scanner()
			{	ComPort = s.ComPort,
				Disabled = s.Disabled,
				Name = s.Name,
				ScannerId = s.ScannerId
			}).ToList();
		}
	}
}
