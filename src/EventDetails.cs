/*
 * Base class for event payloads; EventType gives the runtime subclass name and is left out of
 * JSON.
 */
using Newtonsoft.Json;

namespace DORRAVEL.Models
{
    public abstract class EventDetails
    {
        [JsonIgnore]
        public string EventType => GetType().Name;
    }
}
