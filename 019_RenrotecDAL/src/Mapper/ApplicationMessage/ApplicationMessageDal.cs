/*
 * Reads and inserts ApplicationMessage rows through the DataContext that GenericDal supplies.
 * Lookups by id run as a database query. Lookups by code or type first load every message with
 * ToList and then filter in memory, comparing lowercased strings so that case is ignored. An
 * insert adds the entity, runs the base pre-insert hook, saves, runs the post-insert hook and
 * returns the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.ObjectRelationalMapper;

namespace Renrotec.DAL.Mapper.ApplicationMessage
{
    public class ApplicationMessageDal : GenericDal<Renrotec.DAL.ApplicationMessage>
    {
        /// <summary>
        /// Key selector read by the GenericDal base.
        /// </summary>
        protected override Func<Renrotec.DAL.ApplicationMessage, Guid> PrimaryKeyField
        {
            get
            {
                return applicationMessage => applicationMessage.ApplicationMessageId;
            }
        }

        public override List<Renrotec.DAL.ApplicationMessage> SelectRecordAll()
        {
            return DataContext.ApplicationMessages.Select(messages => messages)
                .ToList();
        }

        public override Renrotec.DAL.ApplicationMessage SelectRecordById(Guid id)
        {
            // Returns null when no message has this id.
            return DataContext.ApplicationMessages
                .Where(messages => messages.ApplicationMessageId == id)
                .FirstOrDefault();
        }

        public Renrotec.DAL.ApplicationMessage SelectByApplicationByMessageCode(ApplicationMessageCode messageCode)
        {
            // ToString gives the enum member's name, and lowering both sides makes the match
            // ignore case. The first match in load order is returned, or null if there is none.
            var code = messageCode.ToString().ToLower();
            return
                DataContext.ApplicationMessages.ToList()
                    .FirstOrDefault(x => x.Code.ToLower() == code);
        }

        public Renrotec.DAL.ApplicationMessage SelectByApplicationByMessageCodeString(string messageCode)
        {
            // A null code stays null, and a row with a Code never compares equal to it, so the
            // method returns null.
            var code = messageCode == null ? null : messageCode.ToLower();
            return
                DataContext.ApplicationMessages.ToList()
                    .FirstOrDefault(x => x.Code.ToLower() == code);
        }

        public List<Renrotec.DAL.ApplicationMessage> SelectByApplicationByMessageType(ApplicationMessageType messageType)
        {
            // Each loaded message's MessageType.Type is compared with the enum name, ignoring
            // case. Every match is returned, and the list is empty when none match.
            return
                DataContext.ApplicationMessages.ToList()
                    .Where(x => x.MessageType.Type.ToLower() == messageType.ToString().ToLower())
                    .ToList();
        }

        public override Guid InsertRecord(Renrotec.DAL.ApplicationMessage entity, Guid currentUser)
        {
            // The entity is added before the pre-insert hook runs, so anything the hook sets on it
            // is written by the SaveChanges that follows.
            DataContext.ApplicationMessages.Add(entity);
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);
            return entity.ApplicationMessageId;
        }
    }
}
