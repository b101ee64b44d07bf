/*
 * Turns downloaded application configuration records into data-access configuration objects, one
 * per record in input order. Each carries the application type, tax and payment amounts, gift card
 * limits, card number patterns, password rules, timeouts and version.
 */
namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    using MELVAVEL.DTOAdapter.CALSAVOModels;
    using System.Collections.Generic;
    using System.Linq;
    using System;
    using Renrotec.DAL;

    public static class ApplicationConfigurationExtension
    {
        /// <summary>Get all items</summary>
        /// <param name="applicationConfigurations"></param>
        /// <returns>List of ApplicationConfiguration</returns>
        public static List<Renrotec.DAL.ApplicationConfiguration> GetAllItems(this List<ApplicationConfigurations> applicationConfigurations)
        {
            // Copies each listed field as is, with no defaults or checks. The regex fields stay
            // uncompiled strings. Password minimum and maximum lengths are not compared to each
            // other, and tax rate, amounts and timeouts keep whatever values and units the source
            // holds. Any source field not named here is dropped from the result.
            return applicationConfigurations.Select(ac => new Renrotec.DAL.ApplicationConfiguration()
            {
                ApplicationConfigurationId = ac.ApplicationConfigurationId,
                ApplicationTypeId = ac.ApplicationTypeId,
                CustomerCardRegex = ac.CustomerCardRegex,
                DefaultTaxRate = ac.DefaultTaxRate,
                Description = ac.Description,
                EnableOrderScreenQuantity = ac.EnableOrderScreenQuantity,
                GiftCardMaxBalance = ac.GiftCardMaxBalance,
                GiftCardMaxReloadAmount = ac.GiftCardMaxReloadAmount,
                GiftCardRegex = ac.GiftCardRegex,
                IsGuestUIEnabled = ac.IsGuestUIEnabled,
                IsTeamServiceEnabled = ac.IsTeamServiceEnabled,
                MinPaymentAmount = ac.MinPaymentAmount,
                Name = ac.Name,
                PasswordMaxLength = ac.PasswordMaxLength,
                PasswordMayContainSpaces = ac.PasswordMayContainSpaces,
                PasswordMayContainSymbols = ac.PasswordMayContainSymbols,
                PasswordMinLength = ac.PasswordMinLength,
                PasswordMustBeginWithLetter = ac.PasswordMustBeginWithLetter,
                PasswordMustContainCapitalLetter = ac.PasswordMustContainCapitalLetter,
                PasswordMustContainNumber = ac.PasswordMustContainNumber,
                PlaceOrderReminderTimeout = ac.PlaceOrderReminderTimeout,
                PreAuthAmount = ac.PreAuthAmount,             
                StaffCardRegex = ac.StaffCardRegex,
                Version = ac.Version,
                WebServiceTimeout = ac.WebServiceTimeout,
            }).ToList();
        }


    }
}
