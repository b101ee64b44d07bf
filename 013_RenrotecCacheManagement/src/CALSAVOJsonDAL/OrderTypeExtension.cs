/*
 * Maps cached order type rows into DAL OrderType objects, either all of them or the first one with
 * a given id. GetItemByOrderTypeId2 also turns a row's EnumName into a Renrotec.DAL.DTO.OrderType
 * enum value. It builds the same object as the id lookup and then parses its name, so the stored
 * name must match an enum member to give a result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class OrderTypeExtension
	{
        public static List<OrderType> GetAllItems(this List<OrderTypes> orderTypes)
        {
            return orderTypes.Select(ot =>
                new OrderType()
                {
                    Description = ot.Description,
                    EnumName = ot.EnumName,
                    EnumValue = ot.EnumValue,
                    ExternalCode = ot.ExternalCode,
                    Name = ot.Name,
                    OrderTypeId = ot.OrderTypeId
                }).ToList();
        }
		/// <summary>
		/// Returns null when no row has the id. When ids repeat, the first row in list order wins.
		/// </summary>
		public static OrderType GetItemByOrderTypeId(this List<OrderTypes> orderTypes, Guid orderTypeId)
		{
			return orderTypes.Where(ot => ot.OrderTypeId == orderTypeId).Select(ot =>
				new OrderType()
				{
					Description = ot.Description,
					EnumName = ot.EnumName,
					EnumValue = ot.EnumValue,
					ExternalCode = ot.ExternalCode,
					Name = ot.Name,
					OrderTypeId = ot.OrderTypeId
				}).FirstOrDefault();
		}
		public static Renrotec.DAL.DTO.OrderType? GetItemByOrderTypeId2(this List<OrderTypes> orderTypes, Guid orderTypeId)
		{
			Renrotec.DAL.DTO.OrderType enumMode;
			var orderTypesEnum  =
                orderTypes.Where(ot => ot.OrderTypeId == orderTypeId).Select(ot =>
                    new OrderType()
                    {
                        Description = ot.Description,
                        EnumName = ot.EnumName,
                        EnumValue = ot.EnumValue,
                        ExternalCode = ot.ExternalCode,
                        Name = ot.Name,
                        OrderTypeId = ot.OrderTypeId
                    }).FirstOrDefault();
			// TryParse ignores letter case and returns false for a null name, which is what a
			// missing row gives through the null-conditional. A name made of digits also parses,
			// to that number.
			if(Enum.TryParse(orderTypesEnum?.EnumName, true, out enumMode))
			{
				return enumMode;
			}
			// Null means either that no row has the id or that its EnumName did not parse.
			return null;
		}
	}
}
