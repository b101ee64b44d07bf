/*
 * Keeps, for each session id, the list of device ids listening to it, and raises ListenersChanged
 * whenever a listener is added or removed or a whole session is unregistered. Every change and
 * every multi-session scan runs under one private lock, and each event except RemoveDevice's is
 * raised while that lock is held, so handlers must not expect to re-enter this object from another
 * thread. Each event reports the listener count left in the session it names. Serialization writes
 * and reads only the session table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Data;
using System.Runtime;
using System.Runtime.Serialization;
using System.Transactions;
using System.Web;
using System.Reflection;

using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using log4net;
using Renrotec.Common.Events;
using Renrotec.Common.Session;

namespace Renrotec.SessionManagement
{
	/// <summary>
	/// This class provides a set of computers (network devices) that are managed by a session.
	/// This inclues all computers who are either originating (control) or listening within a session.
	/// </summary>
	[Serializable()]
	public class SessionListener : ISerializable
	{
		/// <summary>
		/// Session id to a List&lt;Guid&gt; of listening device ids; a list can remain empty after
		/// its last device is removed.
		/// </summary>
		private Hashtable _listeners;
        /// <summary>
        /// Field initializers run for the deserialization constructor as well, so this lock is
        /// never null.
        /// </summary>
        private object thisLock = new object();

		private static readonly ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public SessionListener()
		{
			_listeners = new Hashtable();
		}

        private Hashtable Listeners
        { 
            get 
            {
                // Recreates the table if it is null, then returns a synchronized wrapper around it
                // on every read.
                if (_listeners == null)
                {
                    _listeners = new Hashtable();
                }
                return Hashtable.Synchronized(_listeners); 
            }
        }

        public int ListenersCount { get { return _listeners.Count; } }


		public bool Add(Guid deviceId, Guid sessionId)
		{
			bool added = false;

            lock (thisLock)
            {
			// Returns true only when the device is new to the session; a duplicate returns false
			// and raises no event.
			if (Listeners.Contains(sessionId))
			{
				if (!((List<Guid>)Listeners[sessionId]).Contains(deviceId))
				{
                    added = true;
					((List<Guid>)Listeners[sessionId]).Add(deviceId);
					Log.DebugFormat("Listener Device {0} added to session {1}. (Existing Session)", deviceId, sessionId);
					OnListenersChanged(new ListenersChangedEventArgs(sessionId, deviceId, ListenerChangedEventType.Added) { TotalCount = ((List<Guid>)Listeners[sessionId]).Count });
				}
			}
			else
			{
				// A new session starts with capacity 1, since it holds only the first listener.
				List<Guid> listenerList = new List<Guid>(1);
				listenerList.Add(deviceId);
				Listeners.Add(sessionId, listenerList);
                added = true;
				Log.DebugFormat("Listener Device {0} added to session {1}. (New Session)", deviceId, sessionId);
				OnListenersChanged(new ListenersChangedEventArgs(sessionId, deviceId, ListenerChangedEventType.Added) { TotalCount = ((List<Guid>)Listeners[sessionId]).Count });
			}
            }

			return added;
		}

        public List<Guid> GetAllListeners() //Used for detecting duplicate station
		{
            List<Guid> listAllActiveListeners = new List<Guid>();                   

            lock (thisLock)
            {
            // Collects distinct device ids across all sessions; a device listening to three
            // sessions appears once.
            foreach (object listenersValue in Listeners.Values)
			{
				foreach (Guid deviceId in listenersValue as List<Guid>)
				{
                    if (!listAllActiveListeners.Contains(deviceId))
                    {
                        listAllActiveListeners.Add(deviceId);
                    }
				}
			}
            }
            return listAllActiveListeners;                                     
        }

		public List<Guid> GetListeners(Guid sessionId)
		{
			List<Guid> devicesList = new List<Guid>();

			if (Listeners.Contains(sessionId))
			{
				// The stored list itself is returned, not a copy; an unknown session gives a new
				// empty list.
				devicesList = Listeners[sessionId] as List<Guid>;
			}

			return devicesList;
		}

	    
        public List<Guid> GetSessionIds(Guid deviceId)
        {
            var sessionList = new List<Guid>();
                
            // thisLock guards GetSessionIds, GetAllListeners and RemoveDevice against each other
            // and against Add and Remove.
            lock (thisLock)  // Dirty Read / Modified Session Data Exception
            {
                foreach (var key in this.Listeners.Keys)
                {
                    var sessionListeners = Listeners[key] as List<Guid>;

                    if (sessionListeners != null)
                    {
                        // A failure on one session is logged and the scan continues, so the result
                        // may miss that session.
                        try
                        {
                            if (sessionListeners.Contains(deviceId))
                            {
                                sessionList.Add((Guid) key);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex);
                        }
                    }
                }
            }

            sessionList.TrimExcess();
            return sessionList;
        }



		public bool Remove(Guid sessionId, bool quiet) 
		{
			bool removed = false;

            lock (thisLock)
            {
			if (Listeners.Contains(sessionId))
			{
				Listeners.Remove(sessionId);
				removed = true;
				Log.DebugFormat("Listener Session removed: {0}", sessionId);
				// Whole-session removal reports a count of 0; quiet is passed on as
				// SuppressSnapshot for the handlers to use.
				OnListenersChanged(new ListenersChangedEventArgs(sessionId, ListenerChangedEventType.Unregistered) { TotalCount = 0, SuppressSnapshot = quiet});
			}
            }
			return removed;
		}

        public bool Remove(Guid sessionId)
        {
            // Non-quiet form, so handlers see SuppressSnapshot as false.
            return Remove(sessionId, false);
        }

		public bool Remove(Guid deviceId, Guid sessionId)
		{
			bool removed = false;
            lock (thisLock)
            {
			if (Listeners.Contains(sessionId))
			{
				Log.DebugFormat("Listener Device {0} attempt remove from session {1}", deviceId, sessionId);
				if (((List<Guid>)Listeners[sessionId]).Contains(deviceId))
				{
					removed = ((List<Guid>)Listeners[sessionId]).Remove(deviceId);
					Log.DebugFormat("Listener Device {0} removed from session {1}", deviceId, sessionId);
					// The session key is kept even when this was its last device, and the event
					// reports the remaining count, 0 in that case.
					OnListenersChanged(new ListenersChangedEventArgs(sessionId, deviceId, ListenerChangedEventType.Removed) { TotalCount = ((List<Guid>)Listeners[sessionId]).Count });
				}
			}
            }
			return removed;
		}

		public bool RemoveDevice(Guid deviceId)
		{
			var removed = false;
            var totalCount = 0;
            var locSessionId = new Guid();
            Log.DebugFormat("Listener Device {0} remove from all sessions.", deviceId);

            lock (thisLock)
            {
                // Removes the device from every session, but only the last matched session and its
                // remaining count are kept; for example, removal from S1 and then S2 reports only
                // S2.
                foreach (var key in this.Listeners.Keys)
                {
                    var sessionListeners = Listeners[key] as List<Guid>;

                    if (sessionListeners != null)
                    {
                        try
                        {
                            if (sessionListeners.Contains(deviceId))
                            {
                                locSessionId = (Guid) key;
                                sessionListeners.Remove(deviceId);
                                totalCount = sessionListeners.Count;
                                removed = true;
                                Log.DebugFormat("Listener Device {0} removed from session {1}", deviceId, key);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex);
                        }
                    }
                }
            }

            if (removed)
            {
                // Raised once, after the lock is released, unlike the other events.
                OnListenersChanged(new ListenersChangedEventArgs(locSessionId, deviceId,
                    ListenerChangedEventType.Removed) {TotalCount = totalCount});
            }
			return removed;
		}

        public event ListenersChangedEventHandler ListenersChanged;
        protected virtual void OnListenersChanged(ListenersChangedEventArgs e)
        {
            if (ListenersChanged != null)
            {
                ListenersChanged(this, e);
            }
        }


        #region Custom Serialization
         private SessionListener(SerializationInfo info, StreamingContext context)
         {
             this._listeners = (Hashtable)info.GetValue("SessionListeners", typeof(Hashtable));
         }

 
         public void GetObjectData(SerializationInfo info, StreamingContext context)
         {
             // The synchronized wrapper from Listeners is written under the same key the
             // deserialization constructor reads.
             info.AddValue("SessionListeners", this.Listeners, typeof(Hashtable));
         }

        #endregion
	}

}
