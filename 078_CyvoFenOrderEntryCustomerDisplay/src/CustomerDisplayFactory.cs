/*
 * Picks a display implementation for one customer-display record by testing its fields in a fixed
 * order, where the first match wins and later tests are never reached. Device types 3 and 4 go to
 * PX7, then an address starting with "http", then an LED display type, then a positive COM port. A
 * record matching none is logged and yields null.
 */
using System;
using System.Reflection;
using Renrotec.DAL;
using log4net;
using CyvoFen.OrderEntry.CustomerDisplay.Delphi;
using CyvoFen.OrderEntry.CustomerDisplay.Epson;
using CyvoFen.OrderEntry.CustomerDisplay.HttpDisplay;
using CyvoFen.OrderEntry.CustomerDisplay.PX7;

namespace CyvoFen.OrderEntry.CustomerDisplay
{
    internal static class CustomerDisplayFactory
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static ICustomerDisplay Create(Renrotec.DAL.CustomerDisplay dto)
        {
            // Checked first, so a type 3 or 4 record that also has an http address or COM port
            // still gets a PX7Display.
            if (dto.DeviceType == 3 || dto.DeviceType == 4)
                return new PX7Display(dto, PX7.UnityConfiguration.Resolve<Renrotec.PricingEngine.IPricingManager>());
            if (!string.IsNullOrEmpty(dto.IpAddress) && dto.IpAddress.StartsWith("http"))
                return new HttpPoleDisplay(dto);
            if (dto.DisplayType == CustomerDisplayType.LED)
                return new DelphiOcsClient(dto, new DelphiOcsPacketCommands());
            // A LED record with a COM port has already returned above, so this branch only sees
            // non-LED records.
            if (dto.ComPort > 0)
                return new EpsonSerialPoleDisplay(dto);
            Log.WarnFormat("Display type not supported. Id: {0} | Name: {1} | IpAddress: {2} | ComPort: {3}",
                dto.CustomerDisplayId, dto.Name, dto.IpAddress, dto.ComPort);
            return null;
        }
    }
}
