/*
 * An empty serializable class with no members of its own.
 */
using System;

namespace Renrotec.DAL.DTO
{
    [Serializable]
    public class XMLSerializationBase
    {
    }
}
