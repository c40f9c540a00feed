/*
 * Builds a device description from key/value pairs returned by the device, or records an error
 * message when no data was obtained. The first constructor parses each key as an integer id from 0
 * to 10 and stores the matching value, converting the numeric fields and flags. Unknown ids,
 * unparsable keys and null values are skipped, and a repeated id overwrites the earlier value. The
 * firmware version decides SupportStatuses through SupportStatusesAndKeyWord.
 */
namespace UI.Core.Communication
{
    using System.Collections.Generic;
    using SerialPortWrapper.Response;

    public class DeviceInfo
    {
        #region Public properties
        /// <summary>
        /// True only when both SIM status values arrived as non-empty strings, so an object from
        /// the error constructor or from a partial reply is not valid.
        /// </summary>
        public bool Valid { get { return !string.IsNullOrEmpty(Sim1Status) && !string.IsNullOrEmpty(Sim2Status); } }

        public string HwVersion { get; private set; }

        public string Imei { get; private set; }

        public string ConfigurationVersion { get; private set; }

        public string FirmwareVersion { get; private set; }

        public int ActiveSim { get; private set; }

        public string Sim1Status { get; private set; }

        public string Sim2Status { get; private set; }

        public int ActiveSimRetryLeft { get; private set; }

        public string ErrorMessage { get; set; }

        public bool InfoAvaliable { get; set; }

        public bool SupportStatuses { get; set; }

        public bool KeywordSupported { get; set; }

        public bool Authorized { get; set; }

        public bool ActiveSimLockEnabled { get; set; }

        public bool ReadRecordsEnabled { get; set; }

        #endregion

        #region Constructors

        public DeviceInfo(IEnumerable<ResponseValue> responseValues)
        {
            // A null sequence leaves InfoAvaliable false and every property at its default, the
            // same as having no data.
            if (responseValues != null)
            {
                InfoAvaliable = true;

                int resultId;
                foreach (var responseValue in responseValues)
                {
                    // Keys are matched by their text, so any key whose ToString gives "3" maps to
                    // Imei.
                    if (responseValue.Value != null && int.TryParse(responseValue.Key.ToString(), out resultId))
                    {
                        if (resultId == 0)
                        {
                            FirmwareVersion = responseValue.Value.ToString();
                            SupportStatuses = SupportStatusesAndKeyWord(FirmwareVersion);
                        }
                        if (resultId == 1)
                        {
                            ConfigurationVersion = responseValue.Value.ToString();
                        }
                        if (resultId == 2)
                        {
                            HwVersion = responseValue.Value.ToString();
                        }
                        if (resultId == 3)
                        {
                            Imei = responseValue.Value.ToString();
                        }
                        if (resultId == 4)
                        {
                            int activeSim = 0;
                            if (int.TryParse(responseValue.Value.ToString(), out activeSim))
                            {
                                // The device reports the SIM index from zero and it is stored
                                // one-based, so a value of "0" gives ActiveSim 1. A non-numeric
                                // value leaves ActiveSim at 0.
                                ActiveSim = activeSim + 1;
                            }
                        }
                        if (resultId == 5)
                        {
                            Sim1Status = responseValue.Value.ToString();
                        }
                        if (resultId == 6)
                        {
                            Sim2Status = responseValue.Value.ToString();
                        }
                        if (resultId == 7)
                        {
                            int activeSimRetryLeft = 0;
                            if (int.TryParse(responseValue.Value.ToString(), out activeSimRetryLeft))
                            {
                                ActiveSimRetryLeft = activeSimRetryLeft;
                            }
                        }
                        if (resultId == 8)
                        {
                            int isAuthorized = 0;
                            if (int.TryParse(responseValue.Value.ToString(), out isAuthorized))
                            {
                                // Any numeric value for id 8 marks keyword support, but only 1
                                // counts as authorized, so "0" gives KeywordSupported true and
                                // Authorized false.
                                KeywordSupported = true;
                                Authorized = isAuthorized == 1;
                            }
                        }
                        if (resultId == 9)
                        {
                            int isActiveSimLockEnabled = 0;
                            if (int.TryParse(responseValue.Value.ToString(), out isActiveSimLockEnabled))
                            {
                                // The flag is true only for exactly 1; other numbers and
                                // non-numeric text leave it false.
                                ActiveSimLockEnabled = isActiveSimLockEnabled == 1;
                            }
                        }
                        if (resultId == 10)
                        {
                            int isReadRecordsEnabled = 0;
                            if (int.TryParse(responseValue.Value.ToString(), out isReadRecordsEnabled))
                            {
                                ReadRecordsEnabled = isReadRecordsEnabled == 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used when no reply was obtained: InfoAvaliable is false, and Valid is false because the
        /// SIM statuses stay null.
        /// </summary>
        public DeviceInfo(string errorMessage)
        {
            this.InfoAvaliable = false;
            this.ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Compares as System.Version, so leading zeros are ignored: "01.00.20" equals 1.0.20,
        /// "1.0.21" gives true, "1.0.19" gives false, and text that does not parse gives false.
        /// </summary>
        public bool SupportStatusesAndKeyWord(string version)
        {
            System.Version featureSupportedFrom = new System.Version("01.00.20");
            System.Version parsedVersion;
            return System.Version.TryParse(version, out parsedVersion) && parsedVersion >= featureSupportedFrom;
        }

        #endregion
    }
}
