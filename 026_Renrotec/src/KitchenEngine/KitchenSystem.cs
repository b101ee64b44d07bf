/*
 * Creates kitchen transactions for the internal kitchen system. A system is built with a
 * presentation mode and output flags. CreateTransaction turns each transaction detail into a
 * printable check, wraps it in a KitchenCheck, and returns a Standard or Custom transaction that
 * shares the system's output configuration. The static constructor registers same-type AutoMapper
 * maps used when kitchen data is copied.
 */
using AutoMapper;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.KitchenEngine.Interfaces;
using Renrotec.KitchenEngine.Transaction;
using log4net;
using CyvoFen.Core.DTO.Data;
using System;

namespace Renrotec.KitchenEngine.Internal
{
    public class KitchenSystem : IKitchenPrintingSystem, IKitchenSystem
    {
        private static readonly ILog Log = LogManager.GetLogger("NSOE.Kitchen");  
        private readonly PresentationMode _mode;
        private KitchenOutputConfiguration _kitchenOutputConfiguration;
       
        /// <summary>
        /// Runs once, before the first use of this type. These self-maps back Mapper.Map copies
        /// such as the OrderedMenuItem copy in KitchenPrinting.UpdateCheckForNotifyStations.
        /// </summary>
        static KitchenSystem()
        {
            Mapper.CreateMap<KitchenCheck, KitchenCheck>();
            Mapper.CreateMap<OrderedItem, OrderedItem>();
            Mapper.CreateMap<OrderedMenuItem, OrderedMenuItem>();
            Mapper.CreateMap<Component, Component>();
            Mapper.CreateMap<AdjustableOrderedItem, AdjustableOrderedItem>();
            Mapper.CreateMap<GenericOrderedItem, GenericOrderedItem>();
        }

        /// <summary>
        /// Only one configuration object is built here, and every transaction this system creates
        /// receives that same instance.
        /// </summary>
        public KitchenSystem(PresentationMode presentationMode, bool notifyOtherStations, bool consolidateLikeItems, bool enableSeatNumbers)
        {
            _mode = presentationMode;
            _kitchenOutputConfiguration = new KitchenOutputConfiguration() { NotifyStationsEnabled = notifyOtherStations, ConsolidateLikeItems = consolidateLikeItems, SeatNumbersEnabled = enableSeatNumbers };
        }

        /// <summary>
        /// Copies the detail's display fields into a Check. The kitchen number ktd.Number is used
        /// both as the KitchenCheck number and as the transaction number.
        /// </summary>
        public IKitchenTransaction CreateTransaction(OrderEntryConfiguration configuration, KitchenTransactionDetail ktd)
        {
            
            Log.InfoFormat("CreateTransaction:  KitchenCheckNumber = {0}, Area = {1}, TableNumber = {2}, Guest = {3}, RENROTEC check # = {4}", ktd.Number, ktd.DestinationId, ktd.TableNumber, ktd.GuestName, ktd.CheckNumber);
           
            // A missing check number becomes 99999.
            Check checkInfo = new Check
            {
                CheckNumber = ktd.CheckNumber ?? 99999,
                PickUpTime = ktd.PickUpTime,
                ServerName = ktd.ServerNames,
                AreaName = ktd.CheckDestinationName,
                NumberInParty = ktd.NumberInParty,
                TableNumber = ktd.TableNumber,
                GuestName = ktd.GuestName,
                OrderType = ktd.CheckOrderType.ToString(),
                GuestIdentifier = ktd.GuestIdentifier,
                CourseItems = ktd.CourseItems,
                Memo = ktd.Memo
            };

            // A footer note is added only when the footer text is non-empty.
            if (!String.IsNullOrEmpty(ktd.FooterNotes))
            {
                checkInfo.Notes.Add(new ReceiptNote() { NoteType = ReceiptNoteType.ReceiptFooter, Note = ktd.FooterNotes });
            }

            // Only Standard and Custom produce a transaction. Any other mode falls through to the
            // NotSupportedException.
            switch(_mode)
            {
                case PresentationMode.Standard:
                    return new StandardKitchenTransaction(ktd.CheckOrderType, new KitchenCheck(ktd.Number, checkInfo), _kitchenOutputConfiguration, configuration)
                    {
                        TransactionNumber = ktd.Number, GuestName = ktd.GuestName
                    };
                case PresentationMode.Custom:
                    return new CustomKitchenTransaction(ktd.CheckOrderType, new KitchenCheck(ktd.Number, checkInfo), _kitchenOutputConfiguration, configuration)
                    {
                        TransactionNumber = ktd.Number,
                        GuestName = ktd.GuestName
                    };
            }

            throw new NotSupportedException("Kitchen Presentation Mode");
        }

        /// <summary>
        /// Always reports Internal for this implementation.
        /// </summary>
        public KitchenSystemTypeEnum KitchenSystemType
        {
            get { return KitchenSystemTypeEnum.Internal; }
        }

    }
}
