/*
 * Flat display record for one word test: its id, the person's name and email, the date and the
 * branch location.
 */
using System;

namespace DORRAVEL.Models.Audiology
{
    public class WordTestViewModel
    {
        public int WordTestID { get; set; }

        public string PersonFullName { get; set; }

        public string EmailAddress { get; set; }

        public DateTime WordTestDate { get; set; }

        public string BranchLocation { get; set; }
    }
}
