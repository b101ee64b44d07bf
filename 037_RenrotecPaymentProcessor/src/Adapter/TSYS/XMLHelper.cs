/*
 * Converts between dictionaries and TransIT XML. BuildXMLRequest passes a field dictionary and
 * header to ToXml, which writes a root element named after the transaction code. ToXml serializes
 * each entry through SerializeKVP, which recurses into nested dictionaries. ParseXMLResponse loads
 * a response string, and TraverseNodes flattens it depth first into a dictionary of element names
 * and their text.
 */
namespace Renrotec.PaymentProcessor.Adapter.TSYS
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// Builds TransIT xml requests and flattens xml responses.
    /// </summary>
    public static class XMLHelper
    {
        /// <summary>
        /// Build the xml request for the given transaction code.
        /// </summary>
        public static XDocument BuildXMLRequest(this Dictionary<string, object> dictionary, RequestHeader header, string tranCode)
        {
            return ToXml(dictionary, header, tranCode);
        }

        /// <summary>
        /// Flatten the xml response into element name / text pairs. The first value of a name wins.
        /// </summary>
        public static Dictionary<string, string> ParseXMLResponse(string xmlResponse)
        {
            var result = new Dictionary<string, string>();
            // With no XmlResolver set, loading the response does not fetch external DTDs or
            // entities.
            var document = new XmlDocument { XmlResolver = null };
            document.LoadXml(xmlResponse);
            TraverseNodes(document.ChildNodes, result);
            return result;
        }

        /// <summary>
        /// Element order is fixed: deviceID and transactionKey come first, then the caller's fields
        /// in dictionary order, then developerID, then authorizationIndicator when it applies.
        /// </summary>
        private static XDocument ToXml(this Dictionary<string, object> dictionary, RequestHeader header, string rootElementName)
        {
            var document = new XDocument();
            // A GeneralRefund is written under a Return root; every other code is used as the root
            // name unchanged.
            var root = new XElement(rootElementName == "GeneralRefund" ? "Return" : rootElementName);

            //these are written after the transaction fields
            var trailingElements = new Dictionary<string, object>
            {
                { "developerID", header.DeveloperId }
            };

            var headerElements = new Dictionary<string, object>
            {
                { "deviceID", header.DevideId },
                { "transactionKey", header.Transactionkey }
            };

            foreach (var pair in headerElements)
            {
                root.Add(SerializeKVP(pair));
            }

            foreach (var pair in dictionary)
            {
                // The caller's authorizationIndicator value is never written. For Auth, Sale and
                // GeneralRefund it is replaced by "PREAUTH" after developerID, and for any other
                // code the key is dropped.
                if (pair.Key != "authorizationIndicator")
                {
                    root.Add(SerializeKVP(pair));
                }
                else if (rootElementName == "Auth" || rootElementName == "Sale" || rootElementName == "GeneralRefund")
                {
                    trailingElements.Add("authorizationIndicator", "PREAUTH");
                }
            }

            foreach (var pair in trailingElements)
            {
                root.Add(SerializeKVP(pair));
            }

            document.Add(root);
            return document;
        }

        private static XElement SerializeKVP(this KeyValuePair<string, object> kvp)
        {
            // A nested Dictionary<string, object> value becomes child elements; any other value
            // becomes the element's text.
            var element = new XElement(kvp.Key);
            var children = kvp.Value as Dictionary<string, object>;

            if (children != null)
            {
                foreach (var child in children)
                {
                    element.Add(SerializeKVP(child));
                }
            }
            else if (kvp.Value is decimal)
            {
                // Decimal, double and float amounts use two decimals with the invariant culture,
                // so 12.5 becomes "12.50" with a dot separator.
                element.Value = ((decimal)kvp.Value).ToString("0.00", CultureInfo.InvariantCulture);
            }
            else if (kvp.Value is double)
            {
                element.Value = ((double)kvp.Value).ToString("0.00", CultureInfo.InvariantCulture);
            }
            else if (kvp.Value is float)
            {
                element.Value = ((float)kvp.Value).ToString("0.00", CultureInfo.InvariantCulture);
            }
            else if (kvp.Value is int)
            {
                // Integers are also written with two decimals, so 5 becomes "5.00". The format
                // uses the invariant culture, so the decimal separator is always a dot.
                element.Value = ((int)kvp.Value).ToString("0.00", CultureInfo.InvariantCulture);
            }
            else
            {
                // A null value yields an empty element rather than a missing one.
                element.Value = kvp.Value == null ? string.Empty : kvp.Value.ToString();
            }

            return element;
        }

        private static void TraverseNodes(XmlNodeList nodes, Dictionary<string, string> dict)
        {
            foreach (XmlNode node in nodes)
            {
                // Elements are descended into; an empty element has no text node and adds nothing.
                if (node.HasChildNodes)
                {
                    TraverseNodes(node.ChildNodes, dict);
                }
                else if (node.NodeType == XmlNodeType.Text && !dict.ContainsKey(node.ParentNode.Name))
                {
                    // This is reached only for a text node whose parent name is not yet a key, so
                    // a repeated name keeps its first value. For example,
                    // <a><b>1</b><c><b>2</b></c></a> gives b = "1". Attributes are not in
                    // ChildNodes and are skipped.
                    dict.Add(node.ParentNode.Name, node.InnerText);
                }
            }
        }
    }
}
