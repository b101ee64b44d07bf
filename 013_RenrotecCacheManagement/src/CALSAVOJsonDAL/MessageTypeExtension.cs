/*
 * Copies each cached message type row into a DAL MessageType, keeping only its id and type and the
 * input order. An empty list gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class MessageTypeExtension
	{
        public static List<MessageType> GetAllItems(this List<MessageTypes> messageTypes)
        {
            return messageTypes.Select(mt =>
                new MessageType()
                {
                    MessageTypeId = mt.MessageTypeId,
                    Type = mt.Type
                }).ToList();
        }




    }
}
