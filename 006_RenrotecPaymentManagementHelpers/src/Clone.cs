/*
 * Copies a Payment by writing it as XML to a memory stream and reading it back, giving a new
 * object built from its publicly serializable members.
 */
using System.Xml.Serialization;
using System.IO;
using System.Web;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.PaymentManagement.Helpers
{
    public static class Clone
    {
        public static Payment CreatePayment(this Payment payment)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(payment.GetType());

            System.IO.Stream memoryStream = new MemoryStream();
            xmlSerializer.Serialize(memoryStream, payment);

            // Rewind so Deserialize reads from the start, not from the end left by Serialize.
            memoryStream.Seek(0, System.IO.SeekOrigin.Begin);

            Payment returnPayment =
                (Payment)xmlSerializer.Deserialize(memoryStream);

            return returnPayment;
        }
    }
}
