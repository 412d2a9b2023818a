/*
 * Mutable record pairing a ContactId with Snr50 and SnrLoss estimates and an aided flag.
 */
namespace DORRAVEL.Models.Audiology
{
    public class AustralianSpinModel
    {
        public int ContactId { get; set; }
        public double Snr50Estimate { get; set; }
        public double SnrLossEstimate { get; set; }
        public bool IsAided { get; set; }
    }
}
