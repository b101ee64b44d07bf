/*
 * Data holder that pairs an account language's Guid id with its language string.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class AccountLanguage
    {
        public Guid AccountLanguageId { get; set; }
        public string Language { get; set; }
    }
}
