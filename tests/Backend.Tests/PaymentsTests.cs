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
using TransactionType = Renrotec.PaymentProcessor.Adapter.PAX.TransactionType;
using Xunit;

namespace Backend.Tests
{
    public class PaymentsTests
    {
        [Fact]
        public void OfflineSaleIsQueuedToFileAndAVoidOfTheQueuedSaleCancelsIt()
        {
            var queue = OfflineCreditCardTransaction.Instance;
            var sale = new Payment { PaymentId = Guid.NewGuid(), Amount = 12.34m, TipAmount = 1m };

            var queuedId = queue.QueueRequest(sale, CreditCardTransactionType.Sale);

            Assert.NotEqual(Guid.Empty, queuedId);
            Assert.Contains(queue.RequestQueue, r => r.OriginalPaymentId == sale.PaymentId && r.Payment.PaymentId == queuedId && r.Payment.Amount == 12.34m);
            var folder = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(OfflineCreditCardTransaction).Assembly.Location), ApplicationSettings.PaymentsFolder));
            var newest = new DirectoryInfo(folder).GetFiles(ApplicationSettings.SiteServerId + ".*").OrderBy(f => f.LastWriteTimeUtc).Last();
            Assert.Contains(queuedId.ToString(), File.ReadAllText(newest.FullName));

            var voidOfSale = new Payment { PaymentId = Guid.NewGuid(), ParentPaymentId = sale.PaymentId };

            Assert.Equal(Guid.Empty, queue.QueueRequest(voidOfSale, CreditCardTransactionType.VOID));
            Assert.DoesNotContain(queue.RequestQueue, r => r.OriginalPaymentId == sale.PaymentId || r.OriginalPaymentId == voidOfSale.PaymentId);
        }

        [Fact]
        public async Task PaxCreditSaleIsFramedForTheTerminalAndItsApprovalOrDeclineIsParsed()
        {
            using (var terminal = new PaxTerminal())
            {
                var client = new PaxClient(new HttpClient(), "127.0.0.1", terminal.Port);
                var sale = new DoCreditRequest
                {
                    TransType = TransactionType.SaleRedeem,
                    AmountInformation = new RequestAmountInformation { TransactionAmount = 25.10m },
                    TraceInformation = new RequestTraceInformation { ReferenceNumber = "1042" }
                };

                var approved = await client.DoCreditTransaction(sale, new Payment());

                Assert.Equal("T00\u001c1.28\u001c01\u001c2510\u001c\u001c1042", terminal.LastRequest);
                Assert.Equal(PaxClient.ResponseCodeOK, approved.ResponseCode);
                Assert.Equal("A2510", approved.HostInformation.AuthCode);
                Assert.Equal(25.10m, approved.AmountInformation.ApproveAmount);

                sale.AmountInformation.TransactionAmount = 250m;
                var declined = await client.DoCreditTransaction(sale, new Payment());

                Assert.Equal("000100", declined.ResponseCode);
                Assert.Equal("DECLINE", declined.ResponseMessage);
                Assert.Null(declined.AmountInformation);
            }
        }

        private static Payment SwipedCard(decimal amount, decimal tip, string cardNumber)
        {
            return new Payment
            {
                PaymentId = Guid.NewGuid(), PaymentNumber = new Random().Next(1, 1000000), Amount = amount, TipAmount = tip,
                CardDetails = new PaymentCard { EnteredHow = EntryType.Swiped, CardSwipeInfo = new PaymentCardSwipe { EncryptedTrack2 = ";" + cardNumber + "=25121010000000000000?" } }
            };
        }

        private static Payment VoidOf(Payment parent)
        {
            return new Payment { PaymentId = Guid.NewGuid(), ParentPaymentId = parent.PaymentId, ParentPayment = parent };
        }

        [Fact]
        public async Task TsysSaleIsApprovedWithItsTipAndVoidedWhileAnOverLimitCardIsDeclined()
        {
            using (var gateway = new TsysGateway())
            {
                var tsys = new TSYSWebServices(new RequestHeader("88800000282601", "KEY", "DEV"), gateway.Url);
                var sale = SwipedCard(25m, 2m, "4111111111111111");

                var approved = await tsys.SaleAsync(sale);

                Assert.True(approved.Succeeded);
                Assert.Equal(AuthorizationStatus.Approved, sale.PaymentStatus);
                Assert.Equal(27m, approved.ApprovedAmount);
                Assert.Equal("Sale", gateway.LastRequest.Name.LocalName);
                Assert.Equal("88800000282601", (string)gateway.LastRequest.Element("deviceID"));

                var voided = await tsys.VoidSaleAsync(VoidOf(sale));

                Assert.True(voided.Succeeded);
                Assert.Equal("Void", gateway.LastRequest.Name.LocalName);
                Assert.Equal(sale.RecordNo, (string)gateway.LastRequest.Element("transactionID"));

                var overLimit = SwipedCard(600m, 0m, "4111111111111111");
                var declined = await tsys.SaleAsync(overLimit);

                Assert.False(declined.Succeeded);
                Assert.Equal(AuthorizationStatus.Declined, overLimit.PaymentStatus);
                Assert.Equal(TransactionState.Failed, overLimit.TransactionStatus);
            }
        }

        private static void PaymentSettings(params string[] nameValues)
        {
            var settings = new SubsystemSetting { Name = "Payment", Settings = new System.Collections.Generic.Dictionary<string, Setting>() };
            for (var i = 0; i < nameValues.Length; i += 2)
                settings.Settings.Add(nameValues[i], new Setting { Name = nameValues[i], Value = nameValues[i + 1] });
            var systemSetting = new SystemSetting();
            systemSetting.Subsystems.Add("Payment", settings);
            typeof(SystemSettings).GetMethod("SetSystemSettingForTest", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(SystemSettings.Instance, new object[] { systemSetting });
        }

        [Fact]
        public async Task CardSaleGoesToTheConfiguredGatewayAndToTheOfflineQueueWhileTheGatewayIsDown()
        {
            var gateway = new TsysGateway();
            PaymentSettings("TSYS.DeviceId", "88800000282601", "TSYS.TransactionKey", "KEY", "TSYS.DeveloperId", "DEV", "TSYS.WebServiceUrl", gateway.Url,
                "IsOfflineCCEnabled", "True", "OfflineCCMaxTransactionCount", "100", "OfflineCCMaxDollarAmount", "100000", "OfflineCCMaxPaymentAmount", "50");
            var proxy = new CreditCardWebServiceProxy(PaymentControllerFactory.GetCreditGatewayFromName("TSYSService"));
            var online = SwipedCard(20m, 0m, "4111111111111111");

            Assert.True((await proxy.SaleAsync(online)).Succeeded);
            Assert.Equal("Sale", gateway.LastRequest.Name.LocalName);

            gateway.Dispose();
            var offline = SwipedCard(30m, 0m, "4111111111111111");
            await proxy.SaleAsync(offline);

            Assert.Contains(OfflineCreditCardTransaction.Instance.RequestQueue, r => r.OriginalPaymentId == offline.PaymentId);
            await Assert.ThrowsAnyAsync<Exception>(() => proxy.SaleAsync(SwipedCard(60m, 0m, "4111111111111111")));
        }

        [Fact]
        public async Task PaymoverSaleIsCapturedByOrderAndRefundedWhileABadCardNumberIsDeclined()
        {
            PaymentSettings("CreditCardProcessorEngine", "PPI");
            var ppi = new PPICreditCardWebServices("ppi-account", "http://127.0.0.1:1/");
            var sale = SwipedCard(40m, 5m, "5454545454545454");

            var approved = await ppi.SaleAsync(sale);

            Assert.True(approved.Succeeded);
            Assert.Equal(45m, approved.ApprovedAmount);
            Assert.Equal(sale.PaymentNumber.ToString(), sale.RecordNo);

            var refund = new Payment { PaymentId = Guid.NewGuid(), Amount = -45m, ParentPayment = sale, ParentPaymentId = sale.PaymentId };
            Assert.True((await ppi.RefundAsync(refund)).Succeeded);
            Assert.False((await ppi.VoidSaleAsync(VoidOf(SwipedCard(1m, 0m, "5454545454545455")))).Succeeded);

            var badCard = SwipedCard(10m, 0m, "5454545454545455");
            var declined = await ppi.SaleAsync(badCard);

            Assert.False(declined.Succeeded);
            Assert.Equal(AuthorizationStatus.Declined, badCard.PaymentStatus);
        }

        /// <summary>
        /// A TSYS TransIT gateway on this machine: approves a sale up to 500.00 on a card number
        /// that passes the Luhn check, voids a transaction it approved, declines anything else.
        /// </summary>
        private sealed class TsysGateway : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            private readonly System.Collections.Generic.HashSet<string> _approved = new System.Collections.Generic.HashSet<string>();

            public string Url { get; }

            public XElement LastRequest { get; private set; }

            public TsysGateway()
            {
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
                    if (context.Request.HttpMethod == "GET")
                    {
                        var ping = Encoding.ASCII.GetBytes("TransIT");
                        context.Response.OutputStream.Write(ping, 0, ping.Length);
                        context.Response.Close();
                        continue;
                    }
                    var request = XElement.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                    LastRequest = request;
                    var id = (string)request.Element("transactionID");
                    var amount = decimal.Parse((string)request.Element("transactionAmount") ?? "0", System.Globalization.CultureInfo.InvariantCulture);
                    var card = new string(((string)request.Element("track2Data") ?? "").TrimStart(';').TakeWhile(char.IsDigit).ToArray());
                    bool approved;
                    if (request.Name.LocalName == "Void")
                        approved = _approved.Remove(id);
                    else
                    {
                        approved = amount <= 500m && Luhn(card);
                        id = Guid.NewGuid().ToString("N").Substring(0, 12);
                        if (approved) _approved.Add(id);
                    }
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
                    var frame = Convert.FromBase64String(context.Request.Url.Query.TrimStart('?'));
                    LastRequest = Encoding.ASCII.GetString(frame, 1, Array.IndexOf(frame, (byte)3) - 1);
                    var fields = LastRequest.Split('\u001c');
                    var cents = int.Parse(fields[3].Split('\u001f')[0]);
                    var reply = cents <= 10000
                        ? string.Join("\u001c", "0", "T01", "1.28", "000000", "OK", "00\u001fAPPROVAL\u001fA" + cents, "01", cents.ToString())
                        : string.Join("\u001c", "0", "T01", "1.28", "000100", "DECLINE", "05\u001fDECLINE", "01");
                    var body = Encoding.ASCII.GetBytes(reply);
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
