/*
 * Clears the display on a clear-screen message, except for device types 3 and 4 (HttpPoleDisplay
 * reports 4) and for displays whose class name starts with Delphi.
 */
using System;

using Renrotec.Common.Messages;

namespace CyvoFen.OrderEntry.CustomerDisplay.MessageHandling
{
    public class ClearScreenHandler : IMessageHandler
    {
        public void DeserializePayloadAndDisplay(RenrotecMessage message, ICustomerDisplay display)
        {
            if (display.GetDeviceType() != 3 && display.GetDeviceType() != 4)
            {
                if (display.GetType()?.Name?.StartsWith("Delphi") == false)
                {
                    display.ClearScreen();
                }
            }
        }
    }
}
