/*
 * Copies each cached adapter scale record (COM port, disabled flag, name, id and unit-of-measure
 * label) into a new data-layer Scale, keeping input order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class ScaleExtension
	{
		public static List<Renrotec.DAL.Scale> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Scales> scales)
		{
			return scales.Select(s => new Renrotec.DAL.Scale()
			{	ComPort = s.ComPort,
				Disabled = s.Disabled,
				Name = s.Name,
				ScaleId = s.ScaleId,
				UnitOfMeasureLabel = s.UnitOfMeasureLabel
			}).ToList();
		}
	}
}
