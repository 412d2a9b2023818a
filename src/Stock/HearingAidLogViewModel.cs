/*
 * Event payload for a hearing aid log entry, holding a status, a staff comment and image
 * thumbnails; its EventType is this class's name.
 */
using System.Collections.Generic;

namespace DORRAVEL.Models.Stock
{
    public class HearingAidLogViewModel : EventDetails
    {
        public int HearingAidID { get; set; }
        public string Status { get; set; }
        public string StaffComment { get; set; }
        public IEnumerable<HearingAidImageViewModel> Thumbnails { get; set; }
    }
}
