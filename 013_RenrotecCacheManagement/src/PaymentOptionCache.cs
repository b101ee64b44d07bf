/*
 * Loads payment options from the CALSAVO JSON cache into two views. PaymentOptions maps each
 * PaymentOptionId to its Name, and config.Definitions.PaymentOptions holds full DTO copies keyed
 * by the same id. A nested PaymentOptionType is copied too, or left null when absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Cache object for payment options
    /// </summary>
    internal class PaymentOptionCache : BaseCacheData, ICacheData
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        #region Member Variables

    	private Dictionary<Guid, string> _paymentOptions = new Dictionary<Guid, string>();
        #endregion

        #region Constructors

        public PaymentOptionCache()
        {
        }

        #endregion

        #region Properties

        internal Dictionary<Guid, string> PaymentOptions
        {
            get { return _paymentOptions; }
        }

        #endregion

        #region Public methods

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            // The map is cleared before the try, so after a failure it may hold only the options
            // added before the exception.
            _paymentOptions.Clear();
            try
            {
                List<DAL.PaymentOption> paymentOptionList = _cacheManager.CALSAVOJson.CacheData.PaymentOptions.GetAllItems();
                foreach (DAL.PaymentOption paymentRecord in paymentOptionList)
                {
                    // Options (id1, "Cash") and (id2, "Card") give {id1: "Cash", id2: "Card"}. A
                    // repeated id makes Add throw, which skips the config update below.
                    _paymentOptions.Add(paymentRecord.PaymentOptionId, paymentRecord.Name);
                }
                // The config dictionary is built from the same list, so its keys match
                // PaymentOptions when both steps succeed.
                config.Definitions.PaymentOptions = paymentOptionList.Select(p => new DAL.DTO.Payments.PaymentOption
                {
                    PaymentOptionId = p.PaymentOptionId,
                    DefaultPmsCardNumber = p.DefaultPmsCardNumber,
                    Description = p.Description,
                    ExternalCode = p.ExternalCode,
                    Interface = p.Interface,
                    IsActive = p.IsActive,
                    Name = p.Name,
                    RequireCaptureOfPmsCardNumber = p.RequireCaptureOfPmsCardNumber,
                    PaymentOptionType = p.PaymentOptionType==null ? null : new DAL.DTO.Payments.PaymentOptionType
                    {
                        PaymentOptionTypeId=p.PaymentOptionType.PaymentOptionTypeId,
                        Name=p.PaymentOptionType.Name,
                        Description=p.PaymentOptionType.Description,
                        EnumName=p.PaymentOptionType.EnumName,
                        EnumValue=p.PaymentOptionType.EnumValue,
                        ExternalCode=p.PaymentOptionType.ExternalCode
                    }
                }).ToDictionary(p=>p.PaymentOptionId);

                Timestamp = DateTime.Now;
                status = CacheStatus.Ready;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                ErrorsInitializingCache = true;
            }
        }

        public override int GetHashCode()
        {
            // The hash follows the dictionary instance, which is never replaced, so it does not
            // change when options reload.
            return PaymentOptions.GetHashCode();
        }

        public override bool IsValidCache
        {
            // Always true for this class, since the dictionary is created with the instance and
            // never reassigned; an empty map still counts as valid.
            get { return PaymentOptions != null; }
        }
        #endregion
    }
}
