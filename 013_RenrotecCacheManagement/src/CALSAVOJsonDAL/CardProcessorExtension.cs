/*
 * Maps cached CardProcessors records into CardProcessor objects, one per record in source order.
 * It copies the BIN range pattern, parameters, processor, site and supported card types as they
 * are, and converts only the registration requirement.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter;
using CALSAVOModels = MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using Renrotec.DAL.Commons.Enumerators;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class CardProcessorExtension
    {
        public static List<CardProcessor> GetAllItems(this List<CALSAVOModels.CardProcessors> cardProcessors)
        {
            return (from cp in cardProcessors
                select new CardProcessor
                {
                    BINRangeRegEx = cp.BINRangeRegEx,
                    CardProcessorId = cp.CardProcessorId,
                    Parameters = cp.Parameters,
                    Processor = cp.Processor,
                    SiteId = cp.SiteId,
                    SupportedCardTypes = cp.SupportedCardTypes,
                    LoyaltyRegistrationRequirementType =
                        (LoyaltyRegistrationRequirementType) cp.RegistrationRequirementType
                }).ToList();
        }
    }
}
