namespace Renrotec.PaymentProcessor.Adapter.Slipstream
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Xml;
    using log4net;
    using Dto;
    using DAL.DTO.DataCards.GiftCards;

    /// <summary>
    /// Writes request and response data to the Slipstream log, masking any node or property named
    /// cardnumber, case-insensitive.
    /// </summary>
    public class Logging
    {
        private static readonly ILog Log = LogManager.GetLogger("Slipstream");
        /// <summary>
        /// Entries must be lower case because the names are lowered before the check.
        /// </summary>
        private static readonly List<string> FilterList = new List<string> { "cardnumber" };

        /// <summary>
        /// Call to create a data-log of the GiftCardTransactionResponse.
        /// </summary>
        public static void LogGiftCardTransactionResponse(GiftCardTransactionResponse response)
        {
            LogXmlData(response, FilterList);
        }
        

        /// <summary>
        /// Call to create a log of a XMLData, including node-detail.
        /// </summary>
        /// <param name="xmlData">XmlData</param>
        public static void WriteLogRequestData(XmlDocument xmlData)
        {
            LogXmlData(xmlData, FilterList);
        }

        /// <summary>
        /// Call to create a log of a XMLData, including node-detail.
        /// </summary>
        /// <param name="xmlData">XmlData</param>
        public static void WriteLogResponseData(XmlDocument xmlData)
        {
            LogXmlData(xmlData, FilterList);
        }

        /// <summary>
        /// Updates Request- or Response logfile.
        /// FilterList avoids chosen nodes to be logged ie. sensitive data like CardNo.
        /// </summary>
        private static void LogXmlData(object objData, List<string> filterList)
        {
            // All logging errors are swallowed so that logging can never break a transaction.
            try
            {
                Log.Info(@"---------- ---------- ---------- ---------- ----------");
                Log.Info(string.Format("{0} START", objData.GetType().Name));
                // Only an exact XmlDocument takes the XML path; any other object, subclasses
                // included, is logged through its public properties.
                if (objData.GetType() == typeof (XmlDocument))
                {
                    var rootElement = ((XmlDocument) objData).DocumentElement;
                    // The cloned copy is masked so the caller's document is not changed.
                    Log.Info(string.Format("{0} Raw XML", GetFilteredOuterXml(rootElement, filterList)));
                    var rootNodes = rootElement.ChildNodes;
                    Log.Info(rootElement.Name);
                    foreach (var node in rootNodes)
                    {
                        LogXmlNode((XmlNode) node, 0, 0);
                    }
                } else {
                    foreach (var prop in objData.GetType().GetProperties())
                    {
                        var value = prop.GetValue(objData);
                        if (value != null && !filterList.Contains(prop.Name.ToLower()))
                        {
                            //the format below with add spaces, so the columns line up nicely.
                            Log.InfoFormat("{0}:             {1}", prop.Name, value.ToString());
                        }
                    }
                }

                Log.Info(string.Format("{0} END",objData.GetType().Name));
                Log.Info(@"---------- ---------- ---------- ---------- ----------");
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Returns the outer xml of the element with the text of filtered nodes masked.
        /// </summary>
        private static string GetFilteredOuterXml(XmlElement element, List<string> filterList)
        {
            var copy = (XmlElement)element.CloneNode(true);
            // ToList is needed because changing InnerText while the live node list is being read
            // would change that list.
            foreach (var filteredElement in copy.GetElementsByTagName("*").Cast<XmlElement>()
                .Where(e => filterList.Contains(e.Name.ToLower())).ToList())
            {
                filteredElement.InnerText = "****";
            }

            return copy.OuterXml;
        }

        /// <summary>
        /// Iterate through all the nodes in the xml, governing
        /// the tab/indentation.
        /// </summary>
        /// <param name="node">The node to log (and its child nodes)</param>
        /// <param name="nodeId">The integer that defines the ROW position.</param>
        /// <param name="tab">The integer defining the node indentation in the xml structure.</param>
        private static void LogXmlNode(XmlNode node, int nodeId, int tab)
        {
            var tabString = string.Empty;
            //where node text then log
            if (node.NodeType == XmlNodeType.Text)
            {
                for (var i = 0; i < tab; i++)
                {
                    tabString += "      ";
                }

                // The mask is applied per text node, so text under a card number element is never
                // logged, even though its element name is.
                var text = FilterList.Contains((node.ParentNode?.Name ?? string.Empty).ToLower()) ? "****" : node.InnerText;
                Log.InfoFormat("{0}{1}:     {2}", tabString, node?.ParentNode?.Name, text);
            }
            else //else keep traversing de nod-children
            {
                //add appropriate indentation to the nodename
                for (var i = 0; i < tab + 1; i++)
                {
                    tabString += "      ";
                }

                var childNodeId = 0;
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNodeId==0)
                    {
                        // An element holding only text logs no header line; its name is printed
                        // with the value by the text branch, so it does not show twice.
                        if (node.ChildNodes.Count!=1 || childNode.NodeType != XmlNodeType.Text)
                        {
                            Log.InfoFormat("{0}{1}", tabString, childNode?.ParentNode?.Name);
                        }
                    }
                    LogXmlNode(childNode, childNodeId, tab + 1);
                    childNodeId++;
                }
            }
        }
    }
}
