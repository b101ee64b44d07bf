/*
 * Has the same check identifiers and memo list as the request, plus a flag that tells whether the
 * memos were added.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingAddCheckMemoResponse
    {        
        public Guid? CheckId { get; set; }
        public int? CheckNumber { get; set; }
        public List<string> Memos { get; set; }
        public bool Succeeded { get; set; }
    }
}
