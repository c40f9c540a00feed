// Part of the device stand-in: the configuration side of the text protocol. It keeps the device's info (IMEI and
// versions; :cfg_info also reports the SIM and keyword states that the security part keeps) and a parameter table
// with default values: :cfg_setparam stages values of known parameters, :cfg_save stores them, :cfg_default stages
// the defaults. While its keyword is set and not entered in the session it refuses them, as a protected device does:
// :cfg_getcfg and :cfg_default answer <CFG_DENIED>:0, :cfg_setparam takes nothing. It can be set silent: then it takes
// every byte and answers nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceStandIn
{
    public partial class FmbDevice
    {
        private const string Denied = "<CFG_DENIED>:0\r";

        private readonly Dictionary<int, string> _staged = new Dictionary<int, string>();
        private bool _silent;

        public string Imei { get; } = "352093081234567";

        public string FirmwareVersion { get; } = "03.27.07";

        public string ConfigurationVersion { get; } = "02.01";

        public string HardwareVersion { get; } = "FMB920";

        public bool RecordsReadingEnabled { get; } = true;

        /// <summary>The values the device resets to.</summary>
        public Dictionary<int, string> DefaultParameters { get; } = new Dictionary<int, string>
        {
            { 101, "1" }, { 102, "0" }, { 1000, "60" }, { 2001, "internet" }, { 2002, "" }, { 11000, "0" }
        };

        /// <summary>The stored parameter table.</summary>
        public Dictionary<int, string> Parameters { get; private set; }

        /// <summary>When set, the device takes every byte and answers nothing (a port where nothing answers).</summary>
        public bool Silent
        {
            get => _silent;
            set
            {
                _silent = value;
                RawHandler = value ? input => input.Count : (Func<List<byte>, int>)null;
            }
        }

        partial void RegisterConfiguration()
        {
            Parameters = new Dictionary<int, string>(DefaultParameters);
            OnText(":cfg_connect", _ => "<CFG_CONNECT>\r");
            OnText(":cfg_info:?", _ => Info());
            OnText(":cfg_getcfg", _ => !Authorized ? Denied : "<CFG_GETCFG>\r" + string.Concat(Parameters.Select(p => $"{p.Key}:{p.Value}\r")) + $"<CFG_END>:{Parameters.Count}\r");
            OnText(":cfg_setparam:", pairs => SetParameters(Authorized ? pairs : string.Empty));
            OnText(":cfg_save", _ =>
            {
                foreach (var parameter in _staged)
                {
                    Parameters[parameter.Key] = parameter.Value;
                }

                _staged.Clear();
                return "<CFG_SAVE>:0\r";
            });
            OnText(":cfg_default", _ =>
            {
                if (!Authorized)
                {
                    return Denied;
                }

                foreach (var parameter in DefaultParameters)
                {
                    _staged[parameter.Key] = parameter.Value;
                }

                return "<Resetting Factory Settings ....Complete>\r";
            });
        }

        private string Info()
        {
            var values = new object[]
            {
                FirmwareVersion, ConfigurationVersion, HardwareVersion, Imei, ActiveSim, Sims[0].State, Sims[1].State,
                Sims[ActiveSim].RetriesLeft, Authorized ? 1 : 0, Sims[ActiveSim].PinEnabled ? 1 : 0, RecordsReadingEnabled ? 1 : 0
            };
            return string.Concat(values.Select((value, id) => $"cfg_info:{id}:{value}\r"));
        }

        /// <summary>Stages each id:value pair of a known parameter; answers how many it took.</summary>
        private string SetParameters(string pairs)
        {
            var taken = 0;
            foreach (var pair in pairs.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var colon = pair.IndexOf(':');
                if (colon > 0 && int.TryParse(pair.Substring(0, colon), out var id) && Parameters.ContainsKey(id))
                {
                    _staged[id] = pair.Substring(colon + 1);
                    taken++;
                }
            }

            return $"<SETPARAM_RESULT>:{taken}\r";
        }
    }
}
