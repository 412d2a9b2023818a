/*
 * Sizes 0 to 4 match their numbers, and 255 marks an unknown size.
 */
namespace DORRAVEL.Models.Fitting
{
    public enum TubeSize
    {
        Size0 = 0,
        Size1 = 1,
        Size2 = 2,
        Size3 = 3,
        Size4 = 4,
        Unknown = 255
    }
}
