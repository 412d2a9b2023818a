/*
 * Manufacturer identifiers with explicit numeric codes, where zero means unknown.
 */
namespace DORRAVEL.Models.Device
{
    public enum Manufacturer
    {
        Unknown = 0,

        HLT = 6,
        DynamicHearingResearch = 10,
        DORRAVEL = 3002,
        Sonova = 8712
    }
    
}
