/*
 * Plays whole till sessions against the running program by posting hand-built JSON to its service
 * operations and asserting on the raw answers. OpenCheckWithTwoBurgers registers the counter
 * device, attaches it to a bar seat, creates a check and puts a two-burger item on it. It returns
 * the session, check and item ids that later posts reuse. PayByCard and PayByGiftCard post
 * payments on such a check, and PrintedOnTheCounter captures the printer output that a call
 * produces. Post fails a test on any non-200 or empty answer; calls expected to be refused go
 * through the fixture's own Post so their bodies can be checked.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The counter till of the configured site on the running program: it registers, opens a check at a bar seat, puts
    /// two burgers on it, pays it by card through the gateway stand-in (Paygateway inside the program, PPI's Paymover
    /// ping answered by the site's test listener) and prints its receipt, each step through the services' JSON endpoints.
    /// </summary>
    [Collection("RunningProgram")]
    public class RunningProgramOrderTests
    {
        /// <summary>
        /// Static, so the rotation continues across test instances. With three bar seats, counter
        /// values 1, 2, 3 and 4 pick seats 1, 2, 0 and 1.
        /// </summary>
        private static int _seats;
        private readonly RunningWebServices _program;

        public RunningProgramOrderTests(RunningWebServices program)
        {
            _program = program;
        }

        private string Post(string service, string operation, string body)
        {
            var (status, answer) = _program.Post(service, operation, body);
            // The failure message carries the service, operation, status and body, so a refused
            // step shows what the program answered.
            Assert.True(status == 200 && answer != "", service + "." + operation + ": " + status + " " + answer);
            return answer;
        }

        /// <summary>
        /// Takes name/value pairs and quotes strings and Guids. Other values are written with
        /// ToString in lower case, so Json("n", 2, "f", false) gives {"n":2,"f":false}. Values are
        /// not escaped, decimals follow the current culture's ToString, and an odd trailing name is
        /// dropped because the pair count is Length / 2.
        /// </summary>
        private static string Json(params object[] nameValues)
        {
            return "{" + string.Join(",", Enumerable.Range(0, nameValues.Length / 2).Select(i => "\"" + nameValues[2 * i] + "\":" +
                (nameValues[2 * i + 1] is string || nameValues[2 * i + 1] is Guid ? "\"" + nameValues[2 * i + 1] + "\"" : nameValues[2 * i + 1].ToString().ToLowerInvariant()))) + "}";
        }

        private sealed class OpenedCheck
        {
            public Guid Session, Check, Item;
        }

        /// <summary>
        /// The till registers, opens a session at a free bar seat and a check on it, orders two burgers (8.00 each) and
        /// puts them on the check, sending them to the kitchen when asked.
        /// </summary>
        private OpenedCheck OpenCheckWithTwoBurgers(bool submitToKitchen = false)
        {
            var counter = ConfiguredSite.CounterId;
            Post("ConfigurationService", "RegisterDeviceById2", Json("registrationId", ConfiguredSite.CounterRegistrationId));
            // Interlocked.Increment gives each call its own counter value, and the modulo keeps
            // the index within the seat array.
            var seat = ConfiguredSite.BarSeats[Interlocked.Increment(ref _seats) % ConfiguredSite.BarSeats.Length];
            // Attaching with an empty session id opens a session, and the first 36-character run
            // of hex digits and dashes in the answer is taken as its id.
            var attached = Post("LocationService", "AttachToLocation", Json("sessionId", Guid.Empty, "deviceId", counter, "locationId", seat, "userId", ConfiguredSite.ServerUserId));
            var check = new OpenedCheck { Session = Guid.Parse(Regex.Match(attached, "[0-9a-f-]{36}").Value), Check = Guid.NewGuid(), Item = Guid.NewGuid() };
            Assert.Equal("true", Post("OrderService", "CreateCheck", Json("sessionId", check.Session, "deviceId", counter, "checkId", check.Check, "userId", ConfiguredSite.ServerUserId)));
            // One order item with quantity 2 at 8.00; the item type goes as the integer value of
            // the enum.
            Post("OrderService", "AddItems", "{\"sessionId\":\"" + check.Session + "\",\"deviceId\":\"" + counter + "\",\"addItems\":[{\"OrderItemId\":\"" + check.Item + "\",\"MenuItemId\":\"" + ConfiguredSite.BurgerId + "\",\"DisplayName\":\"Burger\",\"MenuItemType\":" + (int)Renrotec.DAL.DTO.MenuItemType.Standard + ",\"Price\":8.00,\"Quantity\":2}]}");
            // bool.ToString gives "True", so the flag is lowered to the JSON literal.
            Post("OrderService", "AddItemsToCheckAndSubmit2", "{\"sessionId\":\"" + check.Session + "\",\"deviceId\":\"" + counter + "\",\"checkId\":\"" + check.Check + "\",\"purchasedItemIds\":[\"" + check.Item + "\"],\"type\":1,\"priority\":0,\"guestName\":\"Ann\",\"userId\":\"" + ConfiguredSite.ServerUserId + "\",\"submitToKitchen\":" + submitToKitchen.ToString().ToLowerInvariant() + "}");
            return check;
        }

        private string PayByCard(OpenedCheck check, string cardNumber, decimal amount)
        {
            // Payment type 1 with a random payment number between 1 and 999999 and a keyed card
            // expiring 12/30. Going through Post, a non-200 answer fails the test, but a declined
            // card still comes back as a body.
            return Post("PaymentService", "ApplyPayment", "{\"paid\":{\"PaymentId\":\"" + Guid.NewGuid() + "\",\"PaymentNumber\":" + new Random().Next(1, 1000000) + ",\"SessionId\":\"" + check.Session + "\",\"CheckId\":\"" + check.Check +
                "\",\"DeviceId\":\"" + ConfiguredSite.CounterId + "\",\"UserId\":\"" + ConfiguredSite.ServerUserId + "\",\"PaymentType\":1,\"Amount\":" + amount +
                ",\"CardDetails\":{\"CardNumber\":\"" + cardNumber + "\",\"EnteredHow\":1,\"ExpirationMonth\":\"12\",\"ExpirationYear\":\"30\"}}}");
        }

        /// <summary>A gift card payment, the card swiped: the gateway stand-in reads its number from track 2.</summary>
        private (int Status, string Body) PayByGiftCard(OpenedCheck check, string cardNumber, decimal amount)
        {
            // Payment type 3 with a track-2 string built from the card number and the expiry 3012.
            // It returns status and body unchecked, because some callers expect a refusal.
            return _program.Post("PaymentService", "ApplyPayment", "{\"paid\":{\"PaymentId\":\"" + Guid.NewGuid() + "\",\"PaymentNumber\":" + new Random().Next(1, 1000000) + ",\"SessionId\":\"" + check.Session + "\",\"CheckId\":\"" + check.Check +
                "\",\"DeviceId\":\"" + ConfiguredSite.CounterId + "\",\"UserId\":\"" + ConfiguredSite.ServerUserId + "\",\"PaymentType\":3,\"Amount\":" + amount +
                ",\"CardDetails\":{\"PayCardType\":3,\"CardNumber\":\"" + cardNumber + "\",\"EnteredHow\":1,\"Expiration\":\"3012\",\"CardSwipeInfo\":{\"EncryptedTrack2\":\";" + cardNumber + "=3012?\"}}}}");
        }

        /// <summary>What <paramref name="print"/> prints on the till's printer, the CUPS queue "Kitchen" whose device is a file (see .ci/run).</summary>
        internal static string PrintedOnTheCounter(Action print)
        {
            var queueFile = "/" + new System.Printing.PrintServer().GetPrintQueue("Kitchen").QueuePort.Name.Replace("file:", "").TrimStart('/');
            // Deleting the old output first means only what this print writes is read.
            File.Delete(queueFile);
            print();
            // Polls every 100 ms for at most 300 rounds (30 seconds) until the file exists and
            // holds the %%EOF end marker. If it never appears, the read below throws
            // FileNotFoundException.
            for (var waited = 0; waited < 300 && !(File.Exists(queueFile) && File.ReadAllText(queueFile).Contains("%%EOF")); waited++)
                Thread.Sleep(100);
            // Collects the contents of the parenthesised string literals in the print file,
            // allowing backslash escapes, and joins them without separators.
            return string.Concat(Regex.Matches(File.ReadAllText(queueFile), @"\(((?:[^)\\]|\\.)*)\)").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void OrderService_PutsTheOrderedItemsOnTheCheck()
        {
            var check = OpenCheckWithTwoBurgers();

            // Two burgers at 8.00 make 16.00, and the balance due comes back as 17.60, 1.60 above
            // the items.
            Assert.Equal("17.60", Post("OrderService", "GetCheckBalanceDue", Json("sessionId", check.Session, "checkId", check.Check)));
            var checks = Post("PaymentService", "RequestChecks", Json("sessionId", check.Session, "deviceId", ConfiguredSite.CounterId));
            Assert.Contains("\"CheckId\":\"" + check.Check + "\"", checks);
            Assert.Contains("\"DisplayName\":\"Burger\"", checks);
        }

        [Fact]
        public void PaymentService_PaysTheCheckByCardThroughTheGateway_AndPrintsItsReceipt()
        {
            var check = OpenCheckWithTwoBurgers();

            var paid = PayByCard(check, "4111111111111111", 17.60m);

            Assert.Contains("\"ApprovedAmount\":17.60", paid);
            Assert.Contains("\"CardNumberDisplay\":\"************1111\"", paid);
            Assert.Contains("\"Succeeded\":true", paid);

            // The receipt request runs inside PrintedOnTheCounter, so its own assertion on the
            // answer runs before the printed file is collected.
            var shown = PrintedOnTheCounter(() => Assert.Equal("{\"RequestPrintedOrderReceiptResult\":true}", Post("PaymentService", "RequestPrintedOrderReceipt", Json("sessionId", check.Session, "deviceId", ConfiguredSite.CounterId, "checkId", check.Check,
                "includeSuspenseItems", false, "includeBalanceDue", true, "includePaymentAmount", true, "paymentAmount", 17.60m, "languageId", Guid.Empty))));
            Assert.Contains("Burger", shown);
            Assert.Contains("CreditCard", shown);
            // Because the printed strings are joined without separators, up to four characters may
            // sit between the label and the amount.
            Assert.Matches(@"BalanceDue.{0,4}0\.00", shown);

            // Paid in full, the check closes with its session.
            Assert.Equal("0.00", Post("OrderService", "GetCheckBalanceDue", Json("sessionId", check.Session, "checkId", check.Check)));
            Assert.Contains("true", Post("SessionService", "FinalizeActiveSession", Json("sessionId", check.Session, "deviceId", ConfiguredSite.CounterId, "userId", ConfiguredSite.ServerUserId)));
            Assert.DoesNotContain(check.Check.ToString(), Post("OrderService", "GetOpenChecks", "{}"));
        }

        [Fact]
        public void PaymentService_PaysACheckByGiftCard_AndRefusesASecondRedemptionOnIt()
        {
            // The card is sold at the till first: activated with 50.00 on a check of its own.
            var card = "6006" + new Random().Next(10000000, 99999999) + "0000";
            var sale = OpenCheckWithTwoBurgers();
            // The card is activated for 50.00 as an item on a separate sale check, before the
            // check it pays is opened.
            Post("OrderService", "AddGiftCardItemsToCheckAndActivate", "{\"sessionId\":\"" + sale.Session + "\",\"deviceId\":\"" + ConfiguredSite.CounterId + "\",\"checkId\":\"" + sale.Check + "\",\"userId\":\"" + ConfiguredSite.ServerUserId +
                "\",\"items\":[{\"OrderItemId\":\"" + Guid.NewGuid() + "\",\"MenuItemId\":\"" + ConfiguredSite.BurgerId + "\",\"DisplayName\":\"Gift card\",\"MenuItemType\":" + (int)Renrotec.DAL.DTO.MenuItemType.ActivateGiftCard +
                ",\"Price\":50.00,\"Quantity\":1,\"GiftCardTransaction\":{\"RequestedAmount\":50.00,\"GiftCardInfo\":{\"CardNumber\":\"" + card + "\",\"EnteredHow\":1,\"CardSwipeInfo\":{\"EncryptedTrack2\":\";" + card + "=3012?\"}}}}]}");
            var check = OpenCheckWithTwoBurgers();

            // The first payment of 17.60 takes the second check's balance to 0.00.
            Assert.Contains("\"Succeeded\":true", PayByGiftCard(check, card, 17.60m).Body);

            Assert.Equal("0.00", Post("OrderService", "GetCheckBalanceDue", Json("sessionId", check.Session, "checkId", check.Check)));
            // The same payment again on the now fully paid check must not come back as succeeded.
            Assert.DoesNotContain("\"Succeeded\":true", PayByGiftCard(check, card, 17.60m).Body);
        }

        [Fact]
        public void OrderService_ActivatesNoCardOfABatchWhoseSecondCardLacksItsData()
        {
            var card = "6006" + new Random().Next(10000000, 99999999) + "0000";
            var sale = OpenCheckWithTwoBurgers();
            // Builds one gift card item whose GiftCardTransaction gets info appended after its
            // requested amount; an empty string leaves only the amount.
            Func<string, string> giftCardItem = info => "{\"OrderItemId\":\"" + Guid.NewGuid() + "\",\"MenuItemId\":\"" + ConfiguredSite.BurgerId + "\",\"DisplayName\":\"Gift card\",\"MenuItemType\":" +
                (int)Renrotec.DAL.DTO.MenuItemType.ActivateGiftCard + ",\"Price\":50.00,\"Quantity\":1,\"GiftCardTransaction\":{\"RequestedAmount\":50.00" + info + "}}";
            // The batch's first item carries the card's data and the second carries none. The
            // answer is not checked; the payment below shows the outcome.
            _program.Post("OrderService", "AddGiftCardItemsToCheckAndActivate", "{\"sessionId\":\"" + sale.Session + "\",\"deviceId\":\"" + ConfiguredSite.CounterId + "\",\"checkId\":\"" + sale.Check + "\",\"userId\":\"" + ConfiguredSite.ServerUserId +
                "\",\"items\":[" + giftCardItem(",\"GiftCardInfo\":{\"CardNumber\":\"" + card + "\",\"EnteredHow\":1,\"CardSwipeInfo\":{\"EncryptedTrack2\":\";" + card + "=3012?\"}}") + "," + giftCardItem("") + "]}");

            // A 5.00 payment with the first card on a new check must not succeed, meaning that
            // card was not activated either.
            Assert.DoesNotContain("\"Succeeded\":true", PayByGiftCard(OpenCheckWithTwoBurgers(), card, 5.00m).Body);
        }

        [Fact]
        public void OrderService_VoidsAnItemAlreadySentToTheKitchen()
        {
            // The items go to the kitchen before the void.
            var check = OpenCheckWithTwoBurgers(submitToKitchen: true);

            // One adjustment on the check's only order item, using the configured void reason.
            var voided = Post("OrderService", "AddOrderItemAdjustments", "{\"sessionId\":\"" + check.Session + "\",\"deviceId\":\"" + ConfiguredSite.CounterId + "\",\"adjustment\":[{\"AdjustmentId\":\"" + Guid.NewGuid() +
                "\",\"CheckId\":\"" + check.Check + "\",\"OrderItemId\":\"" + check.Item + "\",\"AdjustmentReasonId\":\"" + ConfiguredSite.VoidReasonId + "\",\"UserId\":\"" + ConfiguredSite.ServerUserId + "\"}]}");

            Assert.Contains("\"AdjustmentReasonDescription\":\"Wrong item\"", voided);
            // Voiding the quantity-two item leaves nothing due on the check.
            Assert.Equal("0.00", Post("OrderService", "GetCheckBalanceDue", Json("sessionId", check.Session, "checkId", check.Check)));
        }

        [Fact]
        public void PaymentService_ReportsTheDaysCardSale_AndAdminServicePrintsTheServersCashout()
        {
            var check = OpenCheckWithTwoBurgers();
            // The payment id is read from the payment answer, so the daily list can be searched
            // for it.
            var paymentId = Regex.Match(PayByCard(check, "4111111111111111", 16.00m), "\"PaymentId\":\"([0-9a-f-]{36})\"").Groups[1].Value;

            var daily = Post("PaymentService", "GetCurrentDailyPayments", Json("sessionId", check.Session, "deviceId", ConfiguredSite.CounterId));
            Assert.Contains("\"PaymentId\":\"" + paymentId + "\"", daily);
            // Prints the server's cashout for the current day on the counter's printer and checks
            // the server's name in the output.
            var shown = PrintedOnTheCounter(() => Assert.Equal("{\"PrintCurrentDayServerCashoutResult\":true}", Post("AdminService", "PrintCurrentDayServerCashout", Json("deviceId", ConfiguredSite.CounterId, "userId", ConfiguredSite.ServerUserId))));
            Assert.Contains("Sam Server", shown);
        }

        [Fact]
        public void PaymentService_AnswersANoSaleAsDone()
        {
            var check = OpenCheckWithTwoBurgers();

            Assert.Equal("{\"NoSaleResult\":true}", Post("PaymentService", "NoSale", Json("sessionId", check.Session, "deviceId", ConfiguredSite.CounterId)));
        }

        [Fact]
        public void PaymentService_AdjustsTheTipOfACardPayment_AndRefundsPartOfIt()
        {
            var check = OpenCheckWithTwoBurgers();
            var paymentId = Regex.Match(PayByCard(check, "4111111111111111", 16.00m), "\"PaymentId\":\"([0-9a-f-]{36})\"").Groups[1].Value;
            // Each request gets a new payment id, names the card payment as its parent and carries
            // the given amounts.
            Func<string, string> onThePayment = amounts => "{\"request\":{\"PaymentId\":\"" + Guid.NewGuid() + "\",\"ParentPaymentId\":\"" + paymentId + "\",\"SessionId\":\"" + check.Session + "\",\"CheckId\":\"" + check.Check +
                "\",\"DeviceId\":\"" + ConfiguredSite.CounterId + "\",\"UserId\":\"" + ConfiguredSite.ServerUserId + "\",\"PaymentType\":1," + amounts + "}}";

            var adjusted = Post("PaymentService", "AdjustPayment", onThePayment("\"TipAmount\":3.00"));
            Assert.Contains("\"Succeeded\":true", adjusted);
            // 16.00 paid plus a 3.00 tip gives an approved amount of 19.00.
            Assert.Contains("\"ApprovedAmount\":19.00", adjusted);
            // A refund is sent as a negative amount on the same parent payment.
            Assert.Contains("\"Succeeded\":true", Post("PaymentService", "RefundPayment", onThePayment("\"Amount\":-5.00")));
        }

        [Fact]
        public void PaymentService_CapturesADueBillAsASale()
        {
            var check = OpenCheckWithTwoBurgers();
            var parent = Guid.NewGuid();
            var capture = Guid.NewGuid();
            // Builds a payment of type 5 using the configured due bill option for 17.60, with
            // extra fields appended inside the object.
            Func<Guid, string, string> dueBill = (id, more) => "{\"PaymentId\":\"" + id + "\",\"PaymentNumber\":" + new Random().Next(1, 1000000) + ",\"SessionId\":\"" + check.Session + "\",\"CheckId\":\"" + check.Check +
                "\",\"DeviceId\":\"" + ConfiguredSite.CounterId + "\",\"UserId\":\"" + ConfiguredSite.ServerUserId + "\",\"PaymentType\":5,\"PaymentOptionId\":\"" + ConfiguredSite.DueBillOptionId + "\",\"Amount\":17.60" + more + "}";
            // The due bill is first added as a pending payment, the parent the capture then refers
            // to.
            Assert.Equal("{\"AddPendingPaymentResult\":true}", Post("PaymentService", "AddPendingPayment", "{\"payments\":[" + dueBill(parent, "") + "]}"));

            // The capture gets its own id and points to the pending payment through
            // ParentPaymentId.
            Assert.Contains("\"Succeeded\":true", Post("PaymentService", "CapturePayment", "{\"request\":" + dueBill(capture, ",\"ParentPaymentId\":\"" + parent + "\"") + "}"));

            // Applied payments are flattened across every returned check, and Single requires
            // exactly one with the capture's id.
            var captured = Newtonsoft.Json.Linq.JObject.Parse(Post("PaymentService", "RequestChecks", Json("sessionId", check.Session, "deviceId", ConfiguredSite.CounterId)))["RequestChecksResult"]
                .SelectMany(c => c["AppliedPayments"]).Single(p => (string)p["PaymentId"] == capture.ToString());
            Assert.Equal((int)Renrotec.DAL.DTO.Payments.TransactionType.Sale, (int)captured["TransactionType"]);
        }

        [Fact]
        public void PaymentService_RefusesACardTheGatewayDeclines()
        {
            var check = OpenCheckWithTwoBurgers();

            // This card number differs from the approved one only in its last digit; the gateway's
            // refusal must come back as Succeeded false.
            var declined = PayByCard(check, "4111111111111112", 16.00m);

            Assert.Contains("\"Succeeded\":false", declined);
        }
    }
}
