/*
 * Forwards device registration and dispatch token requests to a MELVAVELCommunicationProcessor
 * created per call with the configured site GUID, returning its result.
 */
using System;
using TorveTec.Application.ConfigurationChangeManager;
using TorveTec.Application.ConfigurationChangeManager.Data;

namespace TorveTec.DistributedServices.ServiceHost
{
    public class MELVAVELCommunicationService : IECMCommunicationService
    {
        public Guid RegisterNewDevice(Guid registrationId, string deviceCode)
        {
            // The initial empty value is always overwritten by the processor's result.
            Guid result = Guid.Empty;
            MELVAVELCommunicationProcessor melvavelProcessor = new MELVAVELCommunicationProcessor(AppSettings.SiteId);
            result = melvavelProcessor.RegisterDeviceToMELVAVEL(registrationId, deviceCode);
            return result;
        }

        public string GetDispatchToken(Guid userId)
        {
            String result= string.Empty;
            MELVAVELCommunicationProcessor melvavelProcessor = new MELVAVELCommunicationProcessor(AppSettings.SiteId);
            // The site GUID is passed again here, besides the constructor argument.
            result = melvavelProcessor.GetDispatchToken(AppSettings.SiteId, userId);
            return result;
        }
    }
}
