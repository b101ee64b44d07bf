/*
 * Abstract serializable base for objects tied to a session, holding the session, reference, device
 * and location ids and a Locked flag as data members. Its Dispose does nothing, so any release of
 * resources belongs in a subclass override.
 */
using System;
using System.Data.Entity.Core.Objects;
using System.Runtime.Serialization;
using Renrotec.Common.Utilities;
using CyvoFen.Reporting.BI.DTO;
using AutoMapper;
using System.Runtime.CompilerServices;


namespace Renrotec.Common.Session
{
    [Serializable]
    [DataContract]
    public abstract class SessionObject : RenrotecDetailObject, IDisposable
    {
        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public Guid ReferenceId { get; set; }

        [DataMember]
        public Guid DeviceId { get; set; }

        [DataMember]
        public Guid LocationId { get; set; }

        [DataMember]
        public bool Locked { get; set; }

        public virtual void Dispose()
        {
        }
    }
}
