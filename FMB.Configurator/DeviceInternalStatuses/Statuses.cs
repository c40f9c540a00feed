/*
 * Json.NET target for the device's status report, mapping JSON section names that contain spaces
 * and slashes onto properties.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace FMB.Configurator.DeviceInternalStatuses
{
    public class Statuses
    {
        /// <summary>
        /// Values are typed as object, so Json.NET fills them with primitive values for scalars and
        /// JToken instances for nested objects or arrays.
        /// </summary>
        [JsonProperty(PropertyName = "Device info")]
        public Dictionary<string, object> DeviceInfo { get; set; }

        /// <summary>
        /// Each list item maps a name to its own dictionary of fields, allowing several named
        /// sub-sections per list entry.
        /// </summary>
        [JsonProperty(PropertyName = "GNSS Info")]
        public List<Dictionary<string, Dictionary<string, object>>> GnssInfo { get; set; }

        [JsonProperty(PropertyName = "GSM Info")]
        public List<Dictionary<string, Dictionary<string, object>>> GsmInfo { get; set; }

        [JsonProperty(PropertyName = "I/O Info")]
        public Dictionary<string, object> IoInfo { get; set; }

        [JsonProperty(PropertyName = "External I/O Info")]
        public Dictionary<string, object> ExternalIoInfo { get; set; }
    }
}
