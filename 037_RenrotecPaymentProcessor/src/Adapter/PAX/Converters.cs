/*
 * Declares the numeric codes the adapter uses for tender type, input type, transaction type, card
 * brand, entry mode, signature status and processing result. CardType and CardTypeBitmap list the
 * same brands in the same order, first as sequential codes with display names in Description
 * attributes, then as one-bit flags so a set of brands fits in one int. Several enums skip values,
 * so the explicit numbers carry meaning.
 */
namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    using System;
    using System.Collections.Concurrent;
    using System.ComponentModel;
    using Common.Exceptions;
    using PaymentManagement.Enum;

    /// <summary>
    /// All is 0, so default(EDCType) means All.
    /// </summary>
    public enum EDCType
    {
        All = 0,
        Credit = 1,
        Debit = 2,
        EBT = 3,
        Gift = 4,
        Loyalty = 5,
        Cash = 6,
        Check = 7
    }

    public enum InputType
    {
        AlphaNumeric = 0,
        Numeric = 1,
        Date = 2,
        Time = 3,
        Currency = 4,
        Password = 5,
        PhoneNumber = 6,
    }

    /// <summary>
    /// 7 and 22 are unassigned, and Reversal jumps to 99.
    /// </summary>
    public enum TransactionType
    {
        Menu = 0,
        SaleRedeem = 1,
        Return = 2,
        Auth = 3,
        PostAuth = 4,
        Forced = 5,
        Adjust = 6,
        Activate = 8,
        Issue = 9,
        Add = 10,
        CashOut = 11,
        Deactivate = 12,
        Replace = 13,
        Merge = 14,
        ReportLost = 15,
        Void = 16,
        VoidSale = 17,
        VoidReturn = 18,
        VoidAuth = 19,
        VoidPost = 20,
        VoidForced = 21,
        Balance = 23,
        Reversal = 99
    }

    /// <summary>
    /// Codes start at 1, so default(CardType) is 0 and matches no member.
    /// </summary>
    public enum CardType
    {
        [Description("Visa")]
        Visa = 1,
        [Description("MasterCard")]
        MasterCard = 2,
        [Description("Amex")]
        Amex = 3,
        [Description("Discover")]
        Discover = 4,
        [Description("Diners Club")]
        DinerClub = 5,
        [Description("enRoute")]
        enRoute = 6,
        [Description("JCB")]
        JCB = 7,
        [Description("Revolution Card")]
        RevolutionCard = 8,
        [Description("Visa Fleet")]
        VisaFleet = 9,
        [Description("MasterCard Fleet")]
        MasterCardFleet = 10,
        [Description("Fleet One")]
        FleetOne = 11,
        [Description("Fleetwide")]
        Fleetwide = 12,
        [Description("Fuelman")]
        Fuelman = 13,
        [Description("Gas card")]
        Gascard = 14,
        [Description("Voyager")]
        Voyager = 15,
        [Description("WEX")]
        WrightExpress = 16,
        [Description("Other")]
        Other = 99,
    }

    /// <summary>
    /// Brand code n maps to bit n-1: JCB, code 7, is 0x40, and Visa|Amex is 0x5.
    /// </summary>
    [Flags]
    internal enum CardTypeBitmap
    {
        Visa = 0x00000001,
        MasterCard = 0x00000002,
        Amex = 0x00000004,
        Discover = 0x00000008,
        DinerClub = 0x00000010,
        enRoute = 0x00000020,
        JCB = 0x00000040,
        RevolutionCard = 0x00000080,
        VisaFleet = 0x00000100,
        MasterCardFleet = 0x00000200,
        FleetOne = 0x00000400,
        Fleetwide = 0x00000800,
        Fuelman = 0x00001000,
        Gascard = 0x00002000,
        Voyager = 0x00004000,
        WrightExpress = 0x00008000,
        /// <summary>
        /// 0x80000000 exceeds int.MaxValue, so unchecked turns it into int.MinValue, the sign bit
        /// alone.
        /// </summary>
        Other = unchecked((int)0x80000000),
    }


    public enum EntryMode
    {
        Manual = 0,
        Swipe = 1,
        Contactless = 2,
        Scanner = 3,
        Chip = 4,
        ChipFallBackSwipe = 5
    }

    /// <summary>
    /// Starts at 1, so a default value matches no member.
    /// </summary>
    public enum SignStatus
    {
        LocalCaptured = 1,
        Aborted = 2,
        Timeout = 3,
        NA = 4,
        SuccessfullyUploaded = 5,
        FailedDuringUploding =6
    } 

    /// <summary>
    /// ERROR is 0, so an unset value reads as ERROR.
    /// </summary>
    internal enum ProcessTransResultCode
    {
        ERROR = 0,
        OK = 1,
        TimeOut = 2
    }
}
