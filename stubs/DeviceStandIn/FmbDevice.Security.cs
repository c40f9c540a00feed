// Part of the device stand-in: security over the link. It keeps the keyword that protects the configuration, whether
// this session entered it, the retries left before wrong keywords lock the device and the code that lifts the lock,
// and per SIM card its state, PIN, PIN protection and PIN retries. It answers :sec_* with <SECSTAT>result,secured,
// authorized,locked,retries, :sec_getunlock with <UNLCKCODE>:code and :cfg_pin_op (on the active SIM) with
// <SIMPIN_OP_RESULT>:op,result (0 ok, 1 bad arguments, 2 modem not ready, 3 operation error). A new session (keyword not
// entered) starts each time the host opens the port (Open, for SerialPortLink.Attach), as a real device does on a new connection.
using System;

namespace DeviceStandIn
{
    public partial class FmbDevice
    {
        public const int KeywordRetries = 3;
        public const int PinRetries = 3;

        private static readonly Random UnlockCodes = new Random();
        private bool _loggedIn;

        /// <summary>The keyword that protects the configuration (null: none).</summary>
        public string Keyword { get; set; }

        /// <summary>Whether this session may change the configuration: no keyword is set, or this session entered it.</summary>
        public bool Authorized => Keyword == null || _loggedIn;

        /// <summary>Wrong keywords left before the device locks.</summary>
        public int RetriesLeft { get; set; } = KeywordRetries;

        /// <summary>The code that lifts the lock; null while the device is not locked.</summary>
        public string UnlockCode { get; private set; }

        public bool Locked => UnlockCode != null;

        /// <summary>SIM1 and SIM2.</summary>
        public SimCard[] Sims { get; } = { new SimCard("WORKING"), new SimCard("ABSENT") };

        /// <summary>The SIM in use, 0-based as :cfg_info id 4 reports it; PIN operations act on it.</summary>
        public int ActiveSim { get; set; }

        /// <summary>A new session (connection) has not entered the keyword yet.</summary>
        public void StartSession() => _loggedIn = false;

        /// <summary>The host opens the port: a new connection is a new session. Returns the host's end of the link; while the device reboots, there is no port.</summary>
        public HostStream Open()
        {
            if (Rebooting)
            {
                throw new System.IO.IOException("The port is gone while the device reboots");
            }

            StartSession();
            return Stream;
        }

        partial void RegisterSecurity()
        {
            OnText(":sec_status", _ => SecurityStatus(true));
            OnText(":sec_setkey:", args =>
            {
                var keys = args.Split(',');
                var set = Keyword == null && keys.Length == 2 && keys[0].Length > 0 && keys[0] == keys[1];
                if (set)
                {
                    Keyword = keys[0];
                    _loggedIn = true;
                }

                return SecurityStatus(set);
            });
            OnText(":sec_login:", args => SecurityStatus(EnterKeyword(args)));
            OnText(":sec_changekey:", args =>
            {
                var keys = args.Split(',');
                var changed = keys.Length == 2 && keys[0].Length > 0 && EnterKeyword(keys[1]);
                if (changed)
                {
                    Keyword = keys[0];
                }

                return SecurityStatus(changed);
            });
            OnText(":sec_removekey", _ =>
            {
                var removed = Keyword != null && Authorized && !Locked;
                if (removed)
                {
                    Keyword = null;
                    RetriesLeft = KeywordRetries;
                }

                return SecurityStatus(removed);
            });
            OnText(":sec_getunlock", _ => $"<UNLCKCODE>:{UnlockCode}");
            OnText(":sec_unlock:", code =>
            {
                var unlocked = Locked && code == UnlockCode;
                if (unlocked)
                {
                    UnlockCode = null;
                    RetriesLeft = KeywordRetries;
                }

                return SecurityStatus(unlocked);
            });
            OnText(":cfg_pin_op:", args =>
            {
                var fields = args.Split(',');
                return $"<SIMPIN_OP_RESULT>:{fields[0]},{SimPinOperation(fields)}\r";
            });
        }

        private string SecurityStatus(bool result) =>
            $"<SECSTAT>{Flag(result)},{Flag(Keyword != null)},{Flag(Authorized)},{Flag(Locked)},{RetriesLeft}\r";

        private static int Flag(bool value) => value ? 1 : 0;

        /// <summary>Checks a keyword: the right one authorises the session, a wrong one costs a retry and the last retry locks the device.</summary>
        private bool EnterKeyword(string keyword)
        {
            if (Locked || Keyword == null)
            {
                return false;
            }

            if (keyword == Keyword)
            {
                _loggedIn = true;
                RetriesLeft = KeywordRetries;
                return true;
            }

            if (--RetriesLeft <= 0)
            {
                RetriesLeft = 0;
                _loggedIn = false;
                UnlockCode = UnlockCodes.Next(100000, 1000000).ToString();
            }

            return false;
        }

        /// <summary>Operation codes as the program sends them: 0 disable PIN protection, 1 enable it, 2 change the PIN, 3 enter the PIN.</summary>
        private int SimPinOperation(string[] args)
        {
            var sim = Sims[ActiveSim];
            if (args.Length != 3 || args[0].Length != 1 || !"0123".Contains(args[0]) || args[1].Length == 0 || (args[0] == "2" && args[2].Length == 0))
            {
                return 1;
            }

            if (sim.State == "ABSENT" || sim.State == "INIT")
            {
                return 2;
            }

            if (sim.State == "NEED PUK" || (args[0] == "3") != (sim.State == "NEED PIN"))
            {
                return 3;
            }

            if (args[1] != sim.Pin)
            {
                if (--sim.RetriesLeft <= 0)
                {
                    sim.RetriesLeft = 0;
                    sim.State = "NEED PUK";
                }

                return 3;
            }

            sim.RetriesLeft = PinRetries;
            switch (args[0])
            {
                case "0":
                    sim.PinEnabled = false;
                    break;
                case "1":
                    sim.PinEnabled = true;
                    break;
                case "2":
                    sim.Pin = args[2];
                    break;
                default:
                    sim.State = "WORKING";
                    break;
            }

            return 0;
        }

        public class SimCard
        {
            public SimCard(string state)
            {
                State = state;
            }

            /// <summary>As :cfg_info ids 5/6 report it: ABSENT, INIT, NEED PIN, ENTERING, WORKING or NEED PUK.</summary>
            public string State { get; set; }

            public string Pin { get; set; } = "0000";

            /// <summary>PIN protection (:cfg_info id 9 for the active SIM).</summary>
            public bool PinEnabled { get; set; }

            /// <summary>Wrong PINs left before the SIM needs its PUK (:cfg_info id 7 for the active SIM).</summary>
            public int RetriesLeft { get; set; } = PinRetries;
        }
    }
}
