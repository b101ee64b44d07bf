/*
 * Sets each payment option's IsActive flag from the site's payment settings, matching options by
 * the enum value of their type. Cash, credit card, gift card and deposit options take the site
 * flag whether it is true or false. Alternate options can only be switched off here. The list
 * passed in is changed in place.
 */
using AutoMapper;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration;
using MELVAVEL.DataIntegration.Common.Interfaces;
using MELVAVEL.DataIntegration.Common;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.Common;
using System.Data;

using MELVAVEL.DAL.Models;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    public partial class SiteJSONAdapter : IDeployAdapter<string>
    {
        /// <summary>
        /// 0 = Cash, 1 = Credit Card, 3 = Gift Card, 4 = Deposit, 5 = Alternate
        /// </summary>
        /// <param name="paymentOptions">Resources for creating DTO PaymentOption</param>
        /// <param name="site">Specify the site</param>
        private void EnableDisablePaymentOptionsPerSite(List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.PaymentOption> paymentOptions, MELVAVEL.DAL.Models.Site site)
        {
            // Every cash option in the list gets the same flag, including duplicates; options
            // whose type none of these checks names keep their current IsActive.
            foreach (var paymentOption in paymentOptions.Where(p => p.PaymentOptionType.EnumValue == (int)PaymentOptionsType.Cash))
            {
                paymentOption.IsActive = site.PaymentSiteSetting.IsCashEnabled;
            }

            foreach (var paymentOption in paymentOptions.Where(p => p.PaymentOptionType.EnumValue == (int)PaymentOptionsType.CreditCard))
            {
                paymentOption.IsActive = site.PaymentSiteSetting.IsCreditCardEnabled;
            }

            foreach (var paymentOption in paymentOptions.Where(p => p.PaymentOptionType.EnumValue == (int)PaymentOptionsType.GiftCard))
            {
                paymentOption.IsActive = site.PaymentSiteSetting.IsGiftCardEnabled;
            }

            foreach (var paymentOption in paymentOptions.Where(p => p.PaymentOptionType.EnumValue == (int)PaymentOptionsType.Deposit))
            {
                paymentOption.IsActive = site.PaymentSiteSetting.IsDepositEnabled;
            }
            // When alternate payments are enabled, alternate options are not set to true; they
            // keep whatever IsActive they already had.
            if (!site.PaymentSiteSetting.IsAlternateEnabled)
            {
                foreach (var paymentOption in paymentOptions.Where(p => p.PaymentOptionType.EnumValue == (int)PaymentOptionsType.Alternate))
                {
                    paymentOption.IsActive = false;
                }
            }
        }
    }
}
