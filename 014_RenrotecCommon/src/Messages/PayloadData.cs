/*
 * Wraps a typed list so it can be written as an XML Payload element. The element holds a Source
 * child carrying the device id attribute, then a list element whose children each hold one item
 * serialized to JSON text. The constructors only record the tag names and the list, and
 * ToXmlElement builds a new tree from the current property values each time it is called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using Renrotec.Common.Utilities;

namespace Renrotec.Common.Messages
{
    public class PayloadData<T> where T : class
    {
        private const string BODY_ELEMENT_NAME = "Payload";
        private const string SOURCE_ELEMENT_NAME = "Source";
        private const string DEVICE_ID_ATTRIB_NAME = "DeviceId";

        public PayloadData(string dataListTag, string dataTag, List<T> list)
        {
            DataListTag = dataListTag;
            DataTag = dataTag;
            DataList = list;
        }

        public PayloadData(string dataListTag, string dataTag)
        {
            DataListTag = dataListTag;
            DataTag = dataTag;
            DataList = new List<T>();
        }

        /// <summary>
        /// This overload and the single-argument one leave DataTag null, so ToXmlElement names each
        /// item element after the type T.
        /// </summary>
        public PayloadData(string dataListTag, List<T> list)
        {
            DataListTag = dataListTag;
            DataList = list;
        }

        public PayloadData(string dataListTag)
        {
            DataListTag = dataListTag;
            DataList = new List<T>();
        }
        public string DataListTag { get; private set; }
        public string DataTag { get; private set; }
        public List<T> DataList { get; set; }
        /// <summary>
        /// If Device is never set, the DeviceId attribute is written as Guid.Empty.
        /// </summary>
        public Guid Device { get; set; }

        public XElement ToXmlElement()
        {
            XElement listElem = new XElement(DataListTag);
            // A null DataList still yields an empty list element rather than failing.
            if (DataList != null)
            {
                // For example, with T of type Order and no DataTag, each item becomes an <Order>
                // element whose text is that order's JSON.
                string tagName = string.IsNullOrEmpty(DataTag) ? typeof (T).Name : DataTag;
                foreach (T item in DataList)
                {
                    XElement obj = new XElement(tagName);
                    // SetValue stores the JSON as text content, so its quotes and angle brackets
                    // are escaped in the XML, not nested as markup.
                    obj.SetValue(JsonSerializationUtility.SerializeObject(Encoding.UTF8, item));
                    listElem.Add(obj);
                }
            }

            return new XElement(BODY_ELEMENT_NAME, 
                                    new XElement(SOURCE_ELEMENT_NAME, 
                                                 new XAttribute(DEVICE_ID_ATTRIB_NAME, Device)), listElem);
        }
    }
}
