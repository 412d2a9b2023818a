/*
 * Record type codes for hearing data. Codes 1 to 3 have short names and 4 to 16 share the SPT
 * prefix. No member is 0, so a default value has no name.
 */
namespace DORRAVEL.Models.Fitting
{
    /// <summary>
    /// Represents the types of hearing data records.
    /// </summary>
    public enum HearingDataTypeID
    {
        HTL = 1,
        BCL = 2,
        ICL = 3,

        SPT_Voicing = 4,
        SPT_Nasality = 5,
        SPT_Affrication = 6,
        SPT_HFNoise = 7,
        SPT_ConsonantPlace = 8,
        SPT_Manner = 9,
        SPT_ConsonantPlace2 = 10,
        SPT_Diphthongisation = 11,
        SPT_VowelHeight = 12,
        SPT_VowelPlace = 13,
        SPT_VowelLength = 14,
        SPT_VowelContour = 15,
        SPT_LipRounding = 16
    }
}
