/*
 * Wraps a byte count and renders it as text in the largest binary unit (powers of 1024) that holds
 * it, while MegaBytes gives the same count as a fractional 1024×1024 value.
 */
using System;

namespace FMB.Configurator.Converters.Helpers
{
    internal class StorageSize
    {
        public ulong Bytes { get; private set; }
        public const double BytesInMegaByte = 1048576;

        private StorageSize(ulong value)
        {
            Bytes = value;
        }

        public double MegaBytes => Bytes / BytesInMegaByte;

        public static StorageSize FromBytes(ulong value)
        {
            return new StorageSize(value);
        }

        public string GetHighestUnitValue()
        {
            return GetHighestUnitValue(false);
        }

        /// <summary>
        /// Walks the units until Bytes is under 1024^(i+1), then divides by 1024^i. Units at or
        /// past widestToShow get up to two decimals, and smaller ones are floored. Example: 1572864
        /// bytes stops at i = 2 with 1.5, so expandMegaBytes true yields "1.5 MB" and false yields
        /// "1 MB".
        /// </summary>
        public string GetHighestUnitValue(bool expandMegaBytes)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            var widestToShow = expandMegaBytes
                                  ? 2
                                  : 3;
            for (var i = 0; i < units.Length; i++)
            {
                if (Bytes < Math.Pow(1024, i + 1))
                {
                    var doubleValue = Bytes / Math.Pow(1024, i);
                    if (i >= widestToShow)
                    {
                        return $"{doubleValue.ToString("0.##")} {units[i]}";
                    }
                    else
                    {
                        return $"{Math.Floor(doubleValue)} {units[i]}";
                    }
                }
            }

            return "0B";
        }
    }
}
