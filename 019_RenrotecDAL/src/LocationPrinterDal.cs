namespace Renrotec.DAL
{    
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Renrotec.DAL.Configuration;
    using Renrotec.Common.Utilities;    

    public class LocationPrinterDal : GenericDal<LocationPrinter>
    {
        protected override Func<LocationPrinter, Guid> PrimaryKeyField
        {
            get { return lp => lp.LocationPrinterId; }
        }

        public override List<LocationPrinter> SelectRecordAll()
        {
            return (from lp in DataContext.LocationPrinters select lp).ToList();
        }

        /// <summary>
        /// Returns printers that are not marked as inactive. This is done this way to bypass the issue with retrieving orphaned printers.
        /// Orphaned printers are in the Printer table but do not have an entry in the LocationPrinter table. There is an issue with retrieving orphaned printers,
        /// looks like a bug in .NET.
        /// </summary>
        /// <returns></returns>
        public List<DTO.Configuration.Printer> GetActivePrinters()
        {
            // Reads from Printers rather than LocationPrinters, so printers without a location
            // link are included too.
            return (from p in DataContext.Printers
                    where p.Disabled == false
                    select new DTO.Configuration.Printer()
                    {
                        PrinterId = p.PrinterId,
                        Name = p.Name,
                        Description = p.Description,
                        Disabled = p.Disabled,
                        HasCashRegister = p.HasCashRegister,
                        GroupBySeatNumber = p.GroupBySeatNumber,
                        PrinterModel = new DTO.Configuration.PrinterModel()
                        {
                            Description = p.PrinterModel.Description,
                            PrinterModelId = p.PrinterModel.PrinterModelId
                        },
                        FailoverPrinters = (from fp in p.PrinterFailoverPrinters
                                            where fp.FailoverPrinter.Disabled == false
                                            select new DTO.Configuration.FailoverPrinter()
                                                       {
                                                           // Only enabled failover printers are listed;
                                                           // FailoverOrder is copied as it is and the list is
                                                           // not sorted.
                                                           Name = fp.FailoverPrinter.Name,
                                                           FailoverOrder = fp.FailoverOrder
                                                       }).ToList()
                    }).ToList();
        }

        /// <summary>
        /// Returns Drawers that are not marked as inactive.
        /// </summary>
        /// <returns></returns>
        public List<Renrotec.DAL.DTO.Configuration.Drawer> GetActiveDrawers()
        {
            // Only drawers with IsActive true are returned.
            return (from p in DataContext.Drawers
                    where p.IsActive == true
                    select new Renrotec.DAL.DTO.Configuration.Drawer()
                    {
                        DrawerId = p.DrawerId,
                        PrinterId = p.PrinterId,
                        DrawerName = p.DrawerName,
                        DrawerNumber = p.DrawerNumber,
                        IsActive = p.IsActive
                    }).ToList();
        }

        public override LocationPrinter SelectRecordById(Guid id)
        {
            return (from lp in DataContext.LocationPrinters where lp.LocationPrinterId.Equals(id) select lp).FirstOrDefault();
        }

        public override Guid InsertRecord(LocationPrinter entity, Guid currentUser)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Selects location printers for provided location.
        /// </summary>
        /// <param name="locationId">LocationId to retrieve cascaded printers.</param>
        /// <returns>List of LocationPrinter records cascaded for provided locationId</returns>
        public List<LocationPrinter> SelectRecordByLocation(Guid locationId)
        {
            return (from lp in DataContext.LocationPrinters where lp.LocationId.Equals(locationId) select lp).ToList();
        }

        /// <summary>
        /// Retrieves the list of printers that are cascaded to the provided location id. Note: no support for ordering at this time.
        /// </summary>
        /// <param name="locationId"></param>
        /// <returns>List of printers wired to specified location.</returns>
        public List<Printer> SelectPrintersByLocation(Guid locationId)
        {
            StartUncommittedReadScope();
            // Results follow PreferenceOrder within the location; disabled printers are dropped
            // after the ordering, so the remaining ones keep their relative order.
            var retVal = (from lp in DataContext.LocationPrinters.Include("Printer").Include("Printer.PrinterModel").Where(lp => lp.LocationId.Equals(locationId)).OrderBy(lp => lp.PreferenceOrder) 
                         select lp.Printer).Where(o => o.Disabled == false).ToList();

            EndUncommittedReadScope(true);

            return retVal;
        }

        public Printer SelectPrinterById(Guid printerId)
        {
            StartUncommittedReadScope();
            // A disabled printer is reported as not found (null), the same as an unknown id.
            var retVal = (from p in DataContext.Printers where p.PrinterId == printerId & p.Disabled == false select p).FirstOrDefault();
            EndUncommittedReadScope(true);

            return retVal;
        }

    }
}
