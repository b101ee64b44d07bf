/*
 * Talks to a PAX payment device over plain HTTP on a configured host and port. Each request object
 * is serialized by one shared PaxMessageFormatter, Base64-encoded into the query string of a GET
 * URI, and sent through the injected HttpClient; transaction and input calls then deserialize the
 * returned bytes into a typed response. Building any URI first runs a TCP connection probe, so
 * every request fails fast with the same generic exception when the device cannot be reached.
 * Customer-display calls ignore the body and check only the HTTP status, while deserialization
 * failures are logged and replaced by a generic retry message.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Renrotec.Common.Utils;
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;
using log4net;
using System.Linq;
using System.Diagnostics;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    public class PaxClient
    {
        private readonly HttpClient _client;
        private readonly string _host;
        private readonly int _port;

        public const string ResponseCodeOK = "000000";

        private static readonly ILog Log = LogManager.GetLogger("PAX");
        /// <summary>
        /// One formatter instance serves both directions: CreateUriFromRequestBody serializes with
        /// it and DeserializeResponse parses with it.
        /// </summary>
        private readonly PaxMessageFormatter _formatter = new PaxMessageFormatter();

        /// <summary>
        /// The HttpClient comes from the caller and is never disposed here. The host and port are
        /// used both for the TCP probe and for every request URI.
        /// </summary>
        public PaxClient(HttpClient httpClient, string host, int port)
        {
            _client = httpClient;
            _host = host;
            _port = port;
        }

        /// <summary>
        /// Opens a throwaway TcpClient and waits at most PaxInitializationTimeoutInMilliseconds for
        /// the connect. A successful connect returns at once, and the using block closes the
        /// socket. A timeout throws inside the try, and a refused connect surfaces from Wait, so
        /// both reach the catch. They leave as a new exception with the same message and the
        /// original as InnerException.
        /// </summary>
        public virtual void CheckDeviceConnectionWithThrow()
        {
            try
            {
                using (var cts = new CancellationTokenSource(ApplicationSettings.PaxInitializationTimeoutInMilliseconds))
                using (var client = new TcpClient())
                    if (client.ConnectAsync(_host, _port).Wait(ApplicationSettings.PaxInitializationTimeoutInMilliseconds))
                        return;

                throw new Exception($"Unable to connect to payment device. Check the device or try another device to complete payment.");
            }
            catch (Exception ex)
            {
                throw new Exception($"Unable to connect to payment device. Check the device or try another device to complete payment.", ex);
            }
        }

        /// <summary>
        /// Sends an InitializeRequest and reads the reply bytes without parsing them, so only the
        /// connection probe or an HttpClient failure can make this throw.
        /// </summary>
        public virtual async Task InitializeDeviceAsync()
        {
            var uri = CreateUriFromRequestBody(new InitializeRequest());

            var rawResponseBody = await (await _client.GetAsync(uri).ConfigureAwait(false)).Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The payment argument is passed only to PAXLogging alongside the parsed response; it does
        /// not change the request that is sent.
        /// </summary>
        public virtual async Task<DoCreditResponse> DoCreditTransaction(DoCreditRequest doCreditRequest, DAL.DTO.Payments.Payment payment)
        {
            var uri = CreateUriFromRequestBody(doCreditRequest);

            var rawResponseBody = await (await _client.GetAsync(uri).ConfigureAwait(false)).Content.ReadAsByteArrayAsync().ConfigureAwait(false);

            DoCreditResponse doCreditResponse = DeserializeResponse<DoCreditResponse>(rawResponseBody);

            PAXLogging.LogDoCreditResponse(doCreditResponse, payment);
            return doCreditResponse;
        }

        public virtual async Task<DoGiftResponse> DoGiftTransactionAsync(DoGiftRequest doGiftRequest)
        {
            var uri = CreateUriFromRequestBody(doGiftRequest);

            var rawResponseBody = await (await _client.GetAsync(uri).ConfigureAwait(false)).Content.ReadAsByteArrayAsync().ConfigureAwait(false);

            return DeserializeResponse<DoGiftResponse>(rawResponseBody);
        }

        public virtual async Task<ResponseTransactionDetail> RequestTransactionDetailAsync(RequestTransactionDetail transactionDetailRequest)
        {
            var uri = CreateUriFromRequestBody(transactionDetailRequest);
            var rawResponseBody = await (await _client.GetAsync(uri).ConfigureAwait(false)).Content.ReadAsByteArrayAsync().ConfigureAwait(false);

            return DeserializeResponse<ResponseTransactionDetail>(rawResponseBody);
        }

        public virtual async Task<InputAccountResponse> InputAccountAsync(InputAccountRequest inputAccountRequest)
        {
            Uri uri = CreateUriFromRequestBody(inputAccountRequest);
            var rawResponseBody = await (await _client.GetAsync(uri).ConfigureAwait(false)).Content.ReadAsByteArrayAsync().ConfigureAwait(false);

            return DeserializeResponse<InputAccountResponse>(rawResponseBody);
        }

        public virtual async Task<InputTextResponse> InputTextAsync(InputTextRequest inputAccountRequest)
        {
            Uri uri = CreateUriFromRequestBody(inputAccountRequest);
            var rawResponseBody = await (await _client.GetAsync(uri).ConfigureAwait(false)).Content.ReadAsByteArrayAsync().ConfigureAwait(false);

            return DeserializeResponse<InputTextResponse>(rawResponseBody);
        }

        public virtual async Task<InputTipResponse> InputTipAsync(InputTipRequest inputTipRequest)
        {
            Uri uri = CreateUriFromRequestBody(inputTipRequest);
            var rawResponseBody = await (await _client.GetAsync(uri).ConfigureAwait(false)).Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            return DeserializeResponse<InputTipResponse>(rawResponseBody);
        }

        /// <summary>
        /// Returns true on a 2xx status and otherwise throws with the reason phrase, so it never
        /// returns false, and the response body is not read. The three display methods below follow
        /// the same pattern.
        /// </summary>
        public virtual async Task<bool> ShowItem(CustomerDisplay.ShowItemRequest showItemRequest)
        {
            Uri uri = CreateUriFromRequestBody(showItemRequest);
            var response = await _client.GetAsync(uri).ConfigureAwait(false);
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            else
            {
                throw new Exception(response.ReasonPhrase);
            }
        }

        public virtual async Task<bool> ShowMessage(CustomerDisplay.ShowMessageRequest showMessageRequest)
        {
            Uri uri = CreateUriFromRequestBody(showMessageRequest);
            var response = await _client.GetAsync(uri).ConfigureAwait(false);
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            else
            {
                throw new Exception(response.ReasonPhrase);
            }
        }
        public virtual async Task<bool> ClearMessage(CustomerDisplay.ClearMessageRequest clearMessageRequest)
        {
            Uri uri = CreateUriFromRequestBody(clearMessageRequest);
            var response = await _client.GetAsync(uri).ConfigureAwait(false);
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            else
            {
                throw new Exception(response.ReasonPhrase);
            }
        }
        public virtual async Task<bool> CancelMessage(CustomerDisplay.CancelMessageRequest cancelMessageRequest)
        {
            Uri uri = CreateUriFromRequestBody(cancelMessageRequest);
            var response = await _client.GetAsync(uri).ConfigureAwait(false);
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            else
            {
                throw new Exception(response.ReasonPhrase);
            }
        }

        private Uri CreateUriFromRequestBody(object request)
        {
            CheckDeviceConnectionWithThrow();
            using (var stream = new MemoryStream())
            {
                _formatter.Serialize(stream, request);

                var rawRequestBody = stream.ToArray();
                var requestBody = Convert.ToBase64String(rawRequestBody);
                // Both debug lines log the outgoing request: first the raw bytes as a
                // comma-separated decimal list, then the exact query string.
                Log.Debug($"RAW  >> [{string.Join(",", rawRequestBody)}]");
                Log.Debug($"QUERY>> {requestBody}");

                return new UriBuilder()
                {
                    Scheme = "http",
                    Host = _host,
                    Port = _port,
                    Query = requestBody
                }.Uri;
            }
        }

        /// <summary>
        /// T must have a parameterless constructor. Raw reply bytes are logged first. A
        /// SerializationException and any other exception are both logged and replaced by the same
        /// generic message with no InnerException, so callers cannot tell the failure kinds apart;
        /// the detail survives only in the log.
        /// </summary>
        private T DeserializeResponse<T>(byte[] response) where T : new()
        {
            try
            {
                Log.Debug($"RAW  << [{string.Join(",", response)}]");
                return _formatter.Deserialize<T>(response);
            }
            catch (SerializationException ex)
            {
                Log.Error($"PAX Deserialization Exception: Raw Body: {ex.Message}\r\n{response}");
                var serializationResponseException = new Exception("Fatal Exception. Please retry transaction. Contact Order Entry Support for details.");
                throw serializationResponseException;
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
                var notSerializationResponseException = new Exception("Fatal Exception. Please retry transaction. Contact Order Entry Support for details.");
                throw notSerializationResponseException;
            }
        }

    }
}
