/*
 * Runs the payment stack against small in-process listeners. Card sales, voids, refunds, tip
 * adjustments, gift cards, the offline queue and a room inquiry each go through the adapter and
 * manager classes. The nested PaxTerminal, TsysGateway, PaymoverPing and FidelioInterface classes
 * answer on loopback ports with fixed approve or decline rules. Helpers build swiped-card and
 * check-bound payments, install payment settings and a session through reflection, and pick free
 * ports. State such as OfflineCreditCardTransaction.Instance, SystemSettings.Instance,
 * OrderEntryConfiguration.Instance and ApplicationSettings.BusinessDateStorage is shared
 * process-wide, so queue checks match on this test's payment ids, and two tests restore what they
 * change in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.OfflineQueue;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.PaymentProcessor;
using Renrotec.PaymentProcessor.Adapter;
using Renrotec.PaymentProcessor.Adapter.PAX;
using Renrotec.PaymentProcessor.Adapter.PPI;
using Renrotec.PaymentProcessor.Adapter.TSYS;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using CyvoFen.OrderEntry.PmsManagement;
using CyvoFen.OrderEntry.PmsManagement.Fidelio;
using CyvoFen.OrderEntry.PmsManagement.Fidelio.Dto;
using Renrotec.Common.Session;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.Connection;
using Renrotec.DAL.DatabaseUpgrades;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.Interface;
using Renrotec.PaymentManagement;
using Renrotec.SessionManagement;
using Renrotec.TransactionManagement;
using NodaTime;
using TransactionType = Renrotec.PaymentProcessor.Adapter.PAX.TransactionType;
using Xunit;

namespace Backend.Tests
{
    public class PaymentsTests
    {
        [Fact]
        public void OfflineSaleIsQueuedToFileAndAVoidOfTheQueuedSaleCancelsIt()
        {
            // OfflineCreditCardTransaction.Instance is one queue for the whole process, so
            // RequestQueue may also hold other tests' entries. Every assertion here filters on
            // this test's own payment ids.
            var queue = OfflineCreditCardTransaction.Instance;
            var sale = new Payment { PaymentId = Guid.NewGuid(), Amount = 12.34m, TipAmount = 1m };

            // The test expects a non-empty id for the queued copy. The entry's Payment carries
            // that id, while OriginalPaymentId keeps sale.PaymentId, so both ids are needed to
            // find it.
            var queuedId = queue.QueueRequest(sale, CreditCardTransactionType.Sale);

            Assert.NotEqual(Guid.Empty, queuedId);
            Assert.Contains(queue.RequestQueue, r => r.OriginalPaymentId == sale.PaymentId && r.Payment.PaymentId == queuedId && r.Payment.Amount == 12.34m);
            // The queue folder is ApplicationSettings.PaymentsFolder resolved against the folder
            // of the assembly that defines OfflineCreditCardTransaction, not against the current
            // directory.
            var folder = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(OfflineCreditCardTransaction).Assembly.Location), ApplicationSettings.PaymentsFolder));
            // Queue files are named with the SiteServerId as prefix. The most recently written one
            // is taken as the file QueueRequest just wrote, and Last throws if the folder has
            // none.
            var newest = new DirectoryInfo(folder).GetFiles(ApplicationSettings.SiteServerId + ".*").OrderBy(f => f.LastWriteTimeUtc).Last();
            Assert.Contains(queuedId.ToString(), File.ReadAllText(newest.FullName));

            // The void names the queued sale only through ParentPaymentId, which holds the
            // original sale id, not queuedId.
            var voidOfSale = new Payment { PaymentId = Guid.NewGuid(), ParentPaymentId = sale.PaymentId };

            // The test expects a void of a sale that is still queued to return Guid.Empty and
            // remove the sale instead of queuing a void. The next line checks that neither payment
            // id is left in the queue.
            Assert.Equal(Guid.Empty, queue.QueueRequest(voidOfSale, CreditCardTransactionType.VOID));
            Assert.DoesNotContain(queue.RequestQueue, r => r.OriginalPaymentId == sale.PaymentId || r.OriginalPaymentId == voidOfSale.PaymentId);
        }

        [Fact]
        public async Task PaxCreditSaleIsFramedForTheTerminalAndItsApprovalOrDeclineIsParsed()
        {
            using (var terminal = new PaxTerminal())
            {
                // The client is pointed at the terminal's loopback port, which PaxTerminal picked
                // when it was built.
                var client = new PaxClient(new HttpClient(), "127.0.0.1", terminal.Port);
                var sale = new DoCreditRequest
                {
                    TransType = TransactionType.SaleRedeem,
                    AmountInformation = new RequestAmountInformation { TransactionAmount = 25.10m },
                    TraceInformation = new RequestTraceInformation { ReferenceNumber = "1042" }
                };

                var approved = await client.DoCreditTransaction(sale, new Payment());

                // LastRequest is the frame text between the start byte and the end byte 3, with
                // fields split by 0x1C. The 25.10 amount travels as the cents string 2510, and
                // reference number 1042 is the last field.
                Assert.Equal("T00\u001c1.28\u001c01\u001c2510\u001c\u001c1042", terminal.LastRequest);
                Assert.Equal(PaxClient.ResponseCodeOK, approved.ResponseCode);
                // The terminal's auth code is "A" followed by the cents, so 2510 gives A2510, and
                // it echoes 2510 back, which the client reads as 25.10.
                Assert.Equal("A2510", approved.HostInformation.AuthCode);
                Assert.Equal(25.10m, approved.AmountInformation.ApproveAmount);

                // 250.00 becomes 25000 cents, above the terminal's 10000 limit, so the same
                // request object is now declined.
                sale.AmountInformation.TransactionAmount = 250m;
                var declined = await client.DoCreditTransaction(sale, new Payment());

                Assert.Equal("000100", declined.ResponseCode);
                Assert.Equal("DECLINE", declined.ResponseMessage);
                // The decline reply ends after its seventh field and has no amount field, so the
                // parsed response has no AmountInformation.
                Assert.Null(declined.AmountInformation);
            }
        }

        /// <summary>
        /// Payment numbers come from this shared generator, in the range 1 to 999999. Later tests
        /// use them as RecordNo or invoice values.
        /// </summary>
        private static readonly Random Numbers = new Random();

        /// <summary>
        /// Builds a payment that has not been submitted. Its track 2 text puts the card number
        /// between the leading ';' and the '='. TsysGateway reads the number back by trimming ';'
        /// and taking digits up to the first non-digit.
        /// </summary>
        private static Payment SwipedCard(decimal amount, decimal tip, string cardNumber)
        {
            return new Payment
            {
                PaymentId = Guid.NewGuid(), PaymentNumber = Numbers.Next(1, 1000000), Amount = amount, TipAmount = tip,
                CardDetails = new PaymentCard { EnteredHow = EntryType.Swiped, CardSwipeInfo = new PaymentCardSwipe { EncryptedTrack2 = ";" + cardNumber + "=25121010000000000000?" } }
            };
        }

        /// <summary>
        /// A void gets both ParentPaymentId and the ParentPayment object, because callers read the
        /// parent's fields. The TSYS test, for example, expects the parent's RecordNo to be sent as
        /// transactionID.
        /// </summary>
        private static Payment VoidOf(Payment parent)
        {
            return new Payment { PaymentId = Guid.NewGuid(), ParentPaymentId = parent.PaymentId, ParentPayment = parent };
        }

        [Fact]
        public void HeartlandRefundOfPartOfARecordedSaleIsAReturnOfThatPart()
        {
            var sale = SwipedCard(20m, 0m, "4111111111111111");
            // The test expects this RecordNo to come back in the return request as GatewayTxnId.
            sale.RecordNo = "1234567";
            // The refund amount is negative (-5), while the request built from it is expected to
            // carry a positive 5.
            var refund = new Payment { PaymentId = Guid.NewGuid(), PaymentNumber = 8, Amount = -5m, ParentPayment = sale, ParentPaymentId = sale.PaymentId };
            // CCRequest is looked up by full name in the assembly that defines
            // HeartlandWebServices and built through reflection with a RequestHeader and "op".
            var builder = Activator.CreateInstance(typeof(Renrotec.PaymentProcessor.Adapter.Heartland.HeartlandWebServices).Assembly.GetType("Renrotec.PaymentProcessor.Adapter.Heartland.Credit.CCRequest"),
                new Renrotec.PaymentProcessor.Adapter.Heartland.RequestHeader(1, 2, 3, "user", "secret", "dev", "1"), "op");

            // RefundSaleForEncryptedSwipeData is found by name on the object's runtime type and
            // invoked with the refund. Its result is cast to the generated
            // PosRequestVer10Transaction.
            var request = (Renrotec.PaymentProcessor.HeartlandWebServices.PosRequestVer10Transaction)builder.GetType().GetMethod("RefundSaleForEncryptedSwipeData").Invoke(builder, new object[] { refund });

            Assert.Equal(Renrotec.PaymentProcessor.HeartlandWebServices.ItemChoiceType1.CreditReturn, request.ItemElementName);
            // Item's type follows ItemElementName, so once CreditReturn is confirmed, Item can be
            // cast to the return request type.
            var block = ((Renrotec.PaymentProcessor.HeartlandWebServices.PosCreditReturnReqType)request.Item).Block1;
            var xml = new StringWriter();
            // GatewayTxnId is read from the XML that XmlSerializer writes for Block1. Matching by
            // local name ignores any namespace on the element.
            new System.Xml.Serialization.XmlSerializer(block.GetType()).Serialize(xml, block);
            Assert.Equal("1234567", (string)XDocument.Parse(xml.ToString()).Root.Elements().First(e => e.Name.LocalName == "GatewayTxnId"));
            Assert.Equal(5m, block.Amt);
        }

        [Fact]
        public async Task TsysSaleIsApprovedWithItsTipAndVoidedWhileAnOverLimitCardIsDeclined()
        {
            using (var gateway = new TsysGateway())
            {
                // The gateway accepts any header values; the test only checks that deviceID is
                // sent with each request.
                var tsys = new TSYSWebServices(new RequestHeader("88800000282601", "KEY", "DEV"), gateway.Url);
                var sale = SwipedCard(25m, 2m, "4111111111111111");

                // A 25.00 sale with a 2.00 tip is sent as 27.00. That is under the 500.00 limit,
                // and the card passes the Luhn check, so the gateway approves and echoes 27.
                var approved = await tsys.SaleAsync(sale);

                Assert.True(approved.Succeeded);
                Assert.Equal(AuthorizationStatus.Approved, sale.PaymentStatus);
                Assert.Equal(27m, approved.ApprovedAmount);
                Assert.Equal("Sale", gateway.LastRequest.Name.LocalName);
                Assert.Equal("88800000282601", (string)gateway.LastRequest.Element("deviceID"));

                // The void sends sale.RecordNo as transactionID. It is approved only because the
                // gateway still holds that id in its approved set, so a second void of the same
                // sale would be declined.
                var voided = await tsys.VoidSaleAsync(VoidOf(sale));

                Assert.True(voided.Succeeded);
                Assert.Equal("Void", gateway.LastRequest.Name.LocalName);
                Assert.Equal(sale.RecordNo, (string)gateway.LastRequest.Element("transactionID"));

                // 600.00 is over the gateway's 500.00 limit, so this Luhn-valid card is declined.
                // The test expects the payment marked Declined and its transaction Failed.
                var overLimit = SwipedCard(600m, 0m, "4111111111111111");
                var declined = await tsys.SaleAsync(overLimit);

                Assert.False(declined.Succeeded);
                Assert.Equal(AuthorizationStatus.Declined, overLimit.PaymentStatus);
                Assert.Equal(TransactionState.Failed, overLimit.TransactionStatus);
            }
        }

        [Fact]
        public async Task TsysTipAdjustSendsTheNewTipAndASaleUnderACommaCultureSendsAndReadsADotAmount()
        {
            using (var gateway = new TsysGateway())
            {
                var tsys = new TSYSWebServices(new RequestHeader("88800000282601", "KEY", "DEV"), gateway.Url);
                var sale = SwipedCard(25m, 2m, "4111111111111111");
                // A sale is approved first, so the adjustment below has a parent with a RecordNo.
                Assert.True((await tsys.SaleAsync(sale)).Succeeded);

                // The adjustment carries only the extra tip of 1.50, plus the parent's
                // PaymentNumber.
                var adjust = new Payment { PaymentId = Guid.NewGuid(), ParentPaymentId = sale.PaymentId, ParentPayment = sale, PaymentNumber = sale.PaymentNumber, TipAmount = 1.50m };
                await tsys.AdjustChargeAsync(adjust);

                // Expected totals are tip 2.00 + 1.50 = 3.50 and amount 25.00 + 3.50 = 28.50, both
                // written with a dot.
                Assert.Equal("28.50", (string)gateway.LastRequest.Element("transactionAmount"));
                Assert.Equal("3.50", (string)gateway.LastRequest.Element("tip"));

                var culture = System.Globalization.CultureInfo.CurrentCulture;
                // Under de-DE, 27 formats as "27,00" by default. The gateway parses with the
                // invariant culture, where "27,00" reads as 2700, above its limit, so a comma here
                // would turn an approval into a decline.
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                try
                {
                    var commaSale = SwipedCard(25m, 2m, "4111111111111111");
                    var approved = await tsys.SaleAsync(commaSale);

                    Assert.Equal("27.00", (string)gateway.LastRequest.Element("transactionAmount"));
                    Assert.True(approved.Succeeded);
                    Assert.Equal(27m, approved.ApprovedAmount);
                }
                finally
                {
                    // Restored in finally, even when an assertion throws, so code that runs later
                    // in this flow does not keep the de-DE culture.
                    System.Globalization.CultureInfo.CurrentCulture = culture;
                }
            }
        }

        [Fact]
        public void Shift4DeclineIsReportedAsFailed()
        {
            var sale = SwipedCard(30m, 0m, "4111111111111111");
            // The response is built in memory, so only Shift4Interpreter's parsing is exercised.
            // Invoice is set from the sale's PaymentNumber.
            var reply = new Renrotec.PaymentProcessor.Adapter.Shift4.Shift4Response
            {
                Result = new List<Renrotec.PaymentProcessor.Adapter.Shift4.Result>
                {
                    new Renrotec.PaymentProcessor.Adapter.Shift4.Result
                    {
                        DateTime = DateTimeOffset.Now,
                        Amount = new Renrotec.PaymentProcessor.Adapter.Shift4.Amount { Total = 30m },
                        Card = new Renrotec.PaymentProcessor.Adapter.Shift4.Card { Type = "VS", Number = "XXXXXXXXXXXX1111", Token = new Renrotec.PaymentProcessor.Adapter.Shift4.Token { Value = "8ad91111" } },
                        Merchant = new Renrotec.PaymentProcessor.Adapter.Shift4.Merchant { Mid = "15" },
                        Receipt = new List<Renrotec.PaymentProcessor.Adapter.Shift4.Receipt>(),
                        Transaction = new Renrotec.PaymentProcessor.Adapter.Shift4.Transaction { ResponseCode = "D", Invoice = sale.PaymentNumber.ToString(), AuthorizationCode = "" }
                    }
                }
            };

            // For this decline the test expects the payment status Failed, not Declined as in the
            // gateway tests above.
            var declined = Renrotec.PaymentProcessor.Adapter.Shift4.Shift4Interpreter.ParseCardRequestResponse(sale, CreditCardTransactionType.Sale, reply);

            Assert.Equal(AuthorizationStatus.Failed, sale.PaymentStatus);
            Assert.Equal("DECLINED", declined.StatusMsg);
            Assert.False(declined.Succeeded);
        }

        /// <summary>
        /// Arguments are name/value pairs in order, so ("A","1","B","2") gives two settings. An odd
        /// count throws at the missing value, and a repeated name throws from Dictionary.Add.
        /// </summary>
        private static void PaymentSettings(params string[] nameValues)
        {
            var settings = new SubsystemSetting { Name = "Payment", Settings = new System.Collections.Generic.Dictionary<string, Setting>() };
            for (var i = 0; i < nameValues.Length; i += 2)
                settings.Settings.Add(nameValues[i], new Setting { Name = nameValues[i], Value = nameValues[i + 1] });
            var systemSetting = new SystemSetting();
            systemSetting.Subsystems.Add("Payment", settings);
            // The settings go in through the non-public SetSystemSettingForTest on the
            // SystemSettings.Instance singleton. Nothing here puts the previous settings back.
            typeof(SystemSettings).GetMethod("SetSystemSettingForTest", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(SystemSettings.Instance, new object[] { systemSetting });
        }

        [Fact]
        public async Task CardSaleGoesToTheConfiguredGatewayAndToTheOfflineQueueWhileTheGatewayIsDown()
        {
            // Not in a using block, because the gateway is disposed by hand halfway through to
            // take it off line.
            var gateway = new TsysGateway();
            // Offline limits are set to at most 100 queued transactions, 100000 in total and 50
            // per payment. The service URL is the live listener's address.
            PaymentSettings("TSYS.DeviceId", "88800000282601", "TSYS.TransactionKey", "KEY", "TSYS.DeveloperId", "DEV", "TSYS.WebServiceUrl", gateway.Url,
                "IsOfflineCCEnabled", "True", "OfflineCCMaxTransactionCount", "100", "OfflineCCMaxDollarAmount", "100000", "OfflineCCMaxPaymentAmount", "50");
            // The proxy is built after the settings are installed, for the gateway named
            // "TSYSService".
            var proxy = new CreditCardWebServiceProxy(PaymentControllerFactory.GetCreditGatewayFromName("TSYSService"));
            var online = SwipedCard(20m, 0m, "4111111111111111");

            Assert.True((await proxy.SaleAsync(online)).Succeeded);
            Assert.Equal("Sale", gateway.LastRequest.Name.LocalName);

            // After this, connections to the gateway's address fail, which is the condition under
            // which the test expects the proxy to queue the next sale.
            gateway.Dispose();
            var offline = SwipedCard(30m, 0m, "4111111111111111");
            // 30.00 is within the 50 per-payment limit, so the test expects it queued under its
            // own PaymentId.
            await proxy.SaleAsync(offline);

            Assert.Contains(OfflineCreditCardTransaction.Instance.RequestQueue, r => r.OriginalPaymentId == offline.PaymentId);
            // 60.00 is above OfflineCCMaxPaymentAmount of 50, and the test expects the proxy to
            // throw rather than queue it.
            await Assert.ThrowsAnyAsync<Exception>(() => proxy.SaleAsync(SwipedCard(60m, 0m, "4111111111111111")));
        }

        [Fact]
        public async Task PaymoverSaleIsCapturedByOrderAndRefundedWhileABadCardNumberIsDeclined()
        {
            PaymentSettings("CreditCardProcessorEngine", "PPI");
            var ppi = new PPICreditCardWebServices("ppi-account", "http://127.0.0.1:1/");
            var sale = SwipedCard(40m, 5m, "5454545454545454");

            // 40.00 plus a 5.00 tip gives the expected approved amount of 45.00. RecordNo is
            // expected to equal the PaymentNumber as text.
            var approved = await ppi.SaleAsync(sale);

            Assert.True(approved.Succeeded);
            Assert.Equal(45m, approved.ApprovedAmount);
            Assert.Equal(sale.PaymentNumber.ToString(), sale.RecordNo);

            var refund = new Payment { PaymentId = Guid.NewGuid(), Amount = -45m, ParentPayment = sale, ParentPaymentId = sale.PaymentId };
            Assert.True((await ppi.RefundAsync(refund)).Succeeded);
            // A void whose parent was never sold through this adapter is expected to fail.
            Assert.False((await ppi.VoidSaleAsync(VoidOf(SwipedCard(1m, 0m, "5454545454545455")))).Succeeded);

            // This number differs from 5454545454545454 only in its last digit. The first passes
            // the Luhn check with a digit sum of 40; this one sums to 41 and does not.
            var badCard = SwipedCard(10m, 0m, "5454545454545455");
            var declined = await ppi.SaleAsync(badCard);

            Assert.False(declined.Succeeded);
            Assert.Equal(AuthorizationStatus.Declined, badCard.PaymentStatus);
        }

        /// <summary>
        /// No payment terminals are configured, so every card goes to the gateway.
        /// </summary>
        private sealed class NoPaymentDevices : Renrotec.DAL.IDeviceDal
        {
            public Renrotec.DAL.Device SelectRecordById(Guid id) => null;
            public IPaymentDevice GetPaymentDevice(Guid deviceId) => null;
            public List<IPaymentDevice> GetPaymentDevices() => new List<IPaymentDevice>();
            public IPaymentDevice GetPaymentDeviceById(Guid? paymentDeviceId) => null;
        }

        /// <summary>
        /// The business date the server keeps (in Redis, when 070 runs).
        /// </summary>
        private sealed class BusinessDate : IBusinessDateStorage
        {
            /// <summary>
            /// Both fields stay null until SetCurrentBusinessDate is called, so both getters return
            /// null before then.
            /// </summary>
            private LocalDate? _date;
            private OffsetDateTime? _start;
            public LocalDate? GetCurrentBusinessDate() => _date;
            /// <summary>
            /// The offset argument is ignored; the start time is returned exactly as it was stored.
            /// </summary>
            public OffsetDateTime? GetCurrentBusinessDateStartTime(Offset currentOffset) => _start;
            public void SetCurrentBusinessDate(LocalDate businessDate, OffsetDateTime businessDateStartDateTime) { _date = businessDate; _start = businessDateStartDateTime; }
        }

        private static SessionManager SessionWithCheck(out UserSession session, out Check check)
        {
            // Set only when still null, so the first test that gets here installs one
            // BusinessDate. Later tests keep it, together with any date already stored in it.
            ApplicationSettings.BusinessDateStorage = ApplicationSettings.BusinessDateStorage ?? new BusinessDate();
            var sessions = SessionManager.CreateEmptySessionManagerForTesting(null);
            session = UserSession.Create(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), new NodaTime.LocalDate(2026, 12, 13), 7);
            // The check is created under the session's id and then added to the session, so
            // payments made with OnCheck can point at its CheckId.
            check = new Check(session.SessionId) { CheckNumber = 7 };
            session.AddCheck(check);
            // The session is put straight into the private _sessionStore field by reflection,
            // calling its Add method by name, so the returned SessionManager holds this session.
            var store = typeof(SessionManager).GetField("_sessionStore", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(sessions);
            store.GetType().GetMethod("Add").Invoke(store, new object[] { session });
            return sessions;
        }

        /// <summary>
        /// Replaces the payment's id, number and type with fresh values tied to the session, device
        /// and check, so a SwipedCard payment gets a new PaymentId here. PaymentType is always set
        /// to CreditCard, which the cash tests overwrite afterwards.
        /// </summary>
        private static Payment OnCheck(Payment payment, UserSession session, Check check, Payment parent = null)
        {
            payment.PaymentId = Guid.NewGuid();
            payment.PaymentNumber = Numbers.Next(1, 1000000);
            payment.PaymentType = PaymentType.CreditCard;
            payment.SessionId = session.SessionId;
            payment.DeviceId = session.DeviceId;
            payment.CheckId = check.CheckId;
            // Card details already on the payment are kept. Otherwise a swiped card with no number
            // is attached.
            payment.CardDetails = payment.CardDetails ?? new PaymentCard { EnteredHow = EntryType.SwipedCard };
            payment.ReceiptInfo = new Receipt();
            // Only the parent's id is set, not the ParentPayment object; it stays null when there
            // is no parent.
            payment.ParentPaymentId = parent?.PaymentId;
            return payment;
        }

        [Fact]
        public async Task CardManagerAuthorizesCapturesAdjustsForTipRefundsPartAndVoidsThroughPaymoverWhileADeclinedCardIsRefused()
        {
            // A fresh account token per run, so this test's payments are kept under a token no
            // other test uses.
            var token = "ppi-" + Guid.NewGuid().ToString("N");
            PaymentSettings("CreditCardProcessorEngine", "PPI", "PPI.AccountToken", token);
            using (var paymover = new PaymoverPing())
            {
                // The local database schema is upgraded before any manager is built.
                CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);
                var sessions = SessionWithCheck(out var session, out var check);
                var ppi = new PPICreditCardWebServices(token, paymover.Url);
                // The proxy pairs the PPI adapter with the offline services. The device factory
                // returns a new NoPaymentDevices on each call.
                var manager = new CreditCardManager(new CreditCardWebServiceProxy(ppi, PaymentControllerFactory.GetOfflineCreditCardWebServices()),
                    null, null, sessions, EMVWorkflow.SingleMsgSale, () => new NoPaymentDevices(), PaymentControllerFactory.CreditGateway.PPI);

                var auth = OnCheck(SwipedCard(20m, 0m, "4111111111111111"), session, check);
                Assert.True((await manager.AuthorizePaymentAsync(auth)).Succeeded);

                // The capture refers to the authorization through its ReferenceCode and, through
                // OnCheck, its ParentPaymentId.
                var capture = OnCheck(new Payment { Amount = 20m, ReferenceCode = auth.ReferenceCode }, session, check, auth);
                Assert.True((await manager.CapturePaymentAsync(capture)).Succeeded);

                // A 3.00 tip on the captured 20.00. The test expects 23.00 approved and the same
                // amount in the sale status.
                var tip = OnCheck(new Payment { TipAmount = 3m }, session, check, capture);
                var adjusted = await manager.AdjustPaymentAsync(session.SessionId, session.DeviceId, tip);
                Assert.True(adjusted.Succeeded);
                Assert.Equal(23m, adjusted.ApprovedAmount);
                // QuerySaleStatus takes a void whose parent is the payment to look up; VoidOf only
                // wraps capture for that purpose.
                Assert.Equal(23m, ppi.QuerySaleStatus(VoidOf(capture)).Amount);

                // Refunding 5.00 of 23.00 is expected to leave 18.00 on the sale.
                var partRefund = OnCheck(new Payment { Amount = -5m }, session, check, capture);
                Assert.True((await manager.RefundPaymentAsync(session.SessionId, session.DeviceId, partRefund)).Succeeded);
                Assert.Equal(18m, ppi.QuerySaleStatus(VoidOf(capture)).Amount);

                var voidOfCapture = OnCheck(new Payment(), session, check, capture);
                Assert.True((await manager.VoidPaymentAsync(session.SessionId, session.DeviceId, voidOfCapture)).Succeeded);
                // The void is expected to carry -20, the negated captured amount, not the 18.00
                // left after the tip and the refund.
                Assert.Equal(-20m, voidOfCapture.Amount);
                Assert.True(session.RetrievePayment(capture.PaymentId).Voided);
                Assert.True(ppi.QueryPaymentStatus(capture, CreditCardTransactionType.VoidSale).Succeeded);

                // This number differs from the approved card only in its last digit. Its Luhn sum
                // is 31 instead of 30.
                var badCard = OnCheck(SwipedCard(20m, 0m, "4111111111111112"), session, check);
                Assert.False((await manager.AuthorizePaymentAsync(badCard)).Succeeded);
                Assert.Equal(AuthorizationStatus.Declined, badCard.PaymentStatus);
            }
        }

        [Fact]
        public void CashRefundIsPublishedAsARefundResponse()
        {
            var sessions = SessionWithCheck(out var session, out var check);
            var refund = OnCheck(new Payment { Amount = -5m }, session, check);
            // Set after OnCheck, because OnCheck always sets CreditCard.
            refund.PaymentType = PaymentType.Cash;
            var published = new List<Renrotec.Common.Messages.RenrotecMessage>();

            // PaymentMessaging.PublishedMessages is shared, so only messages for this session are
            // kept. Disposing the subscription right after the single refund call stops
            // collecting.
            using (PaymentMessaging.PublishedMessages.Where(m => m.Item2.SessionId == session.SessionId).Subscribe(m => published.Add(m.Item2)))
                Assert.True(new CashManager(sessions).RefundPayment(session.SessionId, session.DeviceId, refund).Succeeded);

            // Single throws unless exactly one message was published for the session.
            var message = published.Single();
            Assert.Equal(Renrotec.Common.Events.RenrotecEvent.CashRefundRespRcvd, message.Event);
            // The payload is XML whose root has an Event element naming the same event.
            Assert.Equal("CashRefundRespRcvd", (string)XDocument.Parse(message.Payload).Root.Element("Event"));
        }

        [Fact]
        public void CashVoidOfAnAlreadyVoidedPayment_DoesNotReverseItAgain()
        {
            var sessions = SessionWithCheck(out var session, out var check);
            var cash = new CashManager(sessions);
            var refund = OnCheck(new Payment { Amount = -5m }, session, check);
            refund.PaymentType = PaymentType.Cash;
            // The -5.00 refund is recorded first, so both voids below have a parent that exists.
            cash.RefundPayment(session.SessionId, session.DeviceId, refund);
            var firstVoid = OnCheck(new Payment(), session, check, refund);
            var secondVoid = OnCheck(new Payment(), session, check, refund);
            // Both voids point at the same refund.
            firstVoid.PaymentType = secondVoid.PaymentType = PaymentType.Cash;

            // Both calls are expected to report success, but only the first reverses the refund
            // and stores +5.00. The second is not stored, so RetrievePayment returns null for it.
            Assert.True(cash.VoidPayment(session.SessionId, session.DeviceId, firstVoid).Succeeded);
            Assert.True(cash.VoidPayment(session.SessionId, session.DeviceId, secondVoid).Succeeded);

            Assert.True(session.RetrievePayment(refund.PaymentId).Voided);
            Assert.Equal(5m, session.RetrievePayment(firstVoid.PaymentId).Amount);
            Assert.Null(session.RetrievePayment(secondVoid.PaymentId));
        }

        [Fact]
        public async Task GiftCardManagerActivatesReadsTheBalanceAndRedeemsWithinItWhileAnOverdraftIsRejected()
        {
            var token = "ppi-gift-" + Guid.NewGuid().ToString("N");
            PaymentSettings("CreditCardProcessorEngine", "PPI", "PPI.AccountToken", token);
            using (var paymover = new PaymoverPing())
            {
                CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);
                using (var db = new Renrotec.DAL.RenrotecModelContainer())
                {
                    // The gift card payment option and its type are added only when none exists,
                    // so repeated runs against the same database add nothing more.
                    if (!db.PaymentOptions.Any(o => o.PaymentOptionType.EnumValue == (int)PaymentType.GiftCard))
                    {
                        var type = new Renrotec.DAL.PaymentOptionType { PaymentOptionTypeId = Guid.NewGuid(), Name = "Gift Card", EnumName = "GiftCard", EnumValue = (int)PaymentType.GiftCard };
                        db.PaymentOptionTypes.Add(type);
                        db.PaymentOptions.Add(new Renrotec.DAL.PaymentOption { PaymentOptionId = Guid.NewGuid(), Name = "Gift Card", PaymentOptionTypeId = type.PaymentOptionTypeId, IsActive = true });
                        db.SaveChanges();
                    }
                }
                var sessions = SessionWithCheck(out var session, out var check);
                var configuration = OrderEntryConfiguration.Instance;
                // The settings are read before the overrides below, so the finally block can write
                // them back.
                var settings = new PaymentSystemSettingsConfiguration(configuration.SystemSettings.Payment);
                // A single processor, PPI, handles gift cards whose number starts with 6006. The
                // test number 6006491234567890 matches that pattern.
                configuration.SystemSettings.Payment.CardProcessors = new[] { new Renrotec.DAL.Configuration.CardProcessor { Processor = CardProcessors.PPI, SupportedCardTypes = SupportedCardType.GiftCard, BINRangeRegex = new Regex("^6006") } };
                // The OpenEdge token and URL are set to this test's token and the local listener's
                // address.
                configuration.SystemSettings.Payment.OpenEdgeToken = token;
                configuration.SystemSettings.Payment.OpenEdgeWebServiceUrl = paymover.Url;
                try
                {
                    var manager = new GiftCardManager(new GiftCardControllerFactory(configuration), new TransactionManager(), sessions);
                    const string number = "6006491234567890";

                    // Activation gives the card an opening balance of 25.00.
                    var activated = await manager.ActivateAsync(configuration, session.DeviceId, new Payment { PaymentId = Guid.NewGuid(), DeviceId = session.DeviceId },
                        new GiftCard { CardNumber = number, EnteredHow = EntryType.Manual, Balance = 25m });
                    Assert.True(activated.Succeeded);
                    var balance = await manager.BalanceInquiryAsync(configuration, session.SessionId, Guid.Empty, session.DeviceId, new GiftCard { CardNumber = number, EnteredHow = EntryType.Manual });
                    Assert.Equal(25m, balance.GiftCardInfo.Balance);

                    // Each gift payment adds a 2.00 tip to its amount and is tied to the check by
                    // OnCheck.
                    Func<decimal, Payment> giftPayment = amount => OnCheck(new Payment { Amount = amount, TipAmount = 2m, CardDetails = new PaymentCard { PayCardType = Renrotec.DAL.DTO.Payments.CardType.GiftCard, EnteredHow = EntryType.Manual, CardNumber = number } }, session, check);
                    var redeem = giftPayment(10m);
                    // Redeeming 10.00 plus the 2.00 tip takes 12.00 from 25.00, so the expected
                    // balance is 13.00.
                    Assert.True((await manager.RedeemAsync(configuration, redeem, Guid.Empty)).Succeeded);
                    Assert.Equal(AuthorizationStatus.Accepted, redeem.PaymentStatus);
                    Assert.Equal(13m, redeem.CardDetails.Balance);

                    // 20.00 plus 2.00 is 22.00, more than the 13.00 left, so the test expects the
                    // payment to be Rejected.
                    var overdraft = giftPayment(20m);
                    Assert.False((await manager.RedeemAsync(configuration, overdraft, Guid.Empty)).Succeeded);
                    Assert.Equal(AuthorizationStatus.Rejected, overdraft.PaymentStatus);
                }
                finally
                {
                    // Writes back the values read through settings before the overrides, so later
                    // tests see the previous processors, token and URL.
                    configuration.SystemSettings.Payment.CardProcessors = settings.CardProcessors;
                    configuration.SystemSettings.Payment.OpenEdgeToken = settings.OpenEdgeToken;
                    configuration.SystemSettings.Payment.OpenEdgeWebServiceUrl = settings.OpenEdgeWebServiceUrl;
                }
            }
        }

        [Fact]
        public async Task OfflineSaleQueuedWhilePaymoverIsDownIsSentByTheOfflineThreadWhenItComesBack()
        {
            var token = "ppi-offline-" + Guid.NewGuid().ToString("N");
            PaymentSettings("CreditCardProcessorEngine", "PPI", "PPI.AccountToken", token, "IsOfflineCCEnabled", "True", "OfflineCCMaxTransactionCount", "100", "OfflineCCMaxDollarAmount", "100000", "OfflineCCMaxPaymentAmount", "50");
            // FreePort does not hold the port. Nothing listens on it until PaymoverPing is opened
            // on it below, so until then the adapter finds its address unreachable.
            var port = FreePort();
            var ppi = new PPICreditCardWebServices(token, "http://127.0.0.1:" + port + "/");
            var proxy = new CreditCardWebServiceProxy(ppi, PaymentControllerFactory.GetOfflineCreditCardWebServices());
            var sale = SwipedCard(30m, 0m, "4111111111111111");

            // With the address unreachable and offline payments enabled, the proxy is expected to
            // return approval code "OFFLINE" and queue the 30.00 sale, which is within the 50
            // per-payment limit.
            Assert.Equal("OFFLINE", (await proxy.SaleAsync(sale)).ApprovalCode);
            var queued = OfflineCreditCardTransaction.Instance.RequestQueue.Single(r => r.OriginalPaymentId == sale.PaymentId);

            // A fresh, empty session manager; the queued sale does not belong to any check.
            var sessions = SessionManager.CreateEmptySessionManagerForTesting(null);
            var manager = new CreditCardManager(proxy, null, null, sessions, EMVWorkflow.SingleMsgSale, () => new NoPaymentDevices(), PaymentControllerFactory.CreditGateway.PPI);
            // Observable.Return supplies this one manager to the thread. Disposing the thread at
            // the end of the block stops it.
            using (var thread = new OfflinePaymentThread(Observable.Return<ICreditCardManager>(manager), sessions, Guid.NewGuid()))
            {
                thread.Start();
                // After 2.5 s with the address still unreachable, the entry is expected to be
                // still queued, since it cannot be sent yet.
                await Task.Delay(2500);
                Assert.Contains(queued, OfflineCreditCardTransaction.Instance.RequestQueue);

                // Opening PaymoverPing on the same port brings the address up. The loop polls
                // every 200 ms, at most 100 times (about 20 s), until the entry leaves the queue.
                using (new PaymoverPing(port))
                {
                    for (var i = 0; i < 100 && OfflineCreditCardTransaction.Instance.RequestQueue.Any(r => r.OriginalPaymentId == sale.PaymentId); i++)
                        await Task.Delay(200);
                }
            }

            Assert.DoesNotContain(OfflineCreditCardTransaction.Instance.RequestQueue, r => r.OriginalPaymentId == sale.PaymentId);
            // The sale the thread sent is looked up through the queued copy's payment, not the
            // original one, and must show 30.00.
            Assert.Equal(30m, ppi.QuerySaleStatus(VoidOf(queued.Payment)).Amount);
        }

        [Fact]
        public async Task FidelioAdapterFindsTheGuestsOfARoomAndReportsAnEmptyRoomAsAnUnknownAccount()
        {
            using (var fidelio = new FidelioInterface())
            using (var adapter = new FidelioPmsAdapter(new TcpRemoteCommunicator(), null, null, null))
            {
                // Each guest is account, first name, last name, cabin and cabin card. The first
                // two guests share cabin 12, and the third is in cabin 14.
                fidelio.Guests.Add(new[] { "501", "Ann", "Lee", "12", "C501" });
                fidelio.Guests.Add(new[] { "502", "Bo", "Lee", "12", "C502" });
                fidelio.Guests.Add(new[] { "503", "Cy", "Ray", "14", "C503" });
                // RefreshSettings points the adapter at the listener's loopback port.
                adapter.RefreshSettings(new FidelioSettings { FidelioHostName = "127.0.0.1", FidelioPort = fidelio.Port });

                // The two guests of cabin 12 come back in list order; the guest in cabin 14 is
                // left out.
                var residents = (await adapter.InquireByRoomAsync("POS 1", "12")).ToList();

                Assert.Equal(new[] { "Ann", "Bo" }, residents.Select(r => r.FirstName));
                Assert.All(residents, r => Assert.Equal("12", r.RoomNumber));
                Assert.Equal("C502", residents[1].CardNumber);
                // No guest has cabin 99, so the listener answers with failure 101, which the test
                // expects to surface as PmsAccountNotFoundException.
                await Assert.ThrowsAsync<PmsAccountNotFoundException>(() => adapter.InquireByRoomAsync("POS 1", "99"));
            }
        }

        /// <summary>
        /// Binds a listener to port 0 so the OS picks a free loopback port, reads that port and
        /// releases it. The port is free when returned but is not held.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// The Paymover web address that the PPI adapters ping before each call: while it listens
        /// the gateway (the Paygateway stand-in) is on line, once closed it is off line.
        /// </summary>
        private sealed class PaymoverPing : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();

            public string Url { get; }

            public PaymoverPing(int port = 0)
            {
                // Port 0 means a port is picked with FreePort. A given port is used as is, which
                // lets a test open this address later on a port its adapter already points at.
                Url = "http://127.0.0.1:" + (port == 0 ? FreePort() : port) + "/";
                _listener.Prefixes.Add(Url);
                _listener.Start();
                // Answers every request, whatever its method or path, with the body "Paymover".
                Task.Run(async () =>
                {
                    while (_listener.IsListening)
                    {
                        HttpListenerContext context;
                        // GetContextAsync throws once the listener is closed, which ends the loop
                        // without an error.
                        try { context = await _listener.GetContextAsync(); } catch { return; }
                        var body = Encoding.ASCII.GetBytes("Paymover");
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });
            }

            public void Dispose()
            {
                // After Close, requests to the address no longer get an answer, which the adapters
                // see as off line.
                _listener.Close();
            }
        }

        /// <summary>
        /// A Fidelio FIAS interface on this machine: answers an inquiry by cabin (A), card (C) or
        /// last name (N) with the matching guests of its list, or with failure 101 when none match.
        /// A guest is { account, first name, last name, cabin, cabin card }.
        /// </summary>
        internal sealed class FidelioInterface : IDisposable
        {
            /// <summary>
            /// Port 0: the OS assigns the port, which Port reads after Start.
            /// </summary>
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

            /// <summary>
            /// Columns 0 to 4 of each entry are indexed by Serve. Tests may add guests after
            /// construction, because each request reads the list anew.
            /// </summary>
            public readonly List<string[]> Guests = new List<string[]>();

            public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

            public FidelioInterface()
            {
                _listener.Start();
                Task.Run(() => Serve());
            }

            private async Task Serve()
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); } catch { return; }
                _ = Task.Run(() => Serve()); // the next link: an adapter rebuilt on a configuration change connects again
                using (client)
                {
                    var stream = client.GetStream();
                    var frame = new List<byte>();
                    int b;
                    // Reads one byte at a time until the client closes the connection and ReadByte
                    // returns -1.
                    while ((b = stream.ReadByte()) >= 0)
                    {
                        // Byte 2 starts a frame and drops anything collected before it. Every byte
                        // other than 3 is collected.
                        if (b == 2) { frame.Clear(); continue; }
                        if (b != 3) { frame.Add((byte)b); continue; }
                        // After the end byte 3, the next byte is read and discarded; it is the
                        // check byte, which this listener does not verify.
                        stream.ReadByte();
                        // The frame is split at 0x1F and the first piece, the record name, is
                        // skipped. Each other piece is split at '=', so "ACE=A" gives key ACE and
                        // value A. A repeated key or a piece with no '=' throws, which closes this
                        // connection.
                        var fields = Encoding.ASCII.GetString(frame.ToArray()).Split('\u001f').Skip(1).Select(f => f.Split('=')).ToDictionary(f => f[0], f => f[1]);
                        // ACE picks the guest column: A gives 3 (cabin), C gives 4 (cabin card),
                        // anything else gives 2 (last name). ACI holds the value that must match
                        // exactly.
                        var column = fields["ACE"] == "A" ? 3 : fields["ACE"] == "C" ? 4 : 2;
                        var found = Guests.Where(g => g[column] == fields["ACI"]).ToList();
                        // The reply echoes RQN. Each match gets numbered fields starting at 1, so
                        // two guests give ACI1 through ENB1 and ACI2 through ENB2.
                        var reply = found.Count == 0
                            ? "Failure\u001fRQN=" + fields["RQN"] + "\u001fFID=101\u001fINF=Account not found"
                            : "InquireResponse\u001fRQN=" + fields["RQN"] + string.Concat(found.Select((g, i) =>
                                string.Format("\u001fACI{0}={1}\u001fFST{0}={2}\u001fLST{0}={3}\u001fCAB{0}={4}\u001fBCC{0}={5}\u001fENB{0}=True", i + 1, g[0], g[1], g[2], g[3], g[4])));
                        // The frame is byte 2, the ASCII reply, then byte 3.
                        var bytes = new byte[] { 2 }.Concat(Encoding.ASCII.GetBytes(reply)).Concat(new byte[] { 3 }).ToArray();
                        // The check byte is the XOR of every frame byte, including the start byte
                        // 2 and end byte 3, and it is sent after the end byte.
                        var lrc = bytes.Aggregate((byte)0, (x, y) => (byte)(x ^ y));
                        stream.Write(bytes.Concat(new[] { lrc }).ToArray(), 0, bytes.Length + 1);
                    }
                }
            }

            public void Dispose()
            {
                // Stopping makes the pending AcceptTcpClientAsync throw, so Serve returns.
                // Connections already accepted stay open until the client closes them.
                _listener.Stop();
            }
        }

        /// <summary>
        /// A TSYS TransIT gateway on this machine: approves a sale up to 500.00 on a card number
        /// that passes the Luhn check, voids a transaction it approved, declines anything else.
        /// </summary>
        private sealed class TsysGateway : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            /// <summary>
            /// Holds the ids of approved sales. A void removes its id, so each approved sale can be
            /// voided once, and an unknown id is declined.
            /// </summary>
            private readonly System.Collections.Generic.HashSet<string> _approved = new System.Collections.Generic.HashSet<string>();

            public string Url { get; }

            public XElement LastRequest { get; private set; }

            public TsysGateway()
            {
                // Same free-port probe as FreePort: bind to port 0, read the port, release it.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port + "/";
                _listener.Prefixes.Add(Url);
                _listener.Start();
                Task.Run(() => Serve());
            }

            private async Task Serve()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await _listener.GetContextAsync(); } catch { return; }
                    // GET requests get the plain body "TransIT" and are not recorded in
                    // LastRequest.
                    if (context.Request.HttpMethod == "GET")
                    {
                        var ping = Encoding.ASCII.GetBytes("TransIT");
                        context.Response.OutputStream.Write(ping, 0, ping.Length);
                        context.Response.Close();
                        continue;
                    }
                    // Every other request is read as an XML document whose root name is the
                    // operation, such as Sale or Void.
                    var request = XElement.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                    LastRequest = request;
                    var id = (string)request.Element("transactionID");
                    // A missing transactionAmount counts as 0. Parsing is invariant, so "27.00"
                    // gives 27.
                    var amount = decimal.Parse((string)request.Element("transactionAmount") ?? "0", System.Globalization.CultureInfo.InvariantCulture);
                    // Takes the digits after the leading ';' up to the first non-digit. A request
                    // with no track2Data gives an empty card, which fails the Luhn check.
                    var card = new string(((string)request.Element("track2Data") ?? "").TrimStart(';').TakeWhile(char.IsDigit).ToArray());
                    bool approved;
                    if (request.Name.LocalName == "Void")
                        approved = _approved.Remove(id);
                    else
                    {
                        approved = amount <= 500m && Luhn(card);
                        // Every sale attempt gets a fresh 12-character id, whether approved or
                        // not, but only approved ids are remembered.
                        id = Guid.NewGuid().ToString("N").Substring(0, 12);
                        if (approved) _approved.Add(id);
                    }
                    // The reply root is the request name plus "Response", such as SaleResponse.
                    // The auth code is "T" plus the whole part of the amount (27.00 gives T27),
                    // processedAmount is 0.00 on a decline, and the mask keeps the last four
                    // digits.
                    var reply = new XElement(request.Name.LocalName + "Response",
                        new XElement("status", approved ? "PASS" : "FAIL"),
                        new XElement("responseCode", approved ? "A0000" : "D2020"),
                        new XElement("responseMessage", approved ? "Success" : "Declined"),
                        new XElement("authCode", approved ? "T" + (int)amount : ""),
                        new XElement("transactionID", id),
                        new XElement("transactionAmount", amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)),
                        new XElement("processedAmount", (approved ? amount : 0m).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)),
                        new XElement("cardType", "V"),
                        new XElement("maskedCardNumber", card.Length > 4 ? "************" + card.Substring(card.Length - 4) : ""));
                    var bytes = Encoding.ASCII.GetBytes(reply.ToString());
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }

            /// <summary>
            /// Working from the right, every second digit is doubled, with 9 subtracted above 9.
            /// For 4111111111111111, the eight undoubled 1s give 8, the seven doubled 1s give 14
            /// and the doubled leading 4 gives 8, for 30, which passes. An empty number returns
            /// false, since its sum of 0 would otherwise pass.
            /// </summary>
            private static bool Luhn(string number)
            {
                if (number.Length == 0) return false;
                var sum = 0;
                for (var i = 0; i < number.Length; i++)
                {
                    var digit = number[number.Length - 1 - i] - '0';
                    if (i % 2 == 1) { digit *= 2; if (digit > 9) digit -= 9; }
                    sum += digit;
                }
                return sum % 10 == 0;
            }

            public void Dispose()
            {
                _listener.Close();
            }
        }

        /// <summary>
        /// A PAX terminal on this machine: approves a sale up to 100.00 and declines above it.
        /// </summary>
        private sealed class PaxTerminal : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();

            public int Port { get; }

            public string LastRequest { get; private set; }

            public PaxTerminal()
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                // Same free-port probe as FreePort: the port is read and then released before the
                // HTTP listener takes it.
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
                _listener.Start();
                Task.Run(() => Serve());
            }

            private async Task Serve()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await _listener.GetContextAsync(); } catch { return; }
                    // The request frame arrives base64-encoded as the whole query string after
                    // '?'.
                    var frame = Convert.FromBase64String(context.Request.Url.Query.TrimStart('?'));
                    // Skips the start byte and stops at the first byte 3, keeping only the text
                    // fields.
                    LastRequest = Encoding.ASCII.GetString(frame, 1, Array.IndexOf(frame, (byte)3) - 1);
                    var fields = LastRequest.Split('\u001c');
                    // Field 3 (zero-based) holds the amount. Only the part before the first 0x1F
                    // is used, read as cents, so "2510" gives 2510.
                    var cents = int.Parse(fields[3].Split('\u001f')[0]);
                    // Up to 10000 cents is approved with the cents echoed back in the auth code
                    // and amount. Anything above gets the shorter decline reply.
                    var reply = cents <= 10000
                        ? string.Join("\u001c", "0", "T01", "1.28", "000000", "OK", "00\u001fAPPROVAL\u001fA" + cents, "01", cents.ToString())
                        : string.Join("\u001c", "0", "T01", "1.28", "000100", "DECLINE", "05\u001fDECLINE", "01");
                    var body = Encoding.ASCII.GetBytes(reply);
                    // The check byte starts at 3 and XORs in the body, so it covers the body and
                    // the end byte but not the start byte 2, unlike FidelioInterface. It is sent
                    // after the end byte.
                    byte lrc = 3;
                    foreach (var b in body) lrc ^= b;
                    var bytes = new byte[] { 2 }.Concat(body).Concat(new byte[] { 3, lrc }).ToArray();
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                _listener.Close();
            }
        }
    }
}
