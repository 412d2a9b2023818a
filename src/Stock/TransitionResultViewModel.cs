/*
 * Result of a hearing aid transition: the resulting event logs, the aid's current details and a
 * message.
 */
using System.Collections.Generic;

namespace DORRAVEL.Models.Stock
{
    public class TransitionResultViewModel
    {
        public IEnumerable<EventRecord<HearingAidLogViewModel>> Logs { get; set; }
        public HearingAidViewModel Specs { get; set; }
        public string ResultMessage { get; set; }
    }
}
