/*
 * Describes one card processor: which processor it is, the card types it supports, a compiled
 * BINRangeRegex pattern, a free-text Parameters string and its loyalty registration requirement.
 */
using Renrotec.DAL.Commons.Enumerators;
using System;
using System.Text.RegularExpressions;

namespace Renrotec.DAL.Configuration
{
    public class CardProcessor
    {
        public CardProcessors Processor { get; set; }
        public SupportedCardType SupportedCardTypes { get; set; }
        public Regex BINRangeRegex { get; set; }
        public String Parameters { get; set; }
        public LoyaltyRegistrationRequirementType LoyaltyRegistrationRequirementType { get; set; }
    }
}
