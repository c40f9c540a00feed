/*
 * Describes the target device as an immutable value: type, IMEI, parsed version and the original
 * version text. Create with a string parses the leading numeric part of the text into a Version
 * and keeps the raw text alongside it, so both are available later. DetectType returns a copy
 * switched to the FMB type when the firmware file name ends in ".xim"; in every other case it
 * returns the same instance. Instances are only made through Create, DetectType or the Empty
 * value.
 */
using System;
using System.Text.RegularExpressions;

namespace Jalterex.Firmware
{
    public sealed class Device
    {
        /// <summary>
        /// Built through the private constructor rather than ParseVersion, so it doesn't need
        /// VersionRegex, which is assigned in the static constructor after field initializers run.
        /// </summary>
        public static readonly Device Empty = new Device( Conventions.DeviceType.NoDevice, string.Empty, new Version(),string.Empty );

        private readonly Conventions.DeviceType _type;

        private readonly string _imei;

        private readonly Version _version;

        private readonly string _versionText;

        private static readonly Regex VersionRegex;

        private Device(Conventions.DeviceType type, string imei, Version version, string versionText)
        {
            _type = type;
            _imei = imei;
            _version = version;
            _versionText = versionText;
        }

        public static Device Create(Conventions.DeviceType type, string imei, Version version,string versionText)
        {
            return new Device(type, imei, version, versionText);
        }

        public static Device Create(Conventions.DeviceType type, string imei, string version)
        {
            return Create(type, imei, ParseVersion( version ), version);
        }

        public Conventions.DeviceType Type
        {
            get { return _type; }
        }

        public string Imei
        {
            get { return _imei; }
        }

        public Version Version
        {
            get { return _version; }
        }

        public string VersionText
        {
            get { return _versionText; }
        }

        public Device DetectType(string filename)
        {
            if (filename == null) return this;
           
            if (_type == Conventions.DeviceType.FMB) return this;
           
            if ( !filename.EndsWith(".xim", StringComparison.OrdinalIgnoreCase))
                return this;
            
            // A new instance is returned because all fields are readonly; only the type changes.
            return new Device(Conventions.DeviceType.FMB, _imei, _version, _versionText);
        }

        static Device()
        {
            // Matches two to four dot-separated numbers at the start of the text, ignoring any
            // suffix.
            VersionRegex = new Regex("^(?<Version>(\\d+)(\\.\\d+){1,3})", RegexOptions.Compiled | RegexOptions.CultureInvariant);
        }

        private static Version ParseVersion(string version)
        {
            var match = VersionRegex.Match(version);
            // Text with no leading "n.n" form, such as "abc" or a bare "5", yields version 0.0.
            if( !match.Success) return new Version();

            Version ver;
            
            // Example: "03.25.14_rev" matches "03.25.14" and parses to Version(3,25,14).
            return !System.Version.TryParse(match.Groups["Version"].Value, out ver) 
                ? new Version() 
                : ver;
        }

        public override string ToString()
        {
            return String.Format("{0},{1},{2}", _type, _imei, _version);
        }
    }
}
