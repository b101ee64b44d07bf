/*
 * Tests a scale reply parser, a zero-terminated socket server, a cash drawer query, an item
 * organizer, the print engine and customer displays, using loopback sockets and local listeners
 * instead of real devices. The socket tests share helpers: FreePort picks an unused loopback port,
 * WithADevice starts a SocketManager and connects one client, Register runs the
 * registration-then-ping handshake, and ReadMessage and WriteMessage frame each message with a
 * trailing zero byte. The print engine tests register FilePrinter in the engine's container, so
 * raw chits land in a file per printer name while drawn pages still go to the system print queue.
 * The customer display tests add a display and a device to the shared cache data, push a
 * configuration and a start-order event, and read what the display manager sends to a local
 * listener. Some tests change process-wide singletons such as MessageManager.Instance and
 * CacheManager.Instance, and the cache additions are removed again in finally blocks.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Concurrency;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Core.DTO.Data;
using CyvoFen.OrderEntry.ScaleManagement;
using Renrotec.Common.Events;
using Renrotec.Common.Messages;
using Renrotec.DAL;
using Renrotec.DAL.Connection;
using Renrotec.DAL.DatabaseUpgrades;
using Renrotec.DAL.EntityFramework;
using Renrotec.MessageManagement;
using Renrotec.PrintEngine.PrintManagement.Helper;
using Renrotec.PrintEngine.PrintManagement.PrinterAPIs;
using Renrotec.SocketManagement;
using Xunit;

namespace Backend.Tests
{
    public class PrintingTests
    {
        [Fact]
        public void Scale_ReadsTheWeightAndStatusOfAWeighTronixReply()
        {
            var protocol = new WeighTronixScaleProtocol();
            // The reply is a newline, a right-aligned weight with its unit, CRLF, a status field,
            // CR and a closing 0x03 byte; the parser is given the whole buffer through offset 0
            // and its full length.
            var reply = Encoding.ASCII.GetBytes("\n   1.25lb\r\nS00\r\x03");

            var response = protocol.ParseWeighCommandResponse(reply, 0, reply.Length);

            // The leading spaces of the padded field are not part of the value: "   1.25lb" must
            // come back as exactly 1.25m.
            Assert.Equal(1.25m, response.Weight);
            Assert.False(response.Status.ScaleInMotion);
            Assert.False(response.Status.OverCapacity);
        }

        [Fact]
        public void Scale_KeepsTheSignOfANegativeReading()
        {
            // The minus sign sits inside the padding, so a parser that read only the digits would
            // return 1.25 here and fail.
            var reply = Encoding.ASCII.GetBytes("\n  -1.25lb\r\nS00\r\x03");

            Assert.Equal(-1.25m, new WeighTronixScaleProtocol().ParseWeighCommandResponse(reply, 0, reply.Length).Weight);
        }

        [Fact]
        public void Scale_ReportsMotionAndOverCapacityFromTheStatusBits()
        {
            var protocol = new WeighTronixScaleProtocol();
            // Only the status field differs from the first test ("S12" instead of "S00"), and both
            // flags flip from false to true, so this pins both flags to that field.
            var reply = Encoding.ASCII.GetBytes("\n   0.00lb\r\nS12\r\x03");

            var response = protocol.ParseWeighCommandResponse(reply, 0, reply.Length);

            Assert.True(response.Status.ScaleInMotion);
            Assert.True(response.Status.OverCapacity);
        }

        /// <summary>
        /// Binding to port 0 makes the operating system choose an unused port, which is read back
        /// from the endpoint; the listener is stopped so the caller can bind the port itself.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string ReadMessage(NetworkStream stream)
        {
            var text = new StringBuilder();
            int b;
            // ReadByte returns 0 for the message terminator and -1 when the peer has closed, and
            // the loop stops on either; a closed connection therefore returns whatever arrived
            // before it, possibly an empty string. Each byte becomes one char.
            while ((b = stream.ReadByte()) > 0)
                text.Append((char)b);
            return text.ToString();
        }

        // A device ends each message with a '\0', as the server ends its own.
        private static void WriteMessage(NetworkStream stream, string text)
        {
            // The zero byte is added after UTF-8 encoding, so the message and its terminator go
            // out in a single write.
            var bytes = Encoding.UTF8.GetBytes(text + "\0");
            stream.Write(bytes, 0, bytes.Length);
        }

        // A socket server on a free port, and a device of a new configuration connected to it.
        private static void WithADevice(Action<SocketManager, NetworkStream, Guid> test)
        {
            // The returned id is the device that each registration and ping names as its
            // SenderDeviceId.
            var deviceId = WebServicesTests.ANewConfigurationWithOneDevice();
            var port = FreePort();

            // The server gets MessageManager's DispatchedMessages stream, so a Dispatch through
            // MessageManager.Instance can reach the server's sockets. The using block disposes it
            // after the client.
            using (var socketManager = new SocketManager(port, TaskPoolScheduler.Default, MessageManager.Instance.DispatchedMessages))
            {
                socketManager.StartListener();
                using (var device = new TcpClient("127.0.0.1", port))
                {
                    var stream = device.GetStream();
                    // Without a timeout, a reply that never comes would block ReadByte forever;
                    // with one, the read throws an IOException after 10 seconds and the test
                    // fails.
                    stream.ReadTimeout = 10000;
                    test(socketManager, stream, deviceId);
                }
            }
        }

        // The ping goes out only once the server has read the registration, so the two never arrive as one,
        // and the server answers it only once that registration is done.
        private static void Register(SocketManager socketManager, NetworkStream stream, Guid deviceId)
        {
            // Any message reported on ReceivedSocketMessages sets the event. The subscription is
            // disposed before the event and before the ping, so later messages never touch the
            // disposed event.
            using (var registrationRead = new System.Threading.ManualResetEventSlim())
            using (socketManager.ReceivedSocketMessages.Subscribe(message => registrationRead.Set()))
            {
                WriteMessage(stream, "{\"SenderDeviceId\":\"" + deviceId + "\",\"Type\":\"Registration\"}");
                // Wait returns false after 10 seconds, and the assert turns that into a failure
                // instead of sending the ping anyway.
                Assert.True(registrationRead.Wait(10000));
            }
            WriteMessage(stream, "{\"SenderDeviceId\":\"" + deviceId + "\",\"Type\":\"Ping\"}");
            // "ack" is read up to its zero terminator, so it is compared without that byte.
            Assert.Equal("ack", ReadMessage(stream));
        }

        [Fact]
        public void SocketServer_PushesADispatchedMessageToTheRegisteredDevice()
        {
            WithADevice((socketManager, stream, deviceId) =>
            {
                Register(socketManager, stream, deviceId);

                // The payload goes only to the listed device id, and the device must receive
                // exactly that text followed by the terminator.
                MessageManager.Instance.Dispatch(new SocketDispatchEventArgs(
                    new RenrotecMessage { SourceId = Guid.NewGuid(), Payload = "<OpenCheck Number=\"12\"/>" }, new[] { deviceId }));

                Assert.Equal("<OpenCheck Number=\"12\"/>", ReadMessage(stream));
            });
        }

        [Fact]
        public void SocketServer_KeepsPushingToADeviceThatRegisteredAgainOnANewConnection()
        {
            // The setup is built by hand rather than through WithADevice because two clients
            // register under the same device id.
            var deviceId = WebServicesTests.ANewConfigurationWithOneDevice();
            var port = FreePort();

            using (var socketManager = new SocketManager(port, TaskPoolScheduler.Default, MessageManager.Instance.DispatchedMessages))
            {
                socketManager.StartListener();
                using (var lost = new TcpClient("127.0.0.1", port))
                using (var device = new TcpClient("127.0.0.1", port))
                {
                    var lostStream = lost.GetStream();
                    lostStream.ReadTimeout = 10000;
                    // The first connection registers, then the second registers the same id; the
                    // order matters because the second must replace the first.
                    Register(socketManager, lostStream, deviceId);
                    var stream = device.GetStream();
                    stream.ReadTimeout = 10000;
                    Register(socketManager, stream, deviceId);
                    // -1 from ReadByte means the server closed the first connection once the
                    // second registration replaced it.
                    Assert.Equal(-1, lostStream.ReadByte());
                    // The server ends its read on the lost connection as it closes it; the push waits until it has.
                    System.Threading.Thread.Sleep(500);

                    MessageManager.Instance.Dispatch(new SocketDispatchEventArgs(
                        new RenrotecMessage { SourceId = Guid.NewGuid(), Payload = "<OpenCheck Number=\"12\"/>" }, new[] { deviceId }));

                    // The message reaches the newer connection, so the replacement did not leave
                    // the device without a socket.
                    Assert.Equal("<OpenCheck Number=\"12\"/>", ReadMessage(stream));
                }
            }
        }

        [Fact]
        public void SocketServer_ReadsMessagesThatDoNotArriveOnePerRead()
        {
            WithADevice((socketManager, stream, deviceId) =>
            {
                // Registration and ping are each zero-terminated and packed into one buffer, as a
                // device could send them back to back.
                var registrationAndPing = Encoding.UTF8.GetBytes("{\"SenderDeviceId\":\"" + deviceId + "\",\"Type\":\"Registration\"}\0"
                    + "{\"SenderDeviceId\":\"" + deviceId + "\",\"Type\":\"Ping\"}\0");
                // The ping is 19 + 36 + 16 + 1 = 72 bytes (opening text, GUID, closing text,
                // terminator), so cutting 20 bytes off the end splits the ping and keeps the whole
                // registration in the first write.
                var half = registrationAndPing.Length - 20;
                using (var registrationRead = new System.Threading.ManualResetEventSlim())
                using (socketManager.ReceivedSocketMessages.Subscribe(message => registrationRead.Set()))
                {
                    // The registration with the start of the ping, then the rest of the ping once the server has read that.
                    stream.Write(registrationAndPing, 0, half);
                    // The event fires once the server has parsed the registration from the first
                    // chunk; it has to hold the 52 bytes of the partial ping until the rest
                    // arrives.
                    Assert.True(registrationRead.Wait(10000));
                }
                stream.Write(registrationAndPing, half, registrationAndPing.Length - half);

                // "ack" comes back only if the server joined the two pieces of the ping into one
                // message.
                Assert.Equal("ack", ReadMessage(stream));
            });
        }

        [Fact]
        public void SocketServer_ClosesTheSocketOfAnUnknownDevice()
        {
            // The configuration database file is deleted and the local database rebuilt before the
            // server starts, and the registration then names a freshly generated id.
            File.Delete(ConfigurationDatabaseParameters.Instance.ConnectionString);
            CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);
            var port = FreePort();

            using (var socketManager = new SocketManager(port, TaskPoolScheduler.Default, MessageManager.Instance.DispatchedMessages))
            {
                socketManager.StartListener();
                using (var device = new TcpClient("127.0.0.1", port))
                {
                    var stream = device.GetStream();
                    stream.ReadTimeout = 10000;
                    WriteMessage(stream, "{\"SenderDeviceId\":\"" + Guid.NewGuid() + "\",\"Type\":\"Registration\"}");

                    // Read returns 0 only when the server has closed the connection; any reply
                    // would return 1 to 16 bytes, and no reply at all would time out and throw.
                    Assert.Equal(0, stream.Read(new byte[16], 0, 16));
                }
            }
        }

        [Fact]
        public void CashDrawer_IsReportedOpenWhenThePrinterAnswersTheDrawerStatusCommand()
        {
            // The listener plays the printer on a port chosen by the operating system.
            var printer = new TcpListener(IPAddress.Loopback, 0);
            printer.Start();
            var port = ((IPEndPoint)printer.LocalEndpoint).Port;
            var command = new byte[3];
            // The background task accepts one connection, reads the 3-byte command, answers with
            // the single byte 1, then blocks on ReadByte until the client sends more or closes, so
            // the connection stays open while the client reads the answer.
            var answered = Task.Run(() =>
            {
                using (var connection = printer.AcceptTcpClient())
                {
                    var stream = connection.GetStream();
                    stream.Read(command, 0, 3);
                    stream.WriteByte(1);
                    stream.ReadByte();
                }
            });
            try
            {
                // The printer is addressed as "host:port", and the answer byte 1 must be reported
                // as Open.
                Assert.Equal(CashDrawerStatus.Open, EpsonStatusApiClient.GetCashDrawerStatus("127.0.0.1:" + port, false));
                // Wait with a timeout returns false instead of throwing, so the command check
                // below runs either way.
                answered.Wait(5000);
                // The client must have sent exactly these three bytes as its drawer status
                // command.
                Assert.Equal(new byte[] { 0x1d, 0x72, 0x32 }, command);
            }
            finally
            {
                // Stopping the listener in finally releases the port even when an assertion fails.
                printer.Stop();
            }
        }

        [Fact]
        public void CashDrawer_IsReportedUnknownWhenThePrinterCannotBeReached()
        {
            // FreePort returns a port that no longer has a listener, so the connection is refused;
            // the client must report Unknown rather than throw.
            Assert.Equal(CashDrawerStatus.Unknown, EpsonStatusApiClient.GetCashDrawerStatus("127.0.0.1:" + FreePort(), false));
        }

        [Fact]
        public void ItemOrganizer_MergesLikeItemsButKeepsOtherPricesApartWhenUniqueByPrice()
        {
            var items = new List<OrderedMenuItem>
            {
                new OrderedMenuItem { Name = "Burger", Quantity = 1, UnitPrice = 8m, ExtendedPrice = 8m },
                new OrderedMenuItem { Name = "Burger", Quantity = 2, UnitPrice = 8m, ExtendedPrice = 16m },
                new OrderedMenuItem { Name = "Burger", Quantity = 1, UnitPrice = 9m, ExtendedPrice = 9m }
            };

            // Both options are set: items with the same name are consolidated, but only when their
            // unit price also matches.
            var lines = new OrderedItemOrganizer(ItemOrganizerOptions.ConsolidateLikeItems | ItemOrganizerOptions.UniqueByPrice).GetItemListForOutput(items);

            // The two 8m burgers merge into one line (quantity 1 + 2 = 3, extended price 8 + 16 =
            // 24), and the 9m burger stays on its own line, for 2 lines in all.
            Assert.Equal(2, lines.Count);
            Assert.Equal(3m, lines[0].Quantity);
            Assert.Equal(24m, lines[0].ExtendedPrice);
            // The first input item still has quantity 1, so the organizer builds new lines rather
            // than adding into the items it was given.
            Assert.Equal(1m, items[0].Quantity);
        }
    }

    /// <summary>
    /// Stand-in for the Windows spooler's raw path (winspool, which Mono lacks) behind 040's PrintableDocument: a raw string
    /// (kitchen chits, ESC/POS) goes to Printers/&lt;printer name&gt;.prn in the program's folder as sent; drawn pages go
    /// through the PrintableDocument itself, to the CUPS queue of that name.
    /// </summary>
    public sealed class FilePrinter : Renrotec.PrintEngine.HTMLReport.Interfaces.IPrintableDocument
    {
        /// <summary>
        /// Everything except raw strings goes to this wrapped document; the properties and events
        /// below forward to it, so whatever the engine sets lands on the document that draws the
        /// pages.
        /// </summary>
        private readonly Renrotec.PrintEngine.HTMLReport.PrintableDocument _document = new Renrotec.PrintEngine.HTMLReport.PrintableDocument();

        public static string PathOf(string printerName)
        {
            // The printer name is used as the file name as it is, under a Printers folder in the
            // program's base directory.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Printers", printerName + ".prn");
        }

        public string PrinterName { get { return _document.PrinterName; } set { _document.PrinterName = value; } }
        public int ColumnWidth { get { return _document.ColumnWidth; } set { _document.ColumnWidth = value; } }
        public bool SupportsColor { get { return _document.SupportsColor; } set { _document.SupportsColor = value; } }
        public bool SupportsInvertedText { get { return _document.SupportsInvertedText; } set { _document.SupportsInvertedText = value; } }
        public event System.Drawing.Printing.PrintEventHandler BeginPrint { add { _document.BeginPrint += value; } remove { _document.BeginPrint -= value; } }
        public event System.Drawing.Printing.PrintPageEventHandler PrintPage { add { _document.PrintPage += value; } remove { _document.PrintPage -= value; } }

        public void SendRawString(string input)
        {
            // CreateDirectory does nothing when the folder already exists, so calling it on each
            // send is harmless and covers the first send.
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(PrinterName)));
            // Text is appended, so every raw send to the same printer piles up in one file; the
            // tests delete the file before printing. Code page 1252 writes one byte per character,
            // and readers must decode with the same encoding, as the tests do.
            File.AppendAllText(PathOf(PrinterName), input, Encoding.GetEncoding(1252));
        }

        public void Print()
        {
            _document.Print();
        }

        public void Dispose()
        {
            _document.Dispose();
        }
    }

    /// <summary>041's print engine as 070 holds it: PrintEngineManager.Instance after the engine's Unity configuration, over a started cache.</summary>
    public class PrintEngineTests : IClassFixture<StartedCache>
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this setup runs again before every test in
        /// the class.
        /// </summary>
        public PrintEngineTests()
        {
            // Configure is handed a new container, and the engine's own container is then read
            // from the non-public static Container property, because the override below must go
            // into the container the engine resolves from.
            Renrotec.PrintEngine.PrintManagement.UnityConfiguration.Configure(new Unity.UnityContainer());
            var container = (Unity.IUnityContainer)typeof(Renrotec.PrintEngine.PrintManagement.UnityConfiguration)
                .GetProperty("Container", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            // This registration comes after Configure, so resolving IPrintableDocument from that
            // container now yields a FilePrinter.
            Unity.UnityContainerExtensions.RegisterType<Renrotec.PrintEngine.HTMLReport.Interfaces.IPrintableDocument, FilePrinter>(container);
            // Single throws unless the cache holds exactly one printer named "Kitchen", so every
            // test here depends on that cached printer.
            var kitchen = Renrotec.CacheManagement.CacheManager.Instance.Printers.Single(p => p.Name == "Kitchen");
            // A model is given only when the printer has none; an existing model is kept.
            kitchen.PrinterModel = kitchen.PrinterModel ?? new Renrotec.DAL.DTO.Configuration.PrinterModel { Description = "EPSON TM-T88V" };
        }

        private static Check BurgerCheck()
        {
            // A new check is built on each call, so a test can change one (as the guest name test
            // does) without affecting others. The numbers agree: 16 + 3.5 = 19.5 subtotal, plus
            // 1.95 tax gives 21.45 total and balance due.
            return new Check
            {
                CheckNumber = 42,
                TableNumber = "7",
                PrintOptions = new GuestReceiptPrintOptions(GuestReceiptPrintFormat.Check),
                OrderedItems = new List<OrderedMenuItem>
                {
                    new OrderedMenuItem { Name = "Burger", Quantity = 2, UnitPrice = 8m, ExtendedPrice = 16m, SeatNumber = "1" },
                    new OrderedMenuItem { Name = "Lemonade", Quantity = 1, UnitPrice = 3.5m, ExtendedPrice = 3.5m, SeatNumber = "2" }
                },
                Subtotal = 19.5m,
                TotalTaxes = 1.95m,
                Total = 21.45m,
                BalanceDue = 21.45m
            };
        }

        /// <summary>The file a CUPS queue prints to (its device is file:///...), once the job there has ended.</summary>
        private static string QueueFile(string printerName)
        {
            return "/" + new System.Printing.PrintServer().GetPrintQueue(printerName).QueuePort.Name.Replace("file:", "").TrimStart('/');
        }

        private static string PrintedJob(string file)
        {
            // The loop polls up to 300 times at 100 ms, about 30 seconds, until the file exists
            // and holds "%%EOF", the marker at the end of a PostScript document. After that the
            // file is read regardless; if it never appeared, ReadAllText throws.
            for (var waited = 0; waited < 300 && !(File.Exists(file) && File.ReadAllText(file).Contains("%%EOF")); waited++)
                System.Threading.Thread.Sleep(100);
            return File.ReadAllText(file);
        }

        /// <summary>The text a PostScript job shows, a line per text operator: cairo writes [(B)11(u)34(r)...]TJ.</summary>
        private static string ShownText(string job)
        {
            // The first pattern finds each line that starts with a bracketed array followed by TJ;
            // the second takes the contents of every parenthesised string in it, allowing
            // backslash escapes, and joins them. [(B)11(u)34(r)]TJ yields "Bur", and escapes are
            // kept as written.
            return string.Join("\n", System.Text.RegularExpressions.Regex.Matches(job, @"(?m)^\[([^\]]*)\]\s*TJ").Cast<System.Text.RegularExpressions.Match>()
                .Select(shown => string.Concat(System.Text.RegularExpressions.Regex.Matches(shown.Groups[1].Value, @"\(((?:[^)\\]|\\.)*)\)").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value))));
        }

        [Fact]
        public void CheckReceipt_IsPrintedWithItsItemsAndTotalsToTheCheckPrinter()
        {
            var queueFile = QueueFile("Kitchen");
            // Deleting the file first makes PrintedJob wait for this job rather than accept an
            // earlier one.
            File.Delete(queueFile);

            // A Check receipt is drawn, so it goes through the wrapped document to the queue, not
            // to the .prn file.
            Assert.True(Renrotec.PrintEngine.PrintManagement.PrintEngineManager.Instance.PrintHTMLReceipt(CyvoFen.Core.DTO.Printing.ReceiptType.Check, BurgerCheck(), "Kitchen"));

            var text = ShownText(PrintedJob(queueFile));
            Assert.Contains("Burger", text);
            Assert.Contains("Lemonade", text);
            Assert.Contains("BalanceDue", text);
            Assert.Contains("21.45", text);
        }

        [Fact]
        public void KitchenChit_IsSentRawWithTheItemsAndPrinterName()
        {
            // The raw file is cleared so that it holds only this chit, because FilePrinter
            // appends.
            File.Delete(FilePrinter.PathOf("Kitchen"));

            Assert.True(Renrotec.PrintEngine.PrintManagement.PrintEngineManager.Instance.PrintHTMLReceipt(CyvoFen.Core.DTO.Printing.ReceiptType.Kitchen, BurgerCheck(), "Kitchen"));

            var chit = File.ReadAllText(FilePrinter.PathOf("Kitchen"), Encoding.GetEncoding(1252));
            Assert.Contains("Burger", chit);
            Assert.Contains("Lemonade", chit);
            Assert.Contains("-- Kitchen --", chit);
            // The raw control sequence must appear in the file, so raw output is passed through
            // byte for byte.
            Assert.Contains("\x1dV", chit);
        }

        [Theory]
        [InlineData(CyvoFen.Core.DTO.Printing.ReceiptType.Kitchen)]
        [InlineData(CyvoFen.Core.DTO.Printing.ReceiptType.KitchenComponent)]
        public void KitchenChit_BoxesTheGuestNameOfTheCheck(CyvoFen.Core.DTO.Printing.ReceiptType chit)
        {
            File.Delete(FilePrinter.PathOf("Kitchen"));
            var check = BurgerCheck();
            // The name is set on the check itself, and both chit types must carry it into the raw
            // output.
            check.GuestName = "Ann Bell";

            Assert.True(Renrotec.PrintEngine.PrintManagement.PrintEngineManager.Instance.PrintHTMLReceipt(chit, check, "Kitchen"));

            Assert.Contains("Ann Bell", File.ReadAllText(FilePrinter.PathOf("Kitchen"), Encoding.GetEncoding(1252)));
        }

        [Fact]
        public void DeliveryInfo_ShowsTheGuestsNameAndAddressWhileTheLanguageHasASiteLocalization()
        {
            var languageId = Guid.NewGuid();
            // The site localization belongs to a new language id and has its own address, so any
            // leak of the site's details into the guest's delivery info would show up.
            var site = new Renrotec.DAL.Localization.SiteLocalization { AccountLanguageId = languageId, Name = "Chez Nous", Address1 = "1 Rue Royale", City = "Lyon", State = "ARA" };
            // The site goes into the shared cache and is removed in finally, so other tests never
            // see it.
            Renrotec.CacheManagement.CacheManager.Instance.SiteLocalizations.Add(site);
            try
            {
                var guest = new DeliveryInformation { Name = "Ann Bell", Address1 = "12 Elm St", City = "Springfield", State = "IL", PostalCode = "62701" };
                // The Text and HTML formatters both get the same guest and language id and must
                // pass the same asserts.
                foreach (var info in new[] { new Renrotec.PrintEngine.HTMLReport.DataFormatter.Text().DeliveryInfo(guest, languageId), new Renrotec.PrintEngine.HTMLReport.DataFormatter.HTML().DeliveryInfo(guest, languageId) })
                {
                    Assert.Contains("Ann Bell", info);
                    Assert.Contains("12 Elm St", info);
                    Assert.Contains("Springfield, IL", info);
                    // The site's city must not appear: delivery info shows the guest's address
                    // even though the language has a site localization.
                    Assert.DoesNotContain("Lyon", info);
                }
            }
            finally
            {
                Renrotec.CacheManagement.CacheManager.Instance.SiteLocalizations.Remove(site);
            }
        }

        [Fact]
        public void GuestCheckReceipt_HoldsTheCheckItemsAndItsBalanceDue()
        {
            var check = BurgerCheck();

            // GetReceiptHTMLString only builds the receipt markup; nothing is printed or written
            // to a file.
            var html = Renrotec.PrintEngine.PrintManagement.PrintEngineManager.Instance.GetReceiptHTMLString(CyvoFen.Core.DTO.Printing.ReceiptType.GuestCheck, check, "Kitchen");

            Assert.Contains("Burger", html);
            // "16.00" is the burger line's extended price of 16m with two decimals.
            Assert.Contains("16.00", html);
            Assert.Contains("Lemonade", html);
            Assert.Contains("Balance Due", html);
            Assert.Contains("21.45", html);
        }

        [Fact]
        public void PrintedReceiptMessage_IsPublishedOnThePrintTopicWithTheCheckIds()
        {
            var engine = Renrotec.PrintEngine.PrintManagement.PrintEngineManager.Instance;
            var checkId = Guid.NewGuid();
            var deviceId = Guid.NewGuid();
            var published = new List<Tuple<Renrotec.Common.Topic.RenrotecTopic, RenrotecMessage>>();

            // Each published (topic, message) pair is collected, and the subscription ends right
            // after the call, so only messages from this call are counted.
            using (engine.PublishedMessages.Subscribe(published.Add))
            {
                // The device id passed here must come back as the message's SourceId, and the
                // reason text and check id must appear in its payload.
                engine.PublishPrintedReceiptMessage(Guid.NewGuid(), deviceId, "RequestReceipt", new List<Guid> { checkId });
            }

            var message = Assert.Single(published);
            Assert.Equal(Renrotec.Common.Topic.RenrotecTopic.CommonPrintTopic, message.Item1);
            Assert.Equal(RenrotecEvent.PrintedReceiptRequest, message.Item2.Event);
            Assert.Equal(deviceId, message.Item2.SourceId);
            Assert.Contains(checkId.ToString(), message.Item2.Payload);
            Assert.Contains("RequestReceipt", message.Item2.Payload);
        }
    }

    /// <summary>078's customer displays as 070 starts them: a SocketCustomerDisplayManager over the configuration pushes and device events.</summary>
    public class CustomerDisplayTests : IClassFixture<StartedCache>
    {
        [Fact]
        public void LedDisplay_GetsTheNewOrderPacketWhenItsDeviceStartsAnOrder()
        {
            WithAStartedOrderOnAnLedDisplay((configuration, stream) =>
            {
                var packet = new byte[3];
                // The first three bytes the display receives are compared with the start-new-order
                // packet.
                stream.Read(packet, 0, 3);
                Assert.Equal(new CyvoFen.OrderEntry.CustomerDisplay.Delphi.DelphiOcsPacketCommands().StartNewOrder(), packet);
            });
        }

        [Fact]
        public void LedDisplay_IsDisconnectedWhenAConfigurationPushReplacesIt()
        {
            WithAStartedOrderOnAnLedDisplay((configuration, stream) =>
            {
                // The start-order packet is read first so that the next read sees only the close.
                stream.Read(new byte[3], 0, 3);
                // Pushing a configuration again makes the manager replace its displays, and the
                // replaced one closes its connection, so Read returns 0.
                configuration.OnNext(Renrotec.DAL.Configuration.OrderEntryConfiguration.Instance);
                // The display that the push replaced closes its connection.
                Assert.Equal(0, stream.Read(new byte[3], 0, 3));
            });
        }

        /// <summary>Starts the manager with an LED display on a local listener, starts an order on its till and hands
        /// over the configuration pushes and the display's connection.</summary>
        private static void WithAStartedOrderOnAnLedDisplay(Action<System.Reactive.Subjects.Subject<Renrotec.DAL.Configuration.OrderEntryConfiguration>, NetworkStream> use)
        {
            var deviceId = Guid.NewGuid();
            // The display points at loopback, and its ComPort field is set below to the listener's
            // TCP port, which is where the manager connects.
            var display = new MELVAVEL.DTOAdapter.CALSAVOModels.CustomerDisplays { CustomerDisplayId = Guid.NewGuid(), Name = "LED 1", IpAddress = "127.0.0.1", DisplayType = (int)CustomerDisplayType.LED };
            var till = new MELVAVEL.DTOAdapter.CALSAVOModels.Devices { DeviceId = deviceId, Name = "Till 9", CustomerDisplayId = display.CustomerDisplayId };
            // CacheData is shared by every test that uses the cache, so the display and device
            // added here are removed in finally.
            var cache = Renrotec.CacheManagement.CacheManager.Instance.CALSAVOJson.CacheData;
            var peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            display.ComPort = ((IPEndPoint)peer.LocalEndpoint).Port;
            cache.CustomerDisplays.Add(display);
            cache.Devices.Add(till);
            var container = new Unity.UnityContainer();
            // The manager is given its own container holding a new session manager instance.
            Unity.UnityContainerExtensions.RegisterInstance<Renrotec.SessionManagement.ISessionManager>(container, Renrotec.SessionManagement.SessionManager.CreateInstance());
            var configuration = new System.Reactive.Subjects.Subject<Renrotec.DAL.Configuration.OrderEntryConfiguration>();
            var events = new System.Reactive.Subjects.Subject<RenrotecEventArgs>();
            try
            {
                using (new CyvoFen.OrderEntry.CustomerDisplay.SocketCustomerDisplayManager(configuration, container, events))
                {
                    // A Subject does not replay earlier values, so the configuration has to be
                    // pushed after the manager has been built and subscribed.
                    configuration.OnNext(Renrotec.DAL.Configuration.OrderEntryConfiguration.Instance);
                    // A DeviceTransfer event from the till's device id with a StartOrder payload
                    // starts an order on the till, whose display is the LED display.
                    events.OnNext(new RenrotecEventArgs(deviceId, new RenrotecMessage
                    {
                        Event = RenrotecEvent.DeviceTransfer,
                        Payload = "<RenrotecMessage><Payload><Source><StartOrder/></Source></Payload></RenrotecMessage>"
                    }));

                    // AcceptTcpClient blocks until the manager connects to the display's port, and
                    // that connection is what the test reads from.
                    using (var connection = peer.AcceptTcpClient())
                    {
                        var stream = connection.GetStream();
                        stream.ReadTimeout = 10000;
                        use(configuration, stream);
                    }
                }
            }
            finally
            {
                // The finally block frees the listener's port and takes the display and the till
                // back out of the shared cache, even when an assertion fails.
                peer.Stop();
                cache.CustomerDisplays.Remove(display);
                cache.Devices.Remove(till);
            }
        }
    }
}
