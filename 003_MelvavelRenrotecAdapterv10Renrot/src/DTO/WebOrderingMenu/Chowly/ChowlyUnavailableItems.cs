/*
 * Wraps a public list of item Guid ids and carries no serialization attributes.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Chowly
{
    public class ChowlyUnavailableItems
    {
        public List<Guid> UnavailableItems;
    }
}
