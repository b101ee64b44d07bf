/*
 * Implements IServiceDisplaySystem with three SendMessage overloads that do no work, ignore every
 * argument and always return true.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Drawing.Imaging;
using Renrotec.SDSEngine.Interfaces;

namespace Renrotec.SDSEngine.SDSSimulator
{
    public class ServiceDisplayEmulator : IServiceDisplaySystem
    {
        public bool SendMessage(string messageText, string tableId, int areaExternalCode)
        {
            return true;
        }

        public bool SendMessage(string shortDescription, string messageText, string tableId, int areaExternalCode)
        {
            return true;
        }

        /// <summary>
        /// Returns true even when either argument is null, because neither argument is read.
        /// </summary>
        public bool SendMessage(Object messagePayload, Object payloadDescriptor)
        {
            return true;
        }
    }
}
