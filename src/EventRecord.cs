/*
 * Pairs an event's id, creation time and staff name with a typed payload.
 */
using System;

namespace DORRAVEL.Models
{
    public class EventRecord<TDetails> where TDetails : EventDetails
    {
        public int EventId { get; set; }
        /// <summary>
        /// Null when Details is null; otherwise it is the payload's runtime class name.
        /// </summary>
        public string EventType => Details?.EventType;
        public DateTime CreationTime { get; set; }
        public string StaffName { get; set; }
        public TDetails Details { get; set; }
    }
}
