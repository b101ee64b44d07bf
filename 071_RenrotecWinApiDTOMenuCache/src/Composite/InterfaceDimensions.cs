/*
 * Wraps a dimension list that starts empty; it has no SetList, so callers replace it through the
 * property.
 */
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class InterfaceDimensions
    {
        public InterfaceDimensions()
        {
            InterfaceDimension = new List<InterfaceDimension>();
        }
        public List<InterfaceDimension> InterfaceDimension { get; set; }
    }
}
