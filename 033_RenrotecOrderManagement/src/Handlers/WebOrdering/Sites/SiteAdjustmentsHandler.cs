/*
 * Answers the "sites/adjustments" web ordering request with the configured adjustment reasons that
 * are not system generated, grouped into comp, discount, tax override and void lists. CanHandle
 * matches the request type, and the parameterless Handle then builds the reply from the
 * configuration given to the constructor. The four groups are packed into an AdjustmentReasons
 * object, serialized with BinaryFormatter and stored base64-encoded in the response. Exceptions
 * are caught and reported through isSuccess and Message rather than thrown.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Sites
{
    using Renrotec.DAL.Configuration;
    using Renrotec.DAL.DTO;
    using Renrotec.OrderManagement.Data.WebOrdering;
    using Renrotec.OrderManagement.Handlers.Contracts;
    using Newtonsoft.Json.Linq;
    using System;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization.Formatters.Binary;

    /// <summary>
    /// Handler for Site Adjustments API
    /// </summary>
    public class SiteAdjustmentsHandler : IWebOrderHandler<AdjustmentReasons>, IWebOrderHandler
    {
        /// <summary>
        /// Type and CanHandle both read this constant, so the advertised type and the accepted type
        /// always agree.
        /// </summary>
        private const string HandlerType = "sites/adjustments";
        private readonly OrderEntryConfiguration
            _configuration;

        /// <summary>
        /// Initializes a new instance of the SiteAdjustmentsHandler class
        /// </summary>
        /// <param name="configuration">The OrderEntry configuration</param>
        public SiteAdjustmentsHandler(
            OrderEntryConfiguration configuration
            )
        {
            this._configuration = configuration;
        }

        /// <inheritdoc/>
        public bool IsLoggable => false;

        /// <inheritdoc/>
        public bool AuditLogEnabled => false;

        /// <inheritdoc/>
        public string Type => HandlerType;

        /// <inheritdoc/>
        public bool CanHandle(
            WebOrderingRequest request
            )
        {
            // Invariant-culture comparison is case-sensitive, so "Sites/Adjustments" is not
            // handled; a null request.Type simply yields false.
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        /// <inheritdoc/>
        public WOAPIResponse Handle()
        {
            WOAPIResponse webOrderApiResponse = new WOAPIResponse();

            try
            {
                // Each query scans every configured reason. A reason flagged system generated, or
                // with a type other than these four, lands in no list, and an empty configuration
                // gives empty arrays rather than null.
                AdjustmentReason[] comps =
                    this._configuration.Definitions.AdjustmentReasons.Values
                        .Where(adjustmentReason => !adjustmentReason.IsSystemGenerated && adjustmentReason.AdjustmentType == AdjustmentType.Comp)
                        .ToArray();

                AdjustmentReason[] discounts =
                    this._configuration.Definitions.AdjustmentReasons.Values
                        .Where(adjustmentReason => !adjustmentReason.IsSystemGenerated && adjustmentReason.AdjustmentType == AdjustmentType.Discount)
                        .ToArray();

                AdjustmentReason[] taxExempt =
                    this._configuration.Definitions.AdjustmentReasons.Values
                        .Where(adjustmentReason => !adjustmentReason.IsSystemGenerated && adjustmentReason.AdjustmentType == AdjustmentType.TaxOverride)
                        .ToArray();

                AdjustmentReason[] voids =
                    this._configuration.Definitions.AdjustmentReasons.Values
                        .Where(adjustmentReason => !adjustmentReason.IsSystemGenerated && adjustmentReason.AdjustmentType == AdjustmentType.Void)
                        .ToArray();

                AdjustmentReasons responseObject = new AdjustmentReasons
                {
                    Comps = comps,
                    Discounts = discounts,
                    TaxExempt = taxExempt,
                    Voids = voids
                };

                // BinaryFormatter requires AdjustmentReasons and the types it holds to be
                // serializable; if they are not, Serialize throws and the catch below reports the
                // failure.
                using (MemoryStream ms = new MemoryStream())
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(ms, responseObject);

                    // JsonData receives base64 of binary-serialized bytes, not JSON text, so a
                    // reader must base64-decode and then deserialize with a matching formatter.
                    webOrderApiResponse.JsonData = Convert.ToBase64String(ms.ToArray());
                }

                // Reached only after serialization and encoding finished without throwing.
                webOrderApiResponse.isSuccess = true;
            }
            catch (Exception e)
            {
                webOrderApiResponse.isSuccess = false;
                // Only the exception message is kept, prefixed with "Error : "; the stack trace
                // and exception type are dropped.
                webOrderApiResponse.Message = string.Format("Error : {0}", e.Message);
            }

            return webOrderApiResponse;
        }

        /// <inheritdoc/>
        public AdjustmentReasons Handle(
            JToken token
            )
        {
            throw new NotImplementedException();
        }

        WOAPIResponse IWebOrderHandler.Handle()
        {
            // Callers holding the non-generic interface get the same response as the public
            // method.
            return this.Handle();
        }

        object IWebOrderHandler.Handle(
            JToken token
            )
        {
            throw new NotImplementedException();
        }
    }
}
