/*
 * Converts between the dictionary form of a Mercury request or reply and its XML. BuildXMLRequest
 * places each top-level key under TStream/Transaction, moving the keys listed in Groups into a
 * shared Account, Amount or TranInfo element. SerializeKVP writes the values and any nested
 * dictionaries. ParseXMLResponse loads the reply, and TraverseNodes collects its leaf text by
 * element name.
 */
namespace Renrotec.PaymentProcessor.Adapter.Mercury
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// Builds the Datacap/Mercury TStream request from a flat request dictionary and flattens the
    /// RStream reply into name/value pairs.
    /// </summary>
    public static class XMLHelper
    {
        /// <summary>
        /// Request fields that the TStream format nests under an Account, Amount or TranInfo element.
        /// </summary>
        private static readonly Dictionary<string, string> Groups = new Dictionary<string, string>
        {
            { "AcctNo", "Account" }, { "ExpDate", "Account" }, { "EncryptedBlock", "Account" },
            { "EncryptedKey", "Account" }, { "EncryptedFormat", "Account" }, { "AccountSource", "Account" },
            { "Purchase", "Amount" }, { "Gratuity", "Amount" }, { "Authorize", "Amount" }, { "CashBack", "Amount" },
            { "AuthCode", "TranInfo" }, { "AcqRefData", "TranInfo" }, { "ProcessData", "TranInfo" }
        };

        public static XDocument BuildXMLRequest(Dictionary<string, object> dictionary)
        {
            var transaction = new XElement("Transaction");
            foreach (var pair in dictionary)
            {
                string group;
                var parent = transaction;
                if (Groups.TryGetValue(pair.Key, out group))
                {
                    // The group element is created for its first key and reused after that, so
                    // Purchase and Gratuity share one Amount element. It sits where its first key
                    // fell in the dictionary's order.
                    parent = transaction.Element(group);
                    if (parent == null)
                    {
                        parent = new XElement(group);
                        transaction.Add(parent);
                    }
                }
                parent.Add(SerializeKVP(pair));
            }
            // Example: {Purchase: 12.5m, Gratuity: 2m} gives TStream/Transaction/Amount holding
            // Purchase 12.50 and Gratuity 2.00.
            return new XDocument(new XElement("TStream", transaction));
        }

        public static Dictionary<string, string> ParseXMLResponse(string xmlResponse)
        {
            var result = new Dictionary<string, string>();
            // With no resolver, external resources named in the reply are not fetched; malformed
            // XML makes LoadXml throw.
            var document = new XmlDocument { XmlResolver = null };
            document.LoadXml(xmlResponse);
            TraverseNodes(document.ChildNodes, result);
            return result;
        }

        private static XElement SerializeKVP(KeyValuePair<string, object> kvp)
        {
            var element = new XElement(kvp.Key);
            var children = kvp.Value as Dictionary<string, object>;
            if (children != null)
            {
                // Nested keys become child elements as given; the Groups table applies only at the
                // top level.
                foreach (var child in children)
                {
                    element.Add(SerializeKVP(child));
                }
            }
            else if (kvp.Value is decimal)
            {
                // Two decimals in invariant culture: 12.5m becomes 12.50 and 3.456m becomes 3.46.
                element.Value = ((decimal)kvp.Value).ToString("0.00", CultureInfo.InvariantCulture);
            }
            else
            {
                element.Value = kvp.Value == null ? string.Empty : kvp.Value.ToString();
            }
            return element;
        }

        private static void TraverseNodes(XmlNodeList nodes, Dictionary<string, string> dict)
        {
            foreach (XmlNode node in nodes)
            {
                if (node.HasChildNodes)
                {
                    // Depth-first, so element paths are dropped: RStream/CmdResponse/CmdStatus is
                    // stored under CmdStatus.
                    TraverseNodes(node.ChildNodes, dict);
                }
                else if (node.NodeType == XmlNodeType.Text && !dict.ContainsKey(node.ParentNode.Name))
                {
                    // The first text under a name wins, and later elements with that name are
                    // skipped; empty elements and attributes add no entry.
                    dict.Add(node.ParentNode.Name, node.InnerText);
                }
            }
        }
    }
}
