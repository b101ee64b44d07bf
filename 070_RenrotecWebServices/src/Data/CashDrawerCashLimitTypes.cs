namespace Renrotec.PrintEngine.PrintManagement.PrinterAPIs
{
    /// <summary>
    /// Values of CashDrawerCashLimitStatus.StatusType.
    /// </summary>
    public static class CashDrawerCashLimitTypes
    {
        public const int Ok = 0;
        public const int WarningLimit = 1;
        public const int MandatoryLimit = 2;
        public const int Error = 3;
    }
}
