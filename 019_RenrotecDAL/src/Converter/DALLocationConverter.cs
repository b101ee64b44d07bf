/*
 * Converts a data-layer Location into the configuration Location DTO. Besides copying scalar
 * settings, Convert reads the owning Area's name and external code. It translates the allowed
 * order types and the default order type from lookup names into DTO.OrderType values. It also
 * flattens each location printer, together with its Printer's name, disabled flag and model, into
 * a LocationPrinter DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using log4net;

namespace Renrotec.DAL.Converter
{
	public class DALLocationConverter : DALtoDTO, ITypeConverter<Location, DTO.Configuration.Location>
	{
		private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public DTO.Configuration.Location Convert(ResolutionContext context)
		{
            var dalSource = (Location)context.SourceValue;
			var dtoDestination = new DTO.Configuration.Location();

            if (dalSource == null)
            {
                Log.InfoFormat("Location source is null for {0}", context.ToString());
                return null;
            }

			dtoDestination.LocationId = dalSource.LocationId;
			dtoDestination.Name = dalSource.Name;
			dtoDestination.Description = dalSource.Description;
			dtoDestination.TableNumber = dalSource.TableNumber;
			dtoDestination.AreaId = dalSource.AreaId;
			dtoDestination.IsCashPreAuthorizationRequired = dalSource.IsCashPreAuthorizationRequired;
			dtoDestination.PrintAfterPay = dalSource.PrintAfterPay;
			dtoDestination.PrintAfterSend = dalSource.PrintAfterSend;
			dtoDestination.IsPreAuthorizationRequired = dalSource.IsPreAuthorizationRequired;
			dtoDestination.IsActive = dalSource.IsActive;
		    dtoDestination.ExternalCode = dalSource.ExternalCode;
            // The source flag TrainingOnly appears on the DTO as IsTraining.
            dtoDestination.IsTraining = dalSource.TrainingOnly;
		    dtoDestination.AreaName = dalSource.Area.Name;
		    dtoDestination.AreaExternalCode = dalSource.Area.ExternalCode;
            dtoDestination.OutputType = dalSource.OutputType;

            // AllowedOrderTypes is created only when the location has order types; with none it
            // stays as the DTO constructor left it.
            if (dalSource.LocationOrderTypes.Any())
		    {
                dtoDestination.AllowedOrderTypes = new List<DTO.OrderType>();
                foreach (var orderType in dalSource.LocationOrderTypes)
                {
                    DTO.OrderType parsedOrderType;

                    // An order type whose EnumName matches no DTO.OrderType member, ignoring case,
                    // is dropped silently. AllowedOrderTypes can therefore be shorter than
                    // LocationOrderTypes.
                    if (Enum.TryParse(orderType.OrderType.EnumName, true, out parsedOrderType))
                    {
                        dtoDestination.AllowedOrderTypes.Add(parsedOrderType);
                    }
                }
		    }

            // The default is read through the OrderType navigation only when DefaultOrderTypeId is
            // set; otherwise DefaultOrderType keeps its DTO default.
            if (dalSource.DefaultOrderTypeId != null)
            {
                DTO.OrderType parsedOrderType;
                if (Enum.TryParse(dalSource.OrderType.EnumName, true, out parsedOrderType))
                {
                    dtoDestination.DefaultOrderType = parsedOrderType;
                }
            }

            // LocationPrinters is assigned unconditionally, so a location without printers gives
            // an empty list rather than none.
            dtoDestination.LocationPrinters = new List<DTO.Configuration.LocationPrinter>();
            if (dalSource.LocationPrinters != null)
            {
                foreach (var lp in dalSource.LocationPrinters)
                {
                    dtoDestination.LocationPrinters.Add(new DTO.Configuration.LocationPrinter()
                    {
                        LocationPrinterId = lp.LocationPrinterId,
                        LocationId = lp.LocationId,
                        PrinterName = lp.Printer.Name,
                        Disabled = lp.Printer.Disabled,
                        PrinterModelId = lp.Printer.PrinterModelId
                    });
                }
            }

			return dtoDestination;
		}
	}
}
