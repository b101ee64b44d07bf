/*
 * Turns cached PaymentOptionTypes records into PaymentOptionType DTOs, copying the description,
 * enum name and value, external code, name and id. GetAllItems converts the whole list, and
 * GetItemByPaymentOptionTypeId converts only the first record with a given id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// Payment Option Type Results Data
    /// </summary>
    public static class PaymentOptionTypeExtension
    {
        #region Convert all items into PaymentOptionType

        /// <summary>
        /// Produces one DTO per input record in the same order, so an empty input gives an empty
        /// output.
        /// </summary>
        public static List<PaymentOptionType> GetAllItems(this List<PaymentOptionTypes> paymentOptionTypes)
        {
            return paymentOptionTypes.Select(pot => new PaymentOptionType()
            {
                Description = pot.Description,
                EnumName = pot.EnumName,
                EnumValue = pot.EnumValue,
                ExternalCode = pot.ExternalCode,
                Name = pot.Name,
                PaymentOptionTypeId = pot.PaymentOptionTypeId
            }).ToList();
        }

        public static PaymentOptionType GetItemByPaymentOptionTypeId(this List<PaymentOptionTypes> paymentOptionTypes, Guid paymentOptionTypeId)
        {
            // Only the matching record is copied; if the id is absent, FirstOrDefault yields null,
            // which callers must check before they read EnumValue or any other field.
            return paymentOptionTypes.Where(pot => pot.PaymentOptionTypeId == paymentOptionTypeId)
                          .Select(pot => new PaymentOptionType()
                          {
                              Description = pot.Description,
                              EnumName = pot.EnumName,
                              EnumValue = pot.EnumValue,
                              ExternalCode = pot.ExternalCode,
                              Name = pot.Name,
                              PaymentOptionTypeId = pot.PaymentOptionTypeId
                          })
                          .FirstOrDefault();
        }
        #endregion
    }
}
