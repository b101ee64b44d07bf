/*
 * Turns cached payment option records into DAL payment option objects, either as a whole list or
 * as the first one with a given id. Both methods fill PaymentOptionType by looking up the payment
 * option type list held by the shared CacheManager instance, so each call reads that cache at the
 * moment it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// PaymentOptions DAL model extended with helper methods
    /// </summary>
    public static class PaymentOptionExtension
    {
        /// <summary>
        /// Pointer to CacheManager instance as static field
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;


        /// <summary>
        /// Map paymentOptions to Renrotec.DAL.PaymentOptions
        /// </summary>
        /// <param name="paymentOptions"></param>
        /// <returns></returns>
        public static List<PaymentOption> GetAllItems(this List<PaymentOptions> paymentOptions)
        {
            // Order and count match the input, and an empty list gives an empty list. Interface is
            // converted by an explicit cast, which keeps the numeric value. Each element makes its
            // own type lookup, so a list of n options means n lookups.
            return paymentOptions.Select(po => new PaymentOption() { DefaultPmsCardNumber = po.DefaultPmsCardNumber, Description = po.Description, ExternalCode = po.ExternalCode, Interface = (DAL.DTO.Payments.PaymentOptionInterface)po.Interface, IsActive = po.IsActive, Name = po.Name, PaymentOptionId = po.PaymentOptionId, PaymentOptionTypeId = po.PaymentOptionTypeId, RequireCaptureOfPmsCardNumber = po.RequireCaptureOfPmsCardNumber, PaymentOptionType = _cacheManager.CALSAVOJson.CacheData.PaymentOptionTypes.GetItemByPaymentOptionTypeId(po.PaymentOptionTypeId) }).ToList();
        }

        /// <summary>
        /// Get specific item from list
        /// </summary>
        /// <param name="paymentOptions"></param>
        /// <param name="paymentOptionId"></param>
        /// <returns></returns>
        public static PaymentOption GetItemByPaymentOptionId(this List<PaymentOptions> paymentOptions, Guid paymentOptionId)
        {
            // Returns null when no option has the id, and with duplicate ids the first in list
            // order wins. Select runs lazily, so only that first match is mapped and only it
            // triggers a type lookup.
            return paymentOptions.Where(po => po.PaymentOptionId == paymentOptionId)
                .Select(po => new PaymentOption() { DefaultPmsCardNumber = po.DefaultPmsCardNumber, Description = po.Description, ExternalCode = po.ExternalCode, Interface = (DAL.DTO.Payments.PaymentOptionInterface)po.Interface, IsActive = po.IsActive, Name = po.Name, PaymentOptionId = po.PaymentOptionId, PaymentOptionTypeId = po.PaymentOptionTypeId, RequireCaptureOfPmsCardNumber = po.RequireCaptureOfPmsCardNumber, PaymentOptionType = _cacheManager.CALSAVOJson.CacheData.PaymentOptionTypes.GetItemByPaymentOptionTypeId(po.PaymentOptionTypeId) }).FirstOrDefault();
        }
    }
}
