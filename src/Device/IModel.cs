using DynamicHearing.Eulear.EulearApi;
using DORRAVEL.Models.Device;

namespace DORRAVEL.Models.Device
{
    /// <summary>
    /// Provides metadata used in query, test, fitting, and dispensing operations.  Different
    /// hearing aid platforms provide different capabilities.
    /// </summary>
    public interface IModel
    {
       /// <summary>
       /// The three vendor codes are nullable, so any of them may be absent for a given model.
       /// </summary>
       MarketingModel MarketingModel { get; }
       HearingAidPlatform DspPlatform { get; }
       Manufacturer Manufacturer { get; }
       int FftBinCount { get; }
       HltModelCode? HltCode { get; }
       DorravelModelCode? DorravelCode { get; }
       SonovaModelCode? SonovaCode { get; }
    }
}
