/*
 * Holds the data of one guest check for printing and reporting: header details such as check
 * number, table, server and guest; the ordered, suspended and coursed items; money totals;
 * payments; notes; gratuities and taxes. Only the constructor has code. It creates empty lists and
 * default print options, so callers can add to them right away.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO;

namespace CyvoFen.Core.DTO.Data
{
	public class Check
	{
        public Check()
        {
            // Every list property except CoursedOrderedItems starts empty. CoursedOrderedItems,
            // DeliveryInformation, Customer, Mode, DestinationModeId and the strings stay null
            // until a caller assigns them.
            SuspenseListItems = new List<OrderedMenuItem>();
			OrderedItems = new List<OrderedMenuItem>();
			PrintOptions = new GuestReceiptPrintOptions();
			AppliedPayments = new List<Payment>();
			Notes = new List<ReceiptNote>();
			Gratuities = new List<NamedAmount>();
			GratuityTaxes = new List<NamedAmount>();
			SeparatedTaxes = new List<NamedAmount>();
			// DateTime.MinValue is the same value a DateTime property holds by default, so this
			// only makes the starting value explicit.
			PrintTime = DateTime.MinValue;
			Adjustments = new List<GenericOrderedItem>();
			CourseItems = new List<CourseItem>();
			DefaultCourseItems = new List<CourseItem>();
        }

		public GuestReceiptPrintOptions PrintOptions { get; set; }

        public DeliveryInformation DeliveryInformation { get; set; }

		public string GuestIdentifier { get; set; }
        public int PrintCount { get; set; }
		public DateTime BusinessDate { get; set; }
		public DateTime PrintTime { get; set; }
		public int CheckNumber { get; set; }
		public string TableNumber { get; set; }
		public int NumberInParty { get; set; }
		public string ServerName { get; set; }
		/// <summary>
		/// Nullable, so unlike BusinessDate and PrintTime it can be left without any value.
		/// </summary>
		public DateTime? PickUpTime { get; set; }
		public string GuestName { get; set; }
		public string GuestPhoneNumber { get; set; }
		public string AreaName { get; set; }
		public string OrderType { get; set; } 
		public string DayPartName { get; set; }
        public string ExpediteReasons { get; set; }

        public List<OrderedMenuItem> CoursedOrderedItems { get; set; }
        public List<OrderedMenuItem> SuspenseListItems { get; set; }
		public List<OrderedMenuItem> OrderedItems { get; set; }
		
		public decimal Subtotal { get; set; }
		public decimal GrossSaleAmount { get; set; }
		public decimal TotalTaxes { get; set; }
		public decimal TotalForgivenTax { get; set; }
		public decimal TotalGratuityTax { get; set; }
		public decimal Total { get; set; }
		public decimal BalanceDue { get; set; }

		public string CreditAgreement { get; set; }
		public string Memo { get; set; }
		public List<Payment> AppliedPayments { get; set; }
		
		public List<ReceiptNote> Notes { get; set; }

		public List<NamedAmount> Gratuities { get; set; }
		public List<NamedAmount> GratuityTaxes { get; set; }
		public List<NamedAmount> SeparatedTaxes { get; set; }

		public List<GenericOrderedItem> Adjustments { get; set; }

        public int SubmitToKitchenCount { get; set; }

        public bool isRequireSignature { get; set; }
        public List<CourseItem> CourseItems { get; set; }
        public List<CourseItem> DefaultCourseItems { get; set; }
        public decimal SuspenseListTaxOwed { get; set; }

        public string NSPayLink { get; set; }

        /// <summary>
        /// Both are nullable and are not set by the constructor, so they start as null.
        /// </summary>
        public KitchenDisplayMode? Mode { get; set; }
        public Guid? DestinationModeId { get; set; }
        public Renrotec.DAL.DTO.Customer.Customer Customer { get; set; }
    }
}
