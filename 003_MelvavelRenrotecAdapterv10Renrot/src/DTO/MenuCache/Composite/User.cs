/*
 * Reuses MELVAVEL.DAL.Models.User under this namespace, adding serialization attributes and no
 * members of its own.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class User : MELVAVEL.DAL.Models.User
    {
    }
}
