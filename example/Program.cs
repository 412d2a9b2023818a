// The library's one short example: reads a fitting patch and summarises it, then reads or fetches
// a speech perception test.
// Usage: dotnet run --project example -- PATCH.xml APPVERSION [SPT SERVICEURI]
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DORRAVEL.Models;
using DORRAVEL.Models.Audiology;
using DORRAVEL.Models.Device;
using DORRAVEL.Models.Fitting;

// The patch file named by the first argument is read as XML into a Tuneup, and the using block
// closes the reader before anything is printed.
Tuneup tuneup;
using (var reader = File.OpenText(args[0]))
{
    tuneup = (Tuneup)new XmlSerializer(typeof(Tuneup)).Deserialize(reader);
}

Console.WriteLine($"Person: {tuneup.PersonName}");
Console.WriteLine($"Session type: {tuneup.TypeOfSession}");
Console.WriteLine($"Scope: {tuneup.Scope}");
// Model number and serial together decide the device; a null result is printed as not resolved
// rather than dereferenced.
var device = HearingAidModelFactory.GetModelFromBasicInfo(tuneup.HearingAidInfo.ModelNum, tuneup.HearingAidInfo.SerialNum);
Console.WriteLine(device == null
    ? "Device: not resolved"
    : $"Device: {device.Manufacturer}, {device.DspPlatform}, {device.MarketingModel}");
foreach (var program in tuneup.HearingAidInfo.Programs)
{
    Console.WriteLine($"Program {program.ProfileNumber}: {program.ProgramCode}");
}
Console.WriteLine("HTLs: " + string.Join(", ", tuneup.HTLs.Select(htl => $"{htl.Key} Hz {htl.Value} dB")));
// The second argument must parse as a Version or Version.Parse throws; when validation fails, the
// out value carries the message that is printed.
Console.WriteLine(tuneup.IsDataValid(Version.Parse(args[1]), out var invalid)
    ? $"Valid for app version {args[1]}"
    : $"Not valid for app version {args[1]}: {invalid.ErrorMessage}");

// Without both the SPT text and a service URI, the program stops after the patch summary with exit
// code 0.
if (args.Length < 4)
{
    return 0;
}

try
{
    // Text that TryParse accepts is used as it is; any other text is treated as a key or link and
    // fetched from the service at the fourth argument.
    if (!SpeechPerceptionTest.TryParse(args[2], out var spt))
    {
        spt = await SpeechPerceptionTest.FetchAsync(args[2], new Uri(args[3]));
    }

    Console.WriteLine($"SPT: {spt.Name}, {spt.Date:yyyy-MM-dd}");
    Console.WriteLine($"Scores: vowel {spt.VowelScore}, consonant {spt.ConsonantScore}, word {spt.WordScore}, no responses {spt.NoResponses}");
    foreach (var feature in SpeechPerceptionTest.AllFeatures)
    {
        Console.WriteLine($"  {feature}: {spt.GetValue(feature)}");
    }
}
catch (DORRAVELHttpRequestException e)
{
    // Only a failed HTTP status is caught here, and it becomes exit code 1; any other exception
    // propagates.
    Console.WriteLine($"SPT fetch failed with status {e.StatusCode}: {e.Message}");
    return 1;
}

return 0;
