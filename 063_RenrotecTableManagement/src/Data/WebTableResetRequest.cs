/*
 * Carries the check id for a table reset request and its reply.
 */
using System;

namespace Renrotec.TableManagement.Data
{
    public class WebTableResetRequest
    {
        public Guid CheckId { get; set; }

        public WebTableResetRequest()
        {

        }
    }
}
