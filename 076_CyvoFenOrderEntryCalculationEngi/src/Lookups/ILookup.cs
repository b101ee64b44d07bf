/*
 * Fetches items of one type, singly by Guid or all as a list.
 */
using System;
using System.Collections.Generic;

namespace CyvoFen.OrderEntry.CalculationEngine.Lookups
{
    public interface ILookup<T>
    {
        T SelectById(Guid id);
        List<T> SelectAll();
    }
}
