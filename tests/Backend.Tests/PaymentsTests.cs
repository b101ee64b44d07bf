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
using Renrotec.PaymentProcessor.Adapter.PAX;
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
