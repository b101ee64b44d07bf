using System;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Backend.Tests
{
    internal static partial class ConfiguredSite
    {
        /// <summary>The manager's handheld: registers itself with its registration id; prints on the counter's printer.</summary>
        internal static readonly Guid HandheldId = Guid.NewGuid();
        internal static readonly Guid HandheldRegistrationId = Guid.NewGuid();
        internal static readonly Guid ManagerUserId = Guid.NewGuid();
        internal const string OfferProvider = "Offline offers";

        /// <summary>
        /// The back office's rows for the offer, customer, PMS, jukebox, paid-out and team services: a handheld and a
        /// manager, and the settings that point the jukebox, the Fidelio interface and the membership service at their
        /// stand-ins on this machine (RunningProgramServicesTests' StandIns).
        /// </summary>
        static partial void AddServices(RenrotecModelContainer db, CALSAVO snapshot)
        {
            db.Devices.Add(new Device { DeviceId = HandheldId, Name = "Handheld", RegistrationId = HandheldRegistrationId, PrinterId = CounterPrinterId, DeviceConfigurationId = Guid.NewGuid(), ApplicationConfigurationId = Guid.NewGuid() });
            snapshot.Devices.Add(new Devices { DeviceId = HandheldId, Name = "Handheld", RegistrationId = HandheldRegistrationId, PrinterId = CounterPrinterId });
            db.Users.Add(new User { UserId = ManagerUserId, UserName = "pat", FullName = "Pat Manager", KeyCode = "8642", ExternalCode = 31 });
            snapshot.Users.Add(new Users { UserId = ManagerUserId, UserName = "pat", FullName = "Pat Manager", KeyCode = "8642", ExternalCode = 31 });

            Setting(db, "ROOT", "JukeboxIsEnabled", "True");
            Setting(db, "ROOT", "iJukeboxHostId", "venue1");
            Setting(db, "ROOT", "iJukeboxApiKey", StandIns.Jukebox.ApiKey);
            Setting(db, "ROOT", "iJukeboxHostUrl", StandIns.Jukebox.Url);
            Setting(db, "Offer", "OfferProvider", OfferProvider);
            Setting(db, "Payment", "PMSInterface", "1");
            Setting(db, "Payment", "FidelioHostname", "127.0.0.1");
            Setting(db, "Payment", "FidelioPort", StandIns.Fias.Port.ToString());
            Setting(db, "DataService", "MembershipService3Url", StandIns.MembershipUrl);
            // Gift cards (BIN 6006) go to PPI, the card gateway the orders' part of the site configures.
            var giftCards = new PaymentOptionType { PaymentOptionTypeId = Guid.NewGuid(), Name = "Gift Card", EnumName = "GiftCard", EnumValue = (int)Renrotec.DAL.DTO.Payments.PaymentType.GiftCard };
            db.PaymentOptionTypes.Add(giftCards);
            db.PaymentOptions.Add(new PaymentOption { PaymentOptionId = Guid.NewGuid(), Name = "Gift Card", PaymentOptionTypeId = giftCards.PaymentOptionTypeId, IsActive = true });
            // and gift cards sold at the till (the order service's activations and reloads) under their own option.
            var giftCardSales = new PaymentOptionType { PaymentOptionTypeId = Guid.NewGuid(), Name = "Gift Card Sales", EnumName = "CardManagerGiftCard", EnumValue = (int)Renrotec.DAL.DTO.Payments.PaymentType.CardManagerGiftCard };
            db.PaymentOptionTypes.Add(giftCardSales);
            db.PaymentOptions.Add(new PaymentOption { PaymentOptionId = Guid.NewGuid(), Name = "Gift Card Sales", PaymentOptionTypeId = giftCardSales.PaymentOptionTypeId, IsActive = true });
            snapshot.CardProcessors.Add(new CardProcessors { CardProcessorId = Guid.NewGuid(), SiteId = SiteId, Processor = (int)Renrotec.DAL.Configuration.CardProcessors.PPI, SupportedCardTypes = (int)Renrotec.DAL.Configuration.SupportedCardType.GiftCard, BINRangeRegEx = "^6006" });
        }

        /// <summary>A leaf setting under its subsystem row, the subsystem made unless another part of the site made it.</summary>
        private static void Setting(RenrotecModelContainer db, string subsystem, string name, string value)
        {
            var parent = db.SystemSettings.Local.FirstOrDefault(s => s.Name == subsystem && s.ParentSettingId == null);
            if (parent == null)
            {
                parent = new SystemSetting { SystemSettingId = Guid.NewGuid(), Name = subsystem, NodeTypeId = subsystem == "ROOT" ? 0 : 1, ModifiedOn = DateTime.Now };
                db.SystemSettings.Add(parent);
            }
            db.SystemSettings.Add(new SystemSetting { SystemSettingId = Guid.NewGuid(), Name = name, Value = value, NodeTypeId = 32767, ParentSettingId = parent.SystemSettingId, ModifiedOn = DateTime.Now });
        }
    }
}
