/*
 * Copies every cached mode row into a new DAL Mode with its id, name, description, enum name and
 * external code. It keeps the input order and makes no cache lookups.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class ModeExtension
	{
        public static List<Mode> GetAllItems(this List<Modes> modes)
        {
            return modes.Select(m =>
                new Mode()
                {
                    Description = m.Description,
                    EnumName = m.EnumName,
                    ExternalCode = m.ExternalCode,
                    ModeId = m.ModeId,
                    Name = m.Name
                }).ToList();
        }




    }
}
