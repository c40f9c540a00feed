/*
 * Parses the semicolon-separated text written by FileStore.SemiColonSeparated back into a
 * ConfigurationPortation.
 */
using FMB.Portation;
using System;
using System.IO;
using Jalterex.Functional;

namespace FMB.Portation.Serialization
{
    public class ConfigPortationDeserializer
    {
        const char Separator = ':';

        public Result<ConfigurationPortation> Deserialize(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            using (StreamReader sr = new StreamReader(ms))
            {
                return this.Deserialize(sr);
            }
        }

        public Result<ConfigurationPortation> Deserialize(StreamReader reader)
        {
            var configPortationStr = reader.ReadToEnd();

            var split = configPortationStr.Split(';');
            var portation = new ConfigurationPortation();
            // The first five segments are the headers in fixed order. Only the text between the
            // first and any second colon is kept, and a segment with no colon throws.
            portation.Version = split[0].Split(Separator)[1];
            portation.HwVersion = split[1].Split(Separator)[1];
            portation.Title = split[2].Split(Separator)[1];
            portation.MinConfiguratorVersion = split[3].Split(Separator)[1];
            portation.FmType = split[4].Split(Separator)[1];

            // Stops one short of the end because the trailing semicolon leaves an empty last
            // segment. For example, two items give eight segments, read at indices 5 and 6.
            for (int i = 5; i < split.Length -1; i++)
            {
                var parameters = split[i].Split(Separator);

                string value = null;
                int id;

                if (Int32.TryParse(parameters[0], out id))
                {
                    if (parameters.Length > 1)
                    {
                        // Takes everything after the first colon, so colons inside the value
                        // survive. A segment without a colon gets a null value.
                        value = split[i].Substring(parameters[0].Length + 1);
                    }
                }
                else
                {
                    return Result.Fail<ConfigurationPortation>("Failed to deserialize");
                }

                var configurationPortationItem = new ConfigurationPortationItem() {Id = id,Value = value};

                portation.ConfigurationPortationItems.Add(configurationPortationItem);
            }

            return Result.Ok(portation);

        }
    }
}
