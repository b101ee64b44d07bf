/*
 * Carries the data a caller gathers about one kitchen submission: check, guest, table,
 * destination, course and display details. KitchenSystem.CreateTransaction reads part of it to
 * build a Check and a KitchenCheck, then passes TransactionType on to the Standard or Custom
 * transaction it creates.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO;


namespace Renrotec.KitchenEngine.Interfaces
{
    public class KitchenTransactionDetail
    {
        #region Construction

        public KitchenTransactionDetail()
        {
            // Every new detail starts as a New transaction, so callers only set TransactionType
            // for other kinds.
            TransactionType = KitchenTransactionType.New;
        }

        #endregion

        #region Public Properties   

        public KitchenTransactionType TransactionType { get; set; }
        /// <summary>
        /// CreateTransaction uses Number both as the KitchenCheck number and as the transaction's
        /// TransactionNumber.
        /// </summary>
        public int Number { get; set; }
        public OrderType CheckOrderType { get; set; }
        public DateTime? PickUpTime { get; set; }
        public int Terminal { get; set; }
        public string GuestName { get; set; }
        public string GuestPhoneNumber { get; set; }
        public string GuestIdentifier { get; set; }
        /// <summary>
        /// Nullable: when it is null, CreateTransaction writes 99999 as the check number.
        /// </summary>
        public int? CheckNumber { get; set; }
        public int NumberInParty { get; set; }
        public int DestinationId { get; set; }
        public string CheckDestinationName { get; set; }
        public int Table { get; set; }
        public string TableNumber { get; set; }
        public string ServerNames { get; set; }
        /// <summary>
        /// When non-empty, CreateTransaction adds this text to the check as a CheckHeader receipt
        /// note.
        /// </summary>
        public string FooterNotes { get; set; }
        public string Memo { get; set; }
        public int SubmitToKitchenCount { get; set; }
        public KitchenDisplayMode? Mode { get; set; }
        public List<CourseItem> CourseItems { get; set; }
        public Guid? DestinationModeId { get; set; }
        public int CourseNumber { get; set; }

        #endregion

    }
}
