/*
 * An attribute that records a field name, set once through its constructor, for members in PAX
 * dictionary serialization.
 */
using System;

namespace Renrotec.PaymentProcessor.Adapter.PAX.Serialization
{
    class PaxDictionaryFieldAttribute : Attribute
    {
        public string FieldName { get; private set; }

        public PaxDictionaryFieldAttribute(string fieldName)
        {
            this.FieldName = fieldName;
        }
    }
}
