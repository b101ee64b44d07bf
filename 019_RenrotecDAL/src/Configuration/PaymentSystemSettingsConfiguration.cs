using System.Collections.Generic;
using System.Linq;
using CyvoFen.Toolbox;

namespace Renrotec.DAL.Configuration
{
    /// <summary>
    /// Encapsulates credit card settings configuration elements.
    /// Every configuration element is always present.  It will never be null.
    /// Consuming code should not verify that the elements exist.
    /// </summary>
    public class PaymentSystemSettingsConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentSystemSettingsConfiguration"/> class.
        /// </summary>
        public PaymentSystemSettingsConfiguration()
        {
            // Starts empty; the Maybe string settings keep their default value until assigned.
            CardProcessors = new List<CardProcessor>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentSystemSettingsConfiguration"/> class by a template.
        /// </summary>
        /// <param name="template">The template.</param>
        public PaymentSystemSettingsConfiguration(PaymentSystemSettingsConfiguration template)
        {
            // Unlike the other configuration templates, the processor collection is copied into a
            // new list, so replacing or mutating the template's list afterwards does not change
            // this one. The list elements themselves are still shared.
            CardProcessors = template.CardProcessors.ToList();
            OpenEdgeToken = template.OpenEdgeToken;
            OpenEdgeWebServiceUrl = template.OpenEdgeWebServiceUrl;
            ValutecWebServiceUrl = template.ValutecWebServiceUrl;
            ValutecMerchantId = template.ValutecMerchantId;
            ValutecClientKey = template.ValutecClientKey;
        }

        /// <summary>
        /// Gets or sets the card processors.
        /// </summary>
        /// <value>
        /// The card processors.
        /// </value>
        public IReadOnlyCollection<CardProcessor> CardProcessors { get; set; }

        /// <summary>
        /// Gets or sets the web service url.
        /// </summary>
        /// <value>
        /// The web service url.
        /// </value>
        public Maybe<string> OpenEdgeWebServiceUrl { get; set; }

        /// <summary>
        /// Gets or sets the token.
        /// </summary>
        /// <value>
        /// The token.
        /// </value>
        public Maybe<string> OpenEdgeToken { get; set; }

        /// <summary>
        /// Gets or sets the valutec web service URL.
        /// </summary>
        /// <value>
        /// The valutec web service URL.
        /// </value>
        public Maybe<string> ValutecWebServiceUrl { get; set; }

        /// <summary>
        /// Gets or sets the valutec merchant identifier.
        /// </summary>
        /// <value>
        /// The valutec merchant identifier.
        /// </value>
        public Maybe<string> ValutecMerchantId { get; set; }

        /// <summary>
        /// Gets or sets the valutec client key.
        /// </summary>
        /// <value>
        /// The valutec client key.
        /// </value>
        public Maybe<string> ValutecClientKey { get; set; }
    }
}
