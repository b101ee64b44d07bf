/*
 * Wraps a margin list that starts empty; it has no SetList, so callers replace it through the
 * property.
 */
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class InterfaceMargins
    {
        public InterfaceMargins()
        {
            InterfaceMargin = new List<InterfaceMargin>();
        }
        public List<InterfaceMargin> InterfaceMargin { get; set; }
    }
}
