namespace Renrotec.PaymentProcessor.Adapter
{
    /// <summary>
    /// EMV purchase Workflow Types
    /// </summary>
    public enum EMVWorkflow
    {
        /// <summary>
        /// Sale && Adjust
        /// </summary>
        SaleWithAdjust = 0,
        SingleMsgSale = SaleWithAdjust,

        /// <summary>
        ///  AUTH && Capture
        /// </summary>
        AuthCapture = 1
    } 
}
