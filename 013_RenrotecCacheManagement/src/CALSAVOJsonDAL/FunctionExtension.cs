/*
 * Maps cached Functions records into two Function shapes: the whole list as Renrotec.DAL.Function,
 * or one match by id as the roles Function type from the alias above.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Function = Renrotec.DAL.DTO.Roles.Function;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class FunctionExtension
    {
        #region public methods

        public static List<Renrotec.DAL.Function> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Functions> functions)
        {
            return functions.Select(f => new Renrotec.DAL.Function()
            {
                Description = f.Description,
                FunctionCode = f.FunctionCode,
                FunctionId = f.FunctionId,
                Name = f.Name
            }).ToList();
        }

        /// <summary>
        /// The roles Function built here gets no FunctionCode, unlike GetAllItems; null comes back
        /// when no id matches, and the first match wins on duplicates.
        /// </summary>
        public static Function GetItemByFunctionId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Functions> functions, Guid functionId)
        {
            return functions.Where(f => f.FunctionId == functionId)
                .Select(f => new Function()
                {
                    Description = f.Description,
                    FunctionId = f.FunctionId,
                    Name = f.Name
                })
                .FirstOrDefault();
        }

        #endregion public methods
    }
}
