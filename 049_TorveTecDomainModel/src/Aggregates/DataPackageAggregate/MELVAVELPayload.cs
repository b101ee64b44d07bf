/*
 * Carries two integer type codes and raw bytes, and offers the bytes as UTF-8 text.
 */
using System;
using System.Text;

namespace TorveTec.Domain.Model.Aggregates.DataPackageAggregate
{
    public class MELVAVELPayload
    {
        public Int32 ContentType { get; set; }
        public Int32 DataType { get; set; }
        public byte[] Data { get; set; }
        public string DataString
        {
            get
            {
                // Decoded again on every read; a null Data throws here.
                return Encoding.UTF8.GetString(Data); 
            }
        }
    }
}
