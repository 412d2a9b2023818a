/*
 * Carries a contact's numeric identifier, full name and any number of email addresses for display.
 */
using System.Collections.Generic;

namespace DORRAVEL.Models
{
    public class ContactViewModel
    {
        public int ContactID { get; set; }
        public string FullName { get; set; }
        public IEnumerable<string> Emails { get; set; }
    }
}
