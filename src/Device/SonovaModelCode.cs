/*
 * Every Sonova model code has the same name and number as its MarketingModel counterpart, so a
 * cast by value keeps the name. No member is 0.
 */
namespace DORRAVEL.Models.Device
{
    public enum SonovaModelCode
    {
        M90_312 = 500494,
        M70_312 = 500493,
        M50_312 = 500492,
        M30_312 = 500491,

        M90_312T = 500498,
        M70_312T = 500497,
        M50_312T = 500496,
        M30_312T = 500495,

        M90_13T = 500519,
        M70_13T = 500518,
        M50_13T = 500517,
        M30_13T = 500516,

        M90_RT = 500490,
        M70_RT = 500489,
        M50_RT = 500488,
        M30_RT = 500487,

        M90_R = 500486,
        M70_R = 500485,
        M50_R = 500440,
        M30_R = 500439,

        Shift = 515020
    }
}
