/*
 * Returns the web ordering transactions recorded for one day by reading a daily log file in which
 * each line is a serialized WebOrderingResponse. Both Handle paths choose the file the same way.
 * GetSelectedLogFileSuffix turns a date string into a year.month.day suffix, and ReadLogLine reads
 * the chosen file line by line. Handle(JToken) takes the date from the token, returns the array
 * and throws when the file is absent. Handle() takes the date from the constructor parameter and
 * reports every outcome inside a WOAPIResponse without throwing.
 */
using Renrotec.Common.Exceptions.Resources;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.Framework.Core.Logging;
using CyvoFen.Framework.Core.Serialization.Contracts;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Sites
{
    public class SiteTransactionLogHandler : IWebOrderHandler<WebOrderingResponse[]>
    {
        private const string HandlerType = @"sites/transactions";
        /// <summary>
        /// Produces a four-digit year, a two-digit month and a two-digit day, separated by dots.
        /// </summary>
        private const string DateTimeLogSuffixFormat = @"yyyy.MM.dd";

        /// <summary>
        /// Chosen at construction. It is the given path when that has non-whitespace text, and
        /// otherwise the directory supplied by the logger extension.
        /// </summary>
        private string _logDirectoryPath;
        private readonly ISerializer _serializer;
        /// <summary>
        /// An object whose ToString() supplies the date for Handle(). It stays null when none is
        /// passed, and today's UTC date is then used.
        /// </summary>
        private readonly object _parameter;

        public SiteTransactionLogHandler(ISerializer serializer, object paramter = null, string logDirectoryPath = null)
        {
            _serializer = serializer.ThrowIfNull(nameof(serializer));
            _logDirectoryPath = string.IsNullOrWhiteSpace(logDirectoryPath)
                                    ? this.Log().GetWebOrderingTransactionLogDirectory()
                                    : logDirectoryPath;
            if (paramter != null)
            {
                _parameter = paramter;
            }
        }

        public bool IsLoggable => false;

        public bool AuditLogEnabled => false;

        public string Type => HandlerType;

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WebOrderingResponse[] Handle(JToken token)
        {
            // Only the Date field of the posted WebOrderingOperations is read here.
            var transactionLog = token?.ToObject<WebOrderingOperations>();

            var logFileNameSuffix = GetSelectedLogFileSuffix(transactionLog.Date);
            var logFilePath = Path.Combine(_logDirectoryPath, $"WebOrderingTransactions.{logFileNameSuffix}.log");
            // On this path a missing file is an exception, whereas Handle() returns a failed
            // response instead.
            if (File.Exists(logFilePath))
            {
                // FileShare.ReadWrite lets the file open even while another handle is writing to
                // it.
                using (var logFile = new FileStream(logFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    return ReadLogLine(logFile);
                }
            }
            else
            {
                throw new InvalidOperationException(CommonResource.webordering_data_not_found);
            }
        }

        object IWebOrderHandler.Handle(JToken token)
            => Handle(token);

        private string GetSelectedLogFileSuffix(string trasnsactionLogDate)
        {
            // Parsing uses the current culture, so the same text can give different dates under
            // different regional settings. Null or unparsable input falls through to today.
            if (DateTime.TryParse(trasnsactionLogDate, CultureInfo.CurrentCulture, DateTimeStyles.AdjustToUniversal, out DateTime date))
            {
                // Dates carrying a zone or offset are shifted to UTC before formatting; plain dates
                // are used as given.
                return date.ToString(DateTimeLogSuffixFormat);
            }
            // The fallback is today's date in UTC, which near midnight can differ from the local
            // day.
            return DateTime.Now.ToUniversalTime().Date.ToString(DateTimeLogSuffixFormat);
        }

        /// <summary>
        /// Returns one entry for each line that deserializes. Lines that fail with
        /// JsonReaderException are logged and dropped, while any other exception leaves the method.
        /// An empty file gives an empty array.
        /// </summary>
        private WebOrderingResponse[] ReadLogLine(FileStream fileStream)
        {
            var results = new List<WebOrderingResponse>();
            // Disposing the reader also disposes the caller's FileStream, and the caller's using
            // block then disposes it again, which FileStream allows.
            using (var file = new StreamReader(fileStream))
            {
                while (!file.EndOfStream)
                {
                    var line = file.ReadLine();
                    try
                    {
                        var response = _serializer.Deserialize<WebOrderingResponse>(line);
                        results.Add(response);
                    }
                    catch (JsonReaderException err)
                    {
                        this.Log().ErrorFormat("Error reading line {0} of log file {1}", err, err.LineNumber, fileStream.Name);
                        continue; // ignore
                    }
                }
            }
            return results.ToArray();
        }

        public WOAPIResponse Handle()
        {
            // The default is success with an empty JSON array as data. Each branch below either
            // overwrites the data or marks failure.
            WOAPIResponse response = new WOAPIResponse() { isSuccess = true, JsonData = JsonConvert.SerializeObject(new List<WebOrderingResponse>().ToArray()) };
            try
            {
                // When no parameter was given, null is passed, which selects today's file.
                var logFileNameSuffix = GetSelectedLogFileSuffix(_parameter?.ToString());
                var logFilePath = Path.Combine(_logDirectoryPath, $"WebOrderingTransactions.{logFileNameSuffix}.log");
                if (File.Exists(logFilePath))
                {
                    using (var logFile = new FileStream(logFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        response.JsonData = JsonConvert.SerializeObject(ReadLogLine(logFile));
                    }
                    // A file with no readable lines serializes to the same empty array as the
                    // default. So an empty or fully unparsable log is reported as not found even
                    // though the file exists.
                    if (response.JsonData == JsonConvert.SerializeObject(new List<WebOrderingResponse>().ToArray()) || response.JsonData.Length < 1)
                    {
                        response.isSuccess = false;
                        response.Message = CommonResource.webordering_data_not_found;
                    }
                }
                else
                {
                    response.isSuccess = false;
                    response.Message = CommonResource.webordering_data_not_found;
                }
            }
            catch (Exception ex)
            {
                // The exception text goes only to the log, and the caller sees the generic
                // internal error message.
                this.Log().ErrorFormat("Error : {0}", ex.Message);
                response.isSuccess = false;
                response.Message = CommonResource.webordering_internal_error;
            }

            return response;
        }
    }
}
