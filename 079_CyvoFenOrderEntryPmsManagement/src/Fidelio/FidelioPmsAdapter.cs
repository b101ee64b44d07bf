/*
 * Connects to a Fidelio PMS over one TCP client and turns guest inquiries, room-charge postings
 * and voids into request/response exchanges. Each public call serializes a request and registers
 * it in a pending table under its request number. It then writes the request and awaits the
 * request's own completion source. A background worker thread, started by RefreshSettings,
 * connects, reads frames, deserializes each response and hands it to the pending request with the
 * same number. On a read error it drops the connection and cancels every waiting request. When the
 * alternate-name setting is on, results are enriched with passenger data from a second connection.
 */
using CyvoFen.OrderEntry.PmsManagement.Fidelio.Dto;
using CyvoFen.OrderEntry.PmsManagement.Fidelio.FidelioCruise;
using Renrotec.CacheManagement;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Payments;
using CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.SessionManagement;
using log4net;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio
{
    public sealed class FidelioPmsAdapter:IPmsAdapter,IDisposable
    {
        /// <summary>
        /// Delay in milliseconds before each reconnect attempt after the first, so an unreachable
        /// host is retried about every two seconds instead of in a tight loop.
        /// </summary>
        private const int RECONNECTION_TIMEOUT = 2000;

        private static readonly ILog Log = LogManager.GetLogger("Fidelio");

        /// <summary>
        /// Shared by all instances and incremented atomically, so successive worker threads are
        /// named "Fidelio #1", "Fidelio #2" and so on.
        /// </summary>
        private static int _workerThreadNumber = 0;

        private readonly ICacheManager _cacheManager;
        private readonly IPrintEngineManager _printEngineManager;
        private readonly ISessionManager _sessionManager;

        private Thread _workerThread;
        private CyvoFen.OrderEntry.PmsManagement.Fidelio.Dto.FidelioSettings _fidelioSettings;
        private CyvoFen.OrderEntry.PmsManagement.Fidelio.FidelioCruise.FCWSConnection fcws;
        /// <summary>
        /// Requests awaiting a response, keyed by request number. SendMessageAsync adds an entry
        /// before writing, and the worker removes it when the matching response arrives. A number
        /// already present makes the send fail.
        /// </summary>
        private readonly ConcurrentDictionary<string, IFidelioRequest> _requestTasks = new ConcurrentDictionary<string, IFidelioRequest>();
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        private IRemoteCommunicator _client;
        private bool _disposed;
        /// <summary>
        /// Set once by the worker after its first successful connect and never reset. Senders await
        /// it only while the client reports itself disconnected, so after a later drop they do not
        /// wait here.
        /// </summary>
        private TaskCompletionSource<bool> _initialConnectionTaskSource = new TaskCompletionSource<bool>();

        public FidelioPmsAdapter(IRemoteCommunicator client, ICacheManager cacheManager, IPrintEngineManager printEngineManager, ISessionManager sessionManager)
        {
            _client = client;
            _cacheManager = cacheManager;
            _printEngineManager = printEngineManager;
            _sessionManager = sessionManager;
        }

        /// <summary>
        /// The first call starts the worker, which reads host and port from these settings. Later
        /// calls close the current client, so the worker finds it disconnected and reconnects with
        /// the new settings. The alternate-name connection is set up again on every call while that
        /// option is on.
        /// </summary>
        public void RefreshSettings(CyvoFen.OrderEntry.PmsManagement.Fidelio.Dto.FidelioSettings fidelioSettings)
        {
            _fidelioSettings = fidelioSettings;

            if (_workerThread == null)
            {
                _workerThread = new Thread(ReceiveData);
                _workerThread.Name = string.Format("Fidelio #{0}", Interlocked.Increment(ref _workerThreadNumber));
                _workerThread.Start();
            }
            else
            {
                _client.Close();
            }

            if (_fidelioSettings.FidelioUseAltName)
            {
                fcws = FCWSConnection.GetFCWSConnector();
                fcws.InitializeConnection(_fidelioSettings);
            }
        }

        public async Task<Resident> InquireByCardNumberAsync(string deviceName, string cardNumber)
        {

            // In test mode the card number is swapped through the configured test mapping before
            // it is sent.
            if (ApplicationSettings.TestModeForFidelio)
            {
                cardNumber = GetMappedTestAccount(cardNumber);
            }
            var message = InquireMessage.CreateCardInquire(Guid.NewGuid().ToString(), deviceName, cardNumber, AccountStatus.CheckedIn);

            await SendMessageAsync(message).ConfigureAwait(false);
            // The previous await only writes the request. This one waits until the worker
            // completes the request with its response, or cancels it when the connection fails.
            var response = await message.TaskCompletionSource.Task.ConfigureAwait(false);

            // Only the first returned account is used, and First throws if the response has no
            // accounts.
            Resident occupant = FidelioMapper.Instance.Map<PassengerAccount, Resident>(response.Accounts.First());


            if (_fidelioSettings.FidelioUseAltName)
            {
                var passengers = await fcws.SearchPassengerById(occupant.AccountId);
                if (passengers.Count > 0)
                {
                    AppendFCWSDetails(occupant, passengers, false);
                    // The alternate name goes onto the last name: for example, last name "A" with
                    // alternate name "B" becomes "A ( B )". It is unchanged when the alternate
                    // name is empty.
                    occupant.LastName = occupant.AltName.Length > 0 ? String.Format("{0} ( {1} )", occupant.LastName, occupant.AltName) : occupant.LastName;
                }

            }
            SetDateOfBirthProperties(occupant);

            return occupant;
        }

        /// <summary>
        /// The mapping text is a ';'-separated list of "from_to" pairs, so "111_222;333_444" maps
        /// 111 to 222. Any malformed or duplicate entry throws inside the try. The exception is
        /// swallowed and the input is returned unchanged, which disables the whole mapping.
        /// Unmapped numbers also pass through unchanged.
        /// </summary>
        private string GetMappedTestAccount(string inputCardNumber)
        {
            
            var testAccount = ApplicationSettings.TestAccountMappingForFidelio;
            if (testAccount.Length > 0)
            {
                try
                {
                    Dictionary<string, string> mapping = new Dictionary<string, string>();


                    foreach (var account in testAccount.Split(';'))
                    {
                        var a = account.Split('_');
                        mapping.Add(a[0], a[1]);
                    }
                    if (mapping.ContainsKey(inputCardNumber))
                        return mapping[inputCardNumber];
                }
                catch { }

            }
            return inputCardNumber;
        }

        /// <summary>
        /// Copies the date of birth into separate day, month and year fields; a null occupant is
        /// skipped.
        /// </summary>
        private static void SetDateOfBirthProperties(Resident occupant)
        {
            if (occupant != null)
            {
                occupant.DateOfBirthDay = occupant.DateOfBirth.Day;
                occupant.DateOfBirthMonth = occupant.DateOfBirth.Month;
                occupant.DateOfBirthYear = occupant.DateOfBirth.Year;
            }
        }

        public async Task<IEnumerable<Resident>> InquireByRoomAsync(string deviceName, string roomNumber)
        {
            InquireMessage message;
            // Input made only of digits is sent as a cabin inquiry, and anything else as a
            // guest-name inquiry. An empty string counts as all digits, because All is true on an
            // empty sequence.
            if (roomNumber.All(char.IsDigit))
                message = InquireMessage.CreateCabinInquire(Guid.NewGuid().ToString(), deviceName, roomNumber, AccountStatus.CheckedIn);
            else
                message = InquireMessage.CreateGuestNameInquire(Guid.NewGuid().ToString(), deviceName, roomNumber, AccountStatus.CheckedIn);

            await SendMessageAsync(message).ConfigureAwait(false);
            var response = await message.TaskCompletionSource.Task.ConfigureAwait(false);

            IEnumerable<Resident> occupants = FidelioMapper.Instance.Map<IEnumerable<PassengerAccount>, IEnumerable<Resident>>(response.Accounts);

            List<FCWSPassenger> passengers = new List<FCWSPassenger>();
            if (_fidelioSettings.FidelioUseAltName)
            {
                // One passenger search with the same text serves every returned occupant.
                passengers = await fcws.SearchPassengers(roomNumber);
            }

            foreach (Resident occupant in occupants)
            {
                SetDateOfBirthProperties(occupant);

                if (_fidelioSettings.FidelioUseAltName && passengers.Count > 0)
                {
                    // Room inquiries put the alternate name on the first name, while card
                    // inquiries put it on the last name.
                    AppendFCWSDetails(occupant, passengers, true);
                }
            }

            return occupants;
        }

        /// <summary>
        /// Add FCWS details to a resident
        /// </summary>
        private void AppendFCWSDetails(Resident resident, List<FCWSPassenger> list,bool appendToFirstName)
        {
            // Matches on the string form of the passenger's account id. SingleOrDefault throws if
            // two passengers share an id and yields null if none match, in which case the resident
            // is left as it is.
            FCWSPassenger passenger = list
                .Where(s => s.AccountId.ToString().Equals(resident.AccountId)).SingleOrDefault();
            if (passenger != null)
            {
                string altName = passenger.GetAltGuestName();
                resident.AltName = altName;
                if (appendToFirstName)
                {
                    resident.FirstName = altName.Length > 0 ? String.Format("{0} ( {1} )", resident.FirstName, altName) : resident.FirstName;
                }
                resident.GuestImage = passenger.GuestImageString;
            }
        }

        /// <summary>
        /// The request number is the check number alone, or "check-payment" for tip adjustments and
        /// for checks that already have captured payments. For example, check 1205 with payment 3
        /// gives "1205-3", so later postings on the same check get distinct keys in the pending
        /// table.
        /// </summary>
        public async Task<RoomChargeResult> PostRoomChargeAsync(string deviceName, Check check, Payment payment, PaymentOption options)
        {
            // The later steps below change checkCopy and leave check itself untouched.
            Check checkCopy = check.DeepClone();
            string requestNumber = check.CheckNumber.ToString();
            if (payment.IsTipAdjustment() || check.HasCapturedPayments())
            {
                requestNumber += "-" + payment.PaymentNumber;
            }


            if (ApplicationSettings.TestModeForFidelio)
            {
                // This rewrites the card number on the caller's payment object itself, before the
                // builder reads it.
                var ccno=GetMappedTestAccount(payment.CardDetails.CardNumber);
                payment.CardDetails.CardNumber = ccno;

            }

            var message = new PostingMessage(requestNumber);

            PostingMessageBuilder builder = new PostingMessageBuilder(message, _cacheManager, _printEngineManager);
            builder.Build(deviceName, checkCopy, payment, options);
                 

            // Zeroing happens after Build, so only the receipt image and posting detail built
            // below see the zeroed values.
            if (payment.IsTipAdjustment())
            {
                // tip adjustment requests should always be empty except for the tip amount
                checkCopy.SetCheckValuesToZero();
            }
            if(payment.TransactionType == TransactionType.PartialVoid)
            {
                // A partial void takes the server id from the original check, overriding whatever
                // is on the copy.
                checkCopy.ServerId = check.ServerId;
            }


            builder.BuildReceiptImage(checkCopy, payment);
            builder.BuildPostingDetail(checkCopy);

            await SendMessageAsync(message).ConfigureAwait(false);
            var response = await message.TaskCompletionSource.Task.ConfigureAwait(false);

            return FidelioMapper.Instance.Map<PostingResponseMessage, RoomChargeResult>(response);
        }

        /// <summary>
        /// Decodes the base64 text after the first comma, such as the part after a
        /// "data:image/png;base64," prefix. With no comma, IndexOf returns -1 and the whole string
        /// is decoded. Invalid base64 throws, while bytes that are not an image give null.
        /// </summary>
        private Image LoadImage(string imageString)
        {
            byte[] bytes = Convert.FromBase64String(imageString.Substring(imageString.IndexOf(',') + 1));
            Image image = null;
            using (MemoryStream ms = new MemoryStream(bytes, 0, bytes.Length))
            {
                try
                {
                    image = Image.FromStream(ms);
                }
                catch (Exception ex)
                {
                    string s = ex.Message;
                }
            }
            return image;
        }

        public async Task<RoomChargeResult> VoidRoomChargeAsync(string deviceName, Check check, Payment payment, PaymentOption options)
        {
            Check checkCopy = check.DeepClone();
            // A void posts the check with its values negated. Its request number is always
            // "check-payment".
            checkCopy.NegateCheckValues();
            var message = new PostingMessage(string.Format("{0}-{1}", check.CheckNumber, payment.PaymentNumber));

            PostingMessageBuilder builder = new PostingMessageBuilder(message, _cacheManager, _printEngineManager);
            builder.Build(deviceName, checkCopy, payment, options);

            if (payment.IsTipAdjustment())
            {
                // tip adjustment requests should always be empty except for the tip amount
                checkCopy.SetCheckValuesToZero();
            }

            // Test mapping here is applied before the receipt image and posting detail are built.
            if(ApplicationSettings.TestModeForFidelio)
            {
                payment.CardDetails.CardNumber=GetMappedTestAccount(payment.CardDetails.CardNumber);
            }

            builder.BuildReceiptImage(checkCopy, payment);
            builder.BuildPostingDetail(checkCopy);

            await SendMessageAsync(message).ConfigureAwait(false);
            var response = await message.TaskCompletionSource.Task.ConfigureAwait(false);

            return FidelioMapper.Instance.Map<PostingResponseMessage, RoomChargeResult>(response);
        }

        private IFidelioResponse DeserializeMessage(byte[] msg)
        {
            using (var stream = new MemoryStream(msg))
            {
                var formatter = new FidelioFormatter();
                // Returns null when the decoded object is not a response; the worker logs this and
                // skips the frame.
                return formatter.Deserialize(stream) as IFidelioResponse;
            }
        }

        private async Task SendMessageAsync(IFidelioRequest message)
        {
            try
            {
                // wait until the connection is instantiated
                if (!_client.Connected)
                    await _initialConnectionTaskSource.Task.ConfigureAwait(false);

                using (MemoryStream stream = new MemoryStream())
                {
                    var formatter = new FidelioFormatter();
                    formatter.Serialize(stream, message);

                    var buffer = stream.ToArray();
                    // The request is registered before the write, so a response that arrives
                    // quickly still finds it.
                    if (!_requestTasks.TryAdd(message.RequestNumber, message))
                        throw new Exception("Can't add request");
                    LogRequest(buffer);

                    await _client.WriteAsync(buffer, 0, buffer.Length).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Every failure, including a duplicate request number or a write error, reaches
                // callers as a PmsException.
                throw new PmsException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Runs on the dedicated worker thread until cancellation. Each pass first makes sure the
        /// client is connected, then blocks reading one frame and dispatches it.
        /// </summary>
        public void ReceiveData()
        {
            Log.Info("**************************************************");
            Log.Info("*** New worker loop beginning");
            Log.Info("**************************************************");

            FidelioFrameReader frameReader = null;
            bool firstLoop = true;

            while (true)
            {
                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    _client.Dispose();
                    break;
                }

                if (!_client.Connected)
                {
                    try
                    {
                        // The first pass connects the client passed to the constructor. Later
                        // passes dispose the old client, replace it with a new connection and
                        // sleep before connecting.
                        if (firstLoop)
                        {
                            firstLoop = false;
                        }
                        else
                        {
                            _client.Dispose();
                            _client = _client.NewConnection();
                            Log.InfoFormat("Sleeping {0} ms before reconnecting", RECONNECTION_TIMEOUT);
                            Thread.Sleep(RECONNECTION_TIMEOUT);
                        }

                        Log.Info("Creating new TCP connection to Fidelio");
                        _client.Connect(_fidelioSettings.FidelioHostName, _fidelioSettings.FidelioPort);
                        frameReader = new FidelioFrameReader(_client);

                        _initialConnectionTaskSource.TrySetResult(true);
                        Log.Info("Connected");
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                        // A failed connect starts the loop again, so the next pass sleeps and
                        // retries.
                        continue;
                    }
                }

                try
                {
                    Log.Debug("Listening for incoming data");

                    // Blocks until a complete frame arrives.
                    var buffer = frameReader.ReadFrame();
                    LogResponse(buffer);

                    IFidelioResponse msg = DeserializeMessage(buffer);

                    if (msg == null)
                    {
                        Log.Warn("Failed to deserialize message");
                        continue;
                    }

                    IFidelioRequest request;
                    // A response with no matching pending request is dropped silently.
                    if (_requestTasks.TryRemove(msg.RequestNumber, out request))
                    {
                        // The entry is taken out of the pending table before handling.
                        request.Handle(msg);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    // Any read, decode or handling error disposes the client and fails all waiting
                    // requests, so callers get a cancellation instead of waiting forever.
                    _client.Dispose();
                    CancelPendingRequests();
                }
            }

            Log.Info("**************************************************");
            Log.Info("*** Worker loop exiting");
            Log.Info("**************************************************");
        }

        private void LogRequest(byte[] buffer)
        {
            Log.Debug("----------------------------------------");
            Log.InfoFormat("--- SENDING {0} BYTE MESSAGE", buffer.Length);
            foreach (string message in buffer.ToReadableFieldStrings())
            {
                Log.DebugFormat("--- {0}", message);
            }
        }

        private void LogResponse(byte[] buffer)
        {
            Log.Debug("++++++++++++++++++++++++++++++++++++++++");
            Log.InfoFormat("+++ RECEIVED {0} BYTE MESSAGE", buffer.Length);
            foreach (string message in buffer.ToReadableFieldStrings())
            {
                Log.DebugFormat("+++ {0}", message);
            }
        }

        /// <summary>
        /// Takes a snapshot of the pending requests and then clears the table. Each request is then
        /// cancelled, which ends its caller's await with a cancellation.
        /// </summary>
        private void CancelPendingRequests()
        {
            var values = _requestTasks.Values;
            _requestTasks.Clear();

            foreach (var task in values)
                task.TrySetCanceled();
        }

        #region IDisposable Members

        /// <summary>
        /// Repeated calls do nothing. Cancelling the token makes the worker exit at its next check,
        /// and any requests still waiting are cancelled here.
        /// </summary>
        public void Dispose()
        {
            // dispose managed state (managed objects).
            if (_disposed)
                return;

            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();

            CancelPendingRequests();
            _client.Dispose();

            _disposed = true;
        }

        #endregion
    }
}
