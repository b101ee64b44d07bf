/*
 * Contract for wrapper types that take a whole List<T> through SetList.
 */
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache
{
    public interface ICompositeEntity<T>
    {
        void SetList(List<T> list);
    }
}
