/*
 * Sends a DataDescriptor as a required message header together with a stream as the message body,
 * and closes that stream when the package is disposed.
 */
using System;
using System.ServiceModel;

namespace Renrotec.WebServices
{
    [MessageContract]
    public class DataPackage : IDisposable
    {

        [MessageHeader(MustUnderstand=true)]
        public DataDescriptor Description;
        
        [MessageBodyMember(Order=1)]
        public System.IO.Stream FileByteStream;
        
        public void Dispose()
        {
            if (FileByteStream != null)
            {
                FileByteStream.Close();
                // Setting the field to null makes a second Dispose call do nothing.
                FileByteStream = null;
            }

        }

    }
}
