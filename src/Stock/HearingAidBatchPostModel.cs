/*
 * Describes a batch of hearing aids of one model, colour and location, received together and
 * listed by serial number.
 */
using System;

namespace DORRAVEL.Models.Stock
{
    public class HearingAidBatchPostModel
    {
        public string[] SerialList { get; set; }
        public string Model { get; set; }
        public string Colour { get; set; }
        public string Location { get; set; }
        public DateTime DateReceived { get; set; }
    }
}
