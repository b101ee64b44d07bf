using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Runtime;
using System.Transactions;
using System.Web;

using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using log4net;
using Renrotec.Common.Events;
using Renrotec.Common.Session;

namespace Renrotec.SessionManagement
{
    /// <summary>
    /// Process-wide set of session ids whose checks changed; each id is kept once.
    /// </summary>
    public class SessionDictionary
    {
        private static readonly object _locker = new object();
        private List<Guid> _sessionIdsWithChangedChecks;
        private static SessionDictionary instance;

        private SessionDictionary()
        {
            //It is important that noone else especially from this assembly, can create a new instance of the client manager.  
            //Count on the devs to abide by this one.  This is a singleton.
        }

        public static SessionDictionary Instance
        {
            get
            {
                // Lazy creation is inside the lock, so only one instance is ever built
                // and it is complete before any thread sees it.
                lock (_locker)
                {
                    if (instance == null)
                    {
                        instance = new SessionDictionary();
                        instance._sessionIdsWithChangedChecks = new List<Guid>();
                    }
                }
                return instance;
            }
        }

        public void AddSessionId(Guid sessionId)
        {
            lock (_locker)
            {
                if (!_sessionIdsWithChangedChecks.Contains(sessionId))
                {
                    _sessionIdsWithChangedChecks.Add(sessionId);
                }
            }
        }

        public void RemoveSessionId(Guid sessionId)
        {
            lock (_locker)
            {
                _sessionIdsWithChangedChecks.Remove(sessionId);
            }
        }

        /// <summary>
        /// Returns a copy so callers can iterate without holding the lock while others add or
        /// remove.
        /// </summary>
        public List<Guid> CloneSessionIdList()
        {
            lock (_locker)
            {
                return new List<Guid>(_sessionIdsWithChangedChecks);
            }
        }
    }
}
