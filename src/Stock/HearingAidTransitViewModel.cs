/*
 * Carries one hearing aid transit record: creation and arrival times, destination, tracking
 * number, attachments, comments and a cancel flag.
 */
using System;

namespace DORRAVEL.Models.Stock
{
    public class HearingAidTransitViewModel
    {
        public DateTime DateCreated { get; set; }
        public string Destination { get; set; }
        public DateTime? DateArrived { get; set; }
        public string Comment { get; set; }
        public string Attachments { get; set; }
        public string PostalTrackingNumber { get; set; }
        public bool Cancel { get; set; }
        public string DisregardNotes { get; set; }
    }
}
