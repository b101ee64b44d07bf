/*
 * Defines a contract for a type that accepts a typed list through SetList.
 */
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache
{
    public interface ICompositeEntity<T>
    {
        void SetList(List<T> list);
    }
}
