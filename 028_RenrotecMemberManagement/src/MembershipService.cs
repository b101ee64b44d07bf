/*
 * Wraps each membership operation in a single call on a freshly opened MembershipClient. The
 * public methods build a HeaderInfo from the transaction id, check number and user number, map DAL
 * DTOs to contracts with AutoMapper where needed, run the call through Call, and map the answer
 * back. Call gets its client from CreateClient, which reads the service address and access token
 * from the system settings each time. Nothing is shared between calls but the static mapper and
 * logger. The constructor calls Contracts.Mapping.CreateMaps before any method of the instance can
 * map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using AutoMapper;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.Payments;
using log4net;
using Contracts = Renrotec.MemberManagement.MembershipService3;

namespace Renrotec.MemberManagement
{
    /// <summary>
    /// The membership service of the cloud data service (MembershipService3), reached at the
    /// DataService/MembershipService3Url system setting with the site id and access token as
    /// credentials. Each call opens its own client and maps the contracts to the DAL DTOs.
    /// </summary>
    public class MembershipService : IMembershipService
    {
        /// <summary>
        /// Used only by Call and CreateClient, which log every failed call and a missing service
        /// address.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Each construction runs the contract map setup again before any of this instance's
        /// methods can map.
        /// </summary>
        public MembershipService()
        {
            Contracts.Mapping.CreateMaps();
        }

        public Customer GetCustomerByCustomerId(Guid transactionId, int checkNumber, int userNumber, Guid customerId)
        {
            // A null customer from the service becomes null here rather than a mapped object; the
            // other single-customer lookups return the same way.
            return ToCustomer(Call(c => c.GetCustomerByCustomerId(Header(transactionId, checkNumber, userNumber), customerId)));
        }

        public Customer GetCustomerByAccountNumber(Guid transactionId, int checkNumber, int userNumber, string accountNumber)
        {
            return ToCustomer(Call(c => c.GetCustomerByAccountNumber(Header(transactionId, checkNumber, userNumber), accountNumber)));
        }

        public Customer GetCustomerByCardNumber(Guid transactionId, int checkNumber, int userNumber, string cardNumber)
        {
            return ToCustomer(Call(c => c.GetCustomerByCardNumber(Header(transactionId, checkNumber, userNumber), cardNumber)));
        }

        public Customer GetCustomerByEncryptedTrackData(Guid transactionId, int checkNumber, int userNumber, PaymentCard swipe)
        {
            // The swipe's encrypted tracks go through TrackData, with the card's number as the
            // masked number.
            return ToCustomer(Call(c => c.GetCustomerByEncryptedTrackData(Header(transactionId, checkNumber, userNumber), TrackData(swipe.CardSwipeInfo, swipe.CardNumber))));
        }

        public Customer GetCustomerByEmailAddress(Guid transactionId, int checkNumber, int userNumber, string emailAddress)
        {
            return ToCustomer(Call(c => c.GetCustomerByEmailAddress(Header(transactionId, checkNumber, userNumber), emailAddress)));
        }

        public Customer GetCustomerByCheckInNumber(Guid transactionId, int checkNumber, int userNumber, string checkInNumber)
        {
            return ToCustomer(Call(c => c.GetCustomerByCheckInCode(Header(transactionId, checkNumber, userNumber), checkInNumber)));
        }

        public Customer GetCustomerByEmailAddressAndPassword(Guid transactionId, int checkNumber, int userNumber, string emailAddress, string password)
        {
            return ToCustomer(Call(c => c.GetCustomerByEmailAddressAndPassword(Header(transactionId, checkNumber, userNumber), emailAddress, password)));
        }

        public IEnumerable<CustomerSummary> GetCustomersByPhoneNumber(Guid transactionId, int checkNumber, int userNumber, string phoneNumberFragment)
        {
            // Lookups by phone fragment, last name or user name return summaries rather than full
            // customers, mapped as a list.
            return Mapper.Map<List<CustomerSummary>>(Call(c => c.GetCustomersByPhoneNumber(Header(transactionId, checkNumber, userNumber), phoneNumberFragment)));
        }

        public IEnumerable<CustomerSummary> GetCustomersByLastName(Guid transactionId, int checkNumber, int userNumber, string lastName)
        {
            return Mapper.Map<List<CustomerSummary>>(Call(c => c.GetCustomersByLastName(Header(transactionId, checkNumber, userNumber), lastName)));
        }

        public IEnumerable<CustomerSummary> GetCustomersByUsername(Guid transactionId, int checkNumber, int userNumber, string username)
        {
            return Mapper.Map<List<CustomerSummary>>(Call(c => c.GetCustomersByUserName(Header(transactionId, checkNumber, userNumber), username)));
        }

        public Customer CreateCustomer(Guid transactionId, int checkNumber, int userNumber, Customer customer, string password)
        {
            // The mapping runs outside the lambda, so a mapping failure is thrown before any
            // client is opened.
            var contract = Mapper.Map<Customer, Contracts.Customer>(customer);
            return ToCustomer(Call(c => c.CreateCustomer(Header(transactionId, checkNumber, userNumber), contract, password)));
        }

        public Customer UpdateCustomer(Guid transactionId, int checkNumber, int userNumber, Customer customer)
        {
            var contract = Mapper.Map<Customer, Contracts.Customer>(customer);
            return ToCustomer(Call(c => c.UpdateCustomer(Header(transactionId, checkNumber, userNumber), contract)));
        }

        public void UpdateCustomerPassword(Guid transactionId, int checkNumber, int userNumber, Guid customerId, string currentPassword, string newPassword)
        {
            // Call needs a result type, so the void operations return a true that is discarded.
            Call(c => { c.UpdateCustomerPassword(Header(transactionId, checkNumber, userNumber), customerId, currentPassword, newPassword); return true; });
        }

        public void DeleteCustomer(Guid transactionId, int checkNumber, int userNumber, Guid customerId)
        {
            Call(c => { c.DeleteCustomer(Header(transactionId, checkNumber, userNumber), customerId); return true; });
        }

        public Customer CheckInCustomer(Guid transactionId, int checkNumber, int userNumber, Guid customerId)
        {
            return ToCustomer(Call(c => c.CheckInCustomer(Header(transactionId, checkNumber, userNumber), customerId)));
        }

        public void RequestPasswordReset(string emailAddress)
        {
            // The only call without a HeaderInfo; the reset request is keyed by the email address
            // alone.
            Call(c => { c.RequestCustomerPasswordReset(emailAddress); return true; });
        }

        public List<CardTransaction> AccrueRewardsForCustomerId(Guid customerId, Check check, int userNumber)
        {
            // CustomerId is set after mapping, so the given customer id overrides whatever the
            // check mapped to.
            var contract = Mapper.Map<Check, Contracts.Check>(check);
            contract.CustomerId = customerId;
            // Each accrual gets a new transaction id, and its check number is read from the mapped
            // contract rather than passed in.
            var results = Call(c => c.AccrueRewards(Header(Guid.NewGuid(), contract.CheckNumber, userNumber), contract));
            // A null answer stays null. Each result is mapped on its own, so a null entry becomes
            // a null CardTransaction in the list.
            return results == null ? null : results.Select(ToCardTransaction).ToList();
        }

        public CardTransaction AddRewardByEncryptedTrackData(Guid transactionId, int checkNumber, int userNumber, PaymentCard paymentCard, Guid programId, decimal addAmount)
        {
            return ToCardTransaction(Call(c => c.AddRewardWithEncryptedTrackData(Header(transactionId, checkNumber, userNumber), TrackData(paymentCard.CardSwipeInfo, paymentCard.CardNumber), programId, addAmount)));
        }

        public CardTransaction AddReward(Guid transactionId, int checkNumber, int userNumber, string cardNumber, Guid programId, decimal addAmount)
        {
            return ToCardTransaction(Call(c => c.AddReward(Header(transactionId, checkNumber, userNumber), cardNumber, programId, addAmount)));
        }

        public CardTransaction RedeemReward(Guid transactionId, int checkNumber, int userNumber, string cardNumber, Guid programId, decimal redeemAmount, decimal grossSale)
        {
            var header = Header(transactionId, checkNumber, userNumber);
            // GrossSale is set only for redemptions; both redeem overloads build the header first
            // so it can be added.
            header.GrossSale = grossSale;
            return ToCardTransaction(Call(c => c.RedeemReward(header, cardNumber, programId, redeemAmount)));
        }

        public CardTransaction RedeemReward(Guid transactionId, int checkNumber, int userNumber, Guid customerId, Guid programId, decimal redeemAmount, decimal grossSale)
        {
            var header = Header(transactionId, checkNumber, userNumber);
            header.GrossSale = grossSale;
            return ToCardTransaction(Call(c => c.RedeemCustomerReward(header, customerId, programId, redeemAmount)));
        }

        public CardTransaction VoidRedeemReward(Guid transactionId, int checkNumber, int userNumber, Guid customerId, Guid programId, string referenceCode, string authorizationCode, decimal redeemAmount)
        {
            // Customer and card voids go to different service operations, but both take the
            // reference and authorization codes of the redemption being voided.
            return ToCardTransaction(Call(c => c.VoidRedeemCustomerReward(Header(transactionId, checkNumber, userNumber), customerId, programId, referenceCode, authorizationCode, redeemAmount)));
        }

        public CardTransaction VoidRedeemReward(Guid transactionId, int checkNumber, int userNumber, string cardNumber, Guid programId, string referenceCode, string authorizationCode, decimal redeemAmount)
        {
            return ToCardTransaction(Call(c => c.VoidRedeemReward(Header(transactionId, checkNumber, userNumber), cardNumber, programId, referenceCode, authorizationCode, redeemAmount)));
        }

        public CouponUsage ValidateCouponUsage(Guid transactionId, int checkNumber, int userNumber, string couponCode)
        {
            return Mapper.Map<Contracts.CouponUsageResult, CouponUsage>(Call(c => c.ValidateCouponUsage(Header(transactionId, checkNumber, userNumber), couponCode)));
        }

        public CouponUsage ReportCouponUsage(Guid transactionId, int checkNumber, int userNumber, int couponId, string printedCardNumber)
        {
            var redemption = new Contracts.CouponRedemptionInfo { CouponId = couponId, PrintedCardNumber = printedCardNumber };
            return Mapper.Map<Contracts.CouponUsageResult, CouponUsage>(Call(c => c.ReportCouponUsage(Header(transactionId, checkNumber, userNumber), redemption)));
        }

        public CouponUsage VoidCouponUsage(Guid transactionId, int checkNumber, int userNumber, string redemptionDate)
        {
            // The check number is sent twice, in the header and as a string argument, together
            // with the redemption date.
            return Mapper.Map<Contracts.CouponUsageResult, CouponUsage>(Call(c => c.VoidCouponUsage(Header(transactionId, checkNumber, userNumber), checkNumber.ToString(), redemptionDate)));
        }

        public CompCardTransactionResponse ActivateOnly(ActivateOnlyCommand command)
        {
            // Activations have no check, so the header's check number is 0, and the user number
            // falls back to 0 when the command has no user.
            var header = Header(command.TransactionId, 0, command.User != null ? command.User.ExternalCode : 0);
            // The command holds either a typed card number or a swipe. The swipe path sends the
            // swipe's MaskedPAN as the masked card number.
            var balances = command.CardNumberOrSwipe.Match(
                cardNumber => Call(c => c.ActivateOnly(header, cardNumber)),
                swipe => Call(c => c.ActivateOnlyWithEncryptedTrackData(header, TrackData(swipe, swipe.MaskedPAN))));

            var mapped = Mapper.Map<Contracts.CardBalances, CardBalances>(balances);
            // Success needs an active card and a blank error message. Description shows the error
            // message when there is one, else the card's description. For example, an inactive
            // card with no error reports its plain description with Success false.
            return new CompCardTransactionResponse
            {
                Success = balances.CardIsActive && string.IsNullOrWhiteSpace(balances.ErrorMessage),
                CardNumber = balances.CardNumber,
                Description = string.IsNullOrWhiteSpace(balances.ErrorMessage) ? balances.Description : balances.ErrorMessage,
                StoredValueBalance = balances.StoredValueBalance,
                ProgramEnrollments = mapped.ProgramEnrollments
            };
        }

        private static Customer ToCustomer(Contracts.Customer customer)
        {
            return customer == null ? null : Mapper.Map<Contracts.Customer, Customer>(customer);
        }

        private static CardTransaction ToCardTransaction(Contracts.CardTransactionResult result)
        {
            // A null result stays null here, which Response in the loyalty layer then treats as a
            // decline.
            return result == null ? null : Mapper.Map<Contracts.CardTransactionResult, CardTransaction>(result);
        }

        private static Contracts.HeaderInfo Header(Guid transactionId, int checkNumber, int userNumber)
        {
            // Only these three fields are set; GrossSale stays at its default unless a redeem sets
            // it.
            return new Contracts.HeaderInfo { TransactionId = transactionId, CheckNumber = checkNumber, UserNumber = userNumber };
        }

        private static Contracts.EncryptedTrackData TrackData(PaymentCardSwipe swipe, string cardNumber)
        {
            // The encrypted track fields, key serial number and MagnePrint status are copied
            // across unchanged, and the card number is sent as the masked card number.
            return new Contracts.EncryptedTrackData
            {
                DeviceSerialNumber = swipe.DeviceSerialNumber,
                EncryptedMagnePrint = swipe.EncryptedMP,
                EncryptedTrack1 = swipe.EncryptedTrack1,
                EncryptedTrack2 = swipe.EncryptedTrack2,
                EncryptedTrack3 = swipe.EncryptedTrack3,
                KeySerialNumber = swipe.KSN,
                MagnePrintStatus = swipe.MPStatus,
                MaskedCardNumber = cardNumber
            };
        }

        /// <summary>
        /// Opens a client, makes the one call and closes it; a faulted client is aborted and the
        /// fault goes to the caller.
        /// </summary>
        private static T Call<T>(Func<Contracts.IMembership, T> call)
        {
            // A new client per call means no channel is shared between calls or reused after a
            // fault.
            var client = CreateClient();
            try
            {
                var result = call(client);
                // Close is inside the try, so a failure while closing is logged, aborts the client
                // and reaches the caller even though the call itself returned.
                client.Close();
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Abort is used instead of Close, since closing a faulted channel throws again.
                // throw; keeps the original stack trace.
                client.Abort();
                throw;
            }
        }

        private static Contracts.MembershipClient CreateClient()
        {
            // Settings are read on every call, so a changed address or token takes effect on the
            // next call without a restart.
            var systemSettings = SystemSettings.Instance;
            var url = systemSettings.GetSettingValue(SystemSettings.SUBSYSTEM_DATASERVICE, SystemSettings.SETTING_DATASERVICE_MEMBERSHIPSERVICE3URL);
            var dataServiceToken = systemSettings.GetSettingValue(SystemSettings.SUBSYSTEM_DATASERVICE, SystemSettings.SETTING_DATASERVICE_ACCESSTOKEN);

            // A blank or missing address fails before any client exists, so Call's catch, which
            // starts only after CreateClient returns, never sees it.
            if (string.IsNullOrWhiteSpace(url))
            {
                Log.Error("System Setting 'MembershipService3Url' must be populated.");
                throw new ArgumentNullException("System Setting 'MembershipService3Url' must be populated.");
            }

            // Message credentials need HTTPS; a plain http address (a service on this machine) is
            // reached without security.
            var securityMode = url.StartsWith(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)
                ? BasicHttpSecurityMode.TransportWithMessageCredential
                : BasicHttpSecurityMode.None;
            // For example, an address starting "HTTPS" matches case-insensitively and gets
            // transport security with message credentials, while one starting "http:" gets none.
            var client = new Contracts.MembershipClient(BindingFactory.CreateBasicHttpBinding(securityMode), new EndpointAddress(url));

            // The site server id and the data service access token are the user name and password
            // set on every client.
            client.ClientCredentials.UserName.UserName = ApplicationSettings.SiteServerId.ToString();
            client.ClientCredentials.UserName.Password = dataServiceToken;

            return client;
        }
    }
}
