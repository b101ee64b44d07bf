/*
 * Writes PAX terminal traffic to the log4net logger named "PAX". Each request or response type has
 * its own method, which writes an Info summary line plus Debug detail lines framed by arrow
 * separators: ">>>>>" marks outgoing traffic and "<<<<<" incoming. The response methods accept a
 * null response, and the credit response also accepts null sub-sections, logging a warning or "
 * -NONE-" in their place. Card data from account input passes through two masking helpers before
 * it is written. Nullable amounts and numbers go through helpers that print "null", so a missing
 * value looks different from zero.
 */
using Renrotec.DAL.DTO.Interface;
using Renrotec.DAL.DTO.Payments;
using log4net;
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    internal static class PAXLogging
    {
        /// <summary>
        /// Uses the same logger name as the gift card terminal, so both write into one log category
        /// and can be filtered together.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("PAX");

        /// <summary>
        /// Assumes request, device and the request's AmountInformation and TraceInformation are
        /// non-null, since each is dereferenced without a check.
        /// </summary>
        public static void LogDoCreditRequest(DoCreditRequest request, IPaymentDevice device)
        {
            Log.Debug("---------- ---------- ---------- ---------- ----->>>>>");
            // The Info line keeps the transaction traceable when Debug output is off; the Debug
            // lines below repeat these fields in more detail.
            Log.InfoFormat("Request {0} >> Payment # {1}, Amount: {2}, Tip: {3}"
                , request.TransType
                , request.TraceInformation.ReferenceNumber
                , request.AmountInformation.TransactionAmount
                , request.AmountInformation.TipAmount
            );
            Log.DebugFormat("Device: {0}", device.Name);
            Log.DebugFormat("Transaction Type:       {0}", request.TransType);

            Log.Debug("AmountInformation");
            Log.DebugFormat("   .TransactionAmount:  {0}", GetValueOrNullString(request.AmountInformation.TransactionAmount));
            Log.DebugFormat("   .TipAmount:          {0}", GetValueOrNullString(request.AmountInformation.TipAmount));

            Log.Debug("TraceInformation");
            Log.DebugFormat("   .TransactionNumber:  {0}", GetValueOrNullString(request.TraceInformation.TransactionNumber));
            Log.DebugFormat("   .ReferenceNumber:    {0}", request.TraceInformation.ReferenceNumber);

            if (!string.IsNullOrEmpty(request.AdditionalInformation))
            {
                // Swap out the separator control character with a '|' character
                Log.DebugFormat("AdditionalInformation:  {0}", request.AdditionalInformation.Replace(PaxMessageFormatter.US.ToString(), "|"));
            }

            Log.DebugFormat("PaymentDeviceId:  {0}", device.PaymentDeviceId);
        }

        /// <summary>
        /// Payment must be non-null whenever response is non-null, because its fields are read
        /// inside that branch; with a null response only the warning is written and payment is not
        /// touched.
        /// </summary>
        public static void LogDoCreditResponse(DoCreditResponse response, Payment payment)
        {
            Log.Debug("<<<<<----- ---------- ---------- ---------- ----------");

            if (response != null)
            {
                Log.InfoFormat("Response << ResponseCode: {0}, ResponseMessage: {1}", response.ResponseCode, response.ResponseMessage);
                Log.DebugFormat("ResponseCode:            {0}", response.ResponseCode);
                Log.DebugFormat("ResponseMessage:         {0}", response.ResponseMessage);

                // The section header gets a " -NONE-" suffix when the section is missing, so an
                // absent section reads differently from one with empty values; AmountInformation
                // and TraceInformation follow the same pattern.
                Log.DebugFormat("HostInformation{0}", response.HostInformation == null ? " -NONE-" : "");
                if (response.HostInformation != null)
                {
                    Log.DebugFormat("   .AuthCode:            {0}", response.HostInformation.AuthCode);
                    Log.DebugFormat("   .HostResponseCode:    {0}", response.HostInformation.HostResponseCode);
                    Log.DebugFormat("   .HostResponseMessage: {0}", response.HostInformation.HostResponseMessage);
                }

                Log.DebugFormat("AmountInformation{0}", response.AmountInformation == null ? " -NONE-" : "");
                if (response.AmountInformation != null)
                {
                    Log.DebugFormat("   .ApproveAmount:       {0}", GetValueOrNullString(response.AmountInformation.ApproveAmount));
                    Log.DebugFormat("   .TipAmount:           {0}", GetValueOrNullString(response.AmountInformation.TipAmount));
                }

                Log.DebugFormat("TraceInformation{0}", response.TraceInformation == null ? " -NONE-" : "");
                if (response.TraceInformation != null)
                {
                    Log.DebugFormat("   .TransactionNumber:  {0}", GetValueOrNullString(response.TraceInformation.TransactionNumber));
                    Log.DebugFormat("   .ReferenceNumber:    {0}", response.TraceInformation.ReferenceNumber);
                    Log.DebugFormat("   .TimeStamp:          {0}", response.TraceInformation.TimeStamp);
                    // The payment's own identifiers are printed only when the response carries
                    // TraceInformation, grouped under that heading.
                    Log.DebugFormat("   .PaymentNumber:      {0}", payment.PaymentNumber);
                    Log.DebugFormat("   .PaymentId:          {0}", payment.PaymentId);
                    Log.DebugFormat("   .ParentPaymentId:    {0}", payment.ParentPaymentId);
                    Log.DebugFormat("   .CheckId:            {0}", payment.CheckId);
                    Log.DebugFormat("   .SessionId:          {0}", payment.SessionId);
                }

                Log.DebugFormat("DeviceId:  {0}", payment.DeviceId);
            }
            else
            {
                Log.Warn("Response << NULL RESPONSE OBJECT");
            }
        }

        public static void LogInputAccountResponse(InputAccountResponse response)
        {
            Log.Debug("<<<<<----- ---------- ---------- ---------- ----------");

            if (response != null)
            {
                Log.InfoFormat("Response << ResponseCode: {0}, ResponseMessage: {1}", response.ResponseCode, response.ResponseMessage);
                Log.DebugFormat("ResponseCode:            {0}", response.ResponseCode);
                Log.DebugFormat("ResponseMessage:         {0}", response.ResponseMessage);
                // The length is logged separately so it can be checked against the masked value
                // below; a null PAN logs 0.
                Log.DebugFormat("PAN (length):            {0}", response.PAN?.Length??0);
                Log.DebugFormat("PAN:                     {0}", MaskCardNumber(response.PAN));
                // KSN is written as received, while the three track values below are fully masked.
                Log.DebugFormat("KSN:                     {0}", response.KSN);
                Log.DebugFormat("Track1Data:              {0}", MaskValue(response.Track1Data));
                Log.DebugFormat("Track2Data:              {0}", MaskValue(response.Track2Data));
                Log.DebugFormat("Track3Data:              {0}", MaskValue(response.Track3Data));
            }
            else
            {
                Log.Warn("Response << NULL RESPONSE OBJECT");
            }
        }

        public static void LogInputTextResponse(InputTextResponse response)
        {
            Log.Debug("<<<<<----- ---------- ---------- ---------- ----------");

            if (response != null)
            {
                Log.InfoFormat("Response << ResponseCode: {0}, ResponseMessage: {1}", response.ResponseCode, response.ResponseMessage);
                Log.DebugFormat("ResponseCode:            {0}", response.ResponseCode);
                Log.DebugFormat("ResponseMessage:         {0}", response.ResponseMessage);
                // The entered text is printed under the PhoneNumber label.
                Log.DebugFormat("PhoneNumber:              {0}", response.Text);
            }
            else
            {
                Log.Warn("Response << NULL RESPONSE OBJECT");
            }
        }

        public static void LogInputTipResponse(InputTipResponse response)
        {
            Log.Debug("<<<<<----- ---------- ---------- ---------- ----------");

            if (response != null)
            {
                Log.InfoFormat("Response << ResponseCode: {0}, ResponseMessage: {1}", response.ResponseCode, response.ResponseMessage);
                Log.DebugFormat("ResponseCode:            {0}", response.ResponseCode);
                Log.DebugFormat("ResponseMessage:         {0}", response.ResponseMessage);
                // The pressed button number is printed under the PhoneNumber label; GetTipAsync
                // reads it as "1" to "4".
                Log.DebugFormat("PhoneNumber:              {0}", response.ButtonNumber);
            }
            else
            {
                Log.Warn("Response << NULL RESPONSE OBJECT");
            }
        }

        /// <summary>
        /// For null, Nullable ToString gives an empty string, so this returns the word "null"
        /// instead, keeping a missing amount distinct from a blank one; null gives "null" and
        /// 12.50m gives "12.50".
        /// </summary>
        private static string GetValueOrNullString(decimal? value)
        {
            if (!value.HasValue)
            {
                return "null";
            }

            return value.ToString();
        }


        /// <summary>
        /// Same as the decimal overload, for integer fields such as TransactionNumber.
        /// </summary>
        private static string GetValueOrNullString(int? value)
        {
            if (!value.HasValue)
            {
                return "null";
            }

            return value.ToString();
        }

        /// <summary>
        /// Keeps only the last four characters visible and replaces the rest with '*', preserving
        /// the length: "1111222233334444" becomes "************4444", and "123" becomes "***". Null
        /// or empty input comes back unchanged.
        /// </summary>
        private static string MaskCardNumber(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            return value.Length <= 4
                ? new string('*', value.Length)
                : new string('*', value.Length - 4) + value.Substring(value.Length - 4);
        }

        /// <summary>
        /// Unlike MaskCardNumber, this hides every character and the length behind a fixed "***".
        /// Null or empty input is returned as-is, so the log still shows that the track was absent.
        /// </summary>
        private static string MaskValue(string value)
        {
            return string.IsNullOrEmpty(value) ? value : "***";
        }
    }
}
