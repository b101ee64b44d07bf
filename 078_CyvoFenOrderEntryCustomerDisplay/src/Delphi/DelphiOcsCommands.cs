namespace CyvoFen.OrderEntry.CustomerDisplay.Delphi
{
    /// <summary>
    /// Command bytes of the Delphi OCS display controller, sent after the STX (2) of a packet.
    /// </summary>
    public enum DelphiOcsCommands : byte
    {
        SerialCommunication = 5,
        Clear = 10,
        OrderItem = 11,
        OrderItemModifier = 12,
        OrderTotalAdjustment = 13,
        OrderTotals = 14,
        DeleteOrderItem = 15,
        CancelOrder = 17,
        ClearOrderData = 18,
        ClosePayment = 19,
        ScrollingMessage = 20,
        ControlCommand = 21
    }

    /// <summary>
    /// Sub-commands of DelphiOcsCommands.ControlCommand.
    /// </summary>
    public enum DelphiOcsControlCommands : byte
    {
        ContinueEntry = 1,
        StartSleepMode = 2
    }
}
