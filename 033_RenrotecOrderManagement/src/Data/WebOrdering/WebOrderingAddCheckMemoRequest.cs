/*
 * Request to attach text memos to a check, named by a nullable id or a nullable number.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    public class WebOrderingAddCheckMemoRequest
    {
        public Guid? CheckId { get; set; }
        public int? CheckNumber { get; set; }
        public List<string> Memos { get; set; }
    }
}
