/*
 * Bundles a Check with the kitchen routing and display details around it: pickup time, session
 * owner names, display mode, table, destination, guest contact, device printer and destination
 * mode. It holds settable properties only and has no behavior.
 */
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Payments;
using System;
namespace Renrotec.KitchenEngine.KitchenManagement
{
    public class KitchenSystemData
    {
        #region Fields

        public Check Check { get; set; }
        public DateTime? PickUpTime { get; set; }
        public string SessionOwnerNames { get; set; }
        /// <summary>
        /// Non-nullable here, unlike the nullable Mode on KitchenTransactionDetail.
        /// </summary>
        public KitchenDisplayMode Mode { get; set; }
        public int TableNumber { get; set; }
        public string TableDescription { get; set; }
        public int DestinationId { get; set; }
        public string CheckDestinationName { get; set; }
        public string FooterNote { get; set; }
        public string GuestIdentifier { get; set; }
        public string GuestPhoneNumber { get; set; }
        public string devicePrinter { get; set; }
        public Guid? DestinationModeId { get; set; }
        #endregion
    }
}
