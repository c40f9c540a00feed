/*
 * Turns a device's raw statuses, keyed by ushort IDs, together with IO item statuses and socket
 * models, into one grouped Statuses snapshot. ConvertStatusValues lazily runs keyed statuses
 * through the static single-value converter table and passes the rest through. It then appends one
 * combined status per multi-value converter, built from several raw keys. GetStatuses sorts each
 * resulting status by its Group into flat dictionaries or titled sub-groups, appends socket and IO
 * item entries, and wraps everything in a Result. Any exception on the way, including those raised
 * lazily inside the iterator, is logged and returned as a failed Result instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using FMB.Configurator.Converters.DeviceStatusConverters;
using FMB.Configurator.DeviceInternalStatuses.Sockets.Model;
using log4net;
using Jalterex.Functional;

namespace FMB.Configurator.DeviceInternalStatuses
{
    public class StatusesMapper
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Enumerated once in the key loop and again for every multi-converter key lookup, so it
        /// must be re-enumerable and give the same pairs each time. A key present twice yields two
        /// statuses from the first loop, while FirstOrDefault sees only the first of them.
        /// </summary>
        private readonly IEnumerable<KeyValuePair<ushort, InternalStatus>> _internalStatuses;
        /// <summary>
        /// Lookup uses First, so a key listed under two entries would get only the earlier
        /// converter. Keys 771, 544 and 545 also appear in the multi-value table, which reads their
        /// raw values, not these converted ones.
        /// </summary>
        private static readonly List<ValueConverterKeysPair> ValueConverters = new List<ValueConverterKeysPair>
        {
            new ValueConverterKeysPair(new RtcTimeConverter(), 771),
            new ValueConverterKeysPair(new TimeConverter(), 772, 258),
            new ValueConverterKeysPair(new ModuleStatusConverter(), 257),
            new ValueConverterKeysPair(new FixStatusConverter(), 256),
            new ValueConverterKeysPair(new ModemStatusConverter(), 512),
            new ValueConverterKeysPair(new SimStateConverter(), 513),
            new ValueConverterKeysPair(new GprsStatusConverter(), 516),
            new ValueConverterKeysPair(new SignalLevelConverter(), 515),
            new ValueConverterKeysPair(new RtcTimeConverter(), 542, 543),
            new ValueConverterKeysPair(new StorageConverter(), 544, 545),
            new ValueConverterKeysPair(new LatitudeConverter(), 265),
            new ValueConverterKeysPair(new LongitudeConverter(), 266)
        };

        /// <summary>
        /// Each entry consumes its keys together and passes their raw statuses in the listed order;
        /// for example, TotalUIntConverter receives 547 then 546. A key found here and in no
        /// single-value entry is emitted only through this combined result, unless DuplicateValues
        /// also lists it.
        /// </summary>
        private static readonly List<MultiValueConverterKeysPair> MultiValueConverters = new List<MultiValueConverterKeysPair>
        {
            new MultiValueConverterKeysPair(new StartTimeConverter(), 771, 772),
            new MultiValueConverterKeysPair(new SdStorageConverter(), 777, 778, 779),
            new MultiValueConverterKeysPair(new BatteryChargeStatusConverter(), 775, 776),
            new MultiValueConverterKeysPair(new TotalGpsConverter(), 260),
            new MultiValueConverterKeysPair(new TotalTrafficConverter(), 544, 545),
            new MultiValueConverterKeysPair(new TotalUIntConverter(), 547, 546),
        };

        /// <summary>
        /// Lists keys whose raw status is still emitted on its own even though a multi-value
        /// converter also consumes it. This check runs after the single-value one, so a key that
        /// has a single converter takes that path instead.
        /// </summary>
        private static readonly List<ushort> DuplicateValues = new List<ushort> { 544, 545, 546, 547 };

        private readonly IEnumerable<InternalStatus> _ioItemStatuses;
        private ICollection<SocketsModelBase> _sockets;

        public StatusesMapper(IEnumerable<KeyValuePair<ushort, InternalStatus>> internalStatuses, IEnumerable<InternalStatus> ioItemStatuses, ICollection<SocketsModelBase> sockets)
        {
            _internalStatuses = internalStatuses;
            _ioItemStatuses = ioItemStatuses;
            _sockets = sockets;
        }

        public Result<Statuses> GetStatuses()
        {
            try
            {
                // The iterator is lazy: converters actually run during the foreach below, inside
                // the try, so their exceptions also end up in the failed Result.
                var internalStatusesWithConvertedValues = ConvertStatusValues();

                var result = new Statuses
                {
                    DeviceInfo = new Dictionary<string, object> { },
                    GnssInfo = new List<Dictionary<string, Dictionary<string, object>>>(),
                    GsmInfo = new List<Dictionary<string, Dictionary<string, object>>>(),
                    IoInfo = new Dictionary<string, object>(),
                    ExternalIoInfo = new Dictionary<string, object>(),
                };
                var gnssInfo = new Dictionary<string, object>();
                var satellitesInfo = new Dictionary<string, object>();
                var locationInfo = new Dictionary<string, object>();
                var gsmStatusInfo = new Dictionary<string, object>();
                var gprsTrafficInfo = new Dictionary<string, object>();
                var recordsInfo = new Dictionary<string, object>();
                var smsCountInfo = new Dictionary<string, object>();
                // Dictionary.Add throws on a repeated Name within one target dictionary, and an
                // unknown Group throws ArgumentOutOfRangeException; either one aborts the whole
                // mapping into a failed Result.
                foreach (var internalStatus in internalStatusesWithConvertedValues)
                {
                    switch (internalStatus.Group)
                    {
                        case InternalStatusGroup.DeviceInfo:
                            result.DeviceInfo.Add(internalStatus.Name, internalStatus.Value);
                            break;
                        case InternalStatusGroup.GnssStatus:
                            gnssInfo.Add(internalStatus.Name, internalStatus.Value);
                            break;
                        case InternalStatusGroup.Satellites:
                            satellitesInfo.Add(internalStatus.Name, internalStatus.Value);
                            break;
                        case InternalStatusGroup.Location:
                            locationInfo.Add(internalStatus.Name, internalStatus.Value);
                            break;
                        case InternalStatusGroup.GsmStatus:
                            gsmStatusInfo.Add(internalStatus.Name, internalStatus.Value);
                            break;
                        case InternalStatusGroup.GprsTraffic:
                            gprsTrafficInfo.Add(internalStatus.Name, internalStatus.Value);
                            break;
                        case InternalStatusGroup.Records:
                            recordsInfo.Add(internalStatus.Name, internalStatus.Value);
                            break;
                        case InternalStatusGroup.SmsCount:
                            smsCountInfo.Add(internalStatus.Name, internalStatus.Value);
                            break;
                        case InternalStatusGroup.IoInfo:
                            result.IoInfo.Add(internalStatus.Name, internalStatus.Value);
                            break;
                        case InternalStatusGroup.ObdLvcanInfo:
                            result.ExternalIoInfo.Add(internalStatus.Name, internalStatus.Value);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                // Each sub-group is a one-entry dictionary that pairs a title with its items and
                // is added even when empty. The lists therefore keep a fixed order: three GNSS
                // groups, then four GSM groups, with Sockets last.
                result.GnssInfo.Add(GenerateGroup("Gnss status", gnssInfo));
                result.GnssInfo.Add(GenerateGroup("Satellites", satellitesInfo));
                result.GnssInfo.Add(GenerateGroup("Location", locationInfo));

                result.GsmInfo.Add(GenerateGroup("GSM status", gsmStatusInfo));
                result.GsmInfo.Add(GenerateGroup("GPRS traffic", gprsTrafficInfo));
                result.GsmInfo.Add(GenerateGroup("Records", recordsInfo));
                result.GsmInfo.Add(GenerateGroup("SMS count", smsCountInfo));

                var socketsInfo = new Dictionary<string, object>();
                // A socket whose type is shown is keyed as "label (type)", and any other socket by
                // its label alone; two sockets yielding the same key make Add throw.
                foreach (var socket in _sockets)
                {
                    if (socket.TypeVisibility == System.Windows.Visibility.Visible)
                    {
                        socketsInfo.Add($"{socket.SocketLabel} ({socket.Type})", socket.Socket);
                        continue;
                    }

                    socketsInfo.Add(socket.SocketLabel, socket.Socket);
                }

                result.GsmInfo.Add(GenerateGroup("Sockets", socketsInfo));

                // IO item values are stored as strings and added after the grouped IoInfo
                // statuses. A Name already used there, or a null Value, therefore throws and fails
                // the mapping.
                foreach (var internalStatus in _ioItemStatuses)
                {
                    result.IoInfo.Add(internalStatus.Name, internalStatus.Value.ToString());
                }

                return Result.Ok(result);
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Failed to map statuses. Error: {0}", ex);
                return Result.Fail<Statuses>(ex.ToString());
            }
        }

        private static Dictionary<string, Dictionary<string, object>> GenerateGroup(
            string name,
            Dictionary<string, object> items)
            => new Dictionary<string, Dictionary<string, object>>
            {
                { name, items },
            };

        internal IEnumerable<InternalStatus> ConvertStatusValues()
        {
            var keysWithConverters = ValueConverters.SelectMany(x => x.Keys).ToArray();
            var keysWithMultiConverters = MultiValueConverters.SelectMany(x => x.Keys).ToArray();
            foreach (var internalStatusPair in _internalStatuses)
            {
                // A single-value converter receives the whole InternalStatus. Its result keeps the
                // original Name and Group, and a result that is not an InternalStatus drops the
                // status entirely.
                if (keysWithConverters.Contains(internalStatusPair.Key))
                {
                    IValueConverter converter = ValueConverters.First(x => x.Keys.Contains(internalStatusPair.Key)).Converter;
                    var convertedObj = converter.Convert(internalStatusPair.Value, null, null, null);
                    if (convertedObj is InternalStatus convertedStatus)
                    {
                        convertedStatus.Name = internalStatusPair.Value.Name;
                        convertedStatus.Group = internalStatusPair.Value.Group;
                        yield return convertedStatus;
                    }

                    continue;
                }

                if (DuplicateValues.Contains(internalStatusPair.Key))
                {
                    yield return internalStatusPair.Value;
                    continue;
                }

                // Keys consumed by a multi-value converter are withheld here and reappear only
                // inside its combined result.
                if (!keysWithMultiConverters.Contains(internalStatusPair.Key))
                {
                    yield return internalStatusPair.Value;
                }
            }

            foreach (var multiValueConverter in MultiValueConverters)
            {
                var internalStatusList = new object[multiValueConverter.Keys.Length];
                for (var i = 0; i < multiValueConverter.Keys.Length; i++)
                {
                    // A key missing from the input yields the default pair, so that slot holds
                    // null and the converter receives it as null.
                    var internalStatusPair = _internalStatuses.FirstOrDefault(x => x.Key == multiValueConverter.Keys[i]);
                    internalStatusList[i] = internalStatusPair.Value;
                }

                var convertedObj = multiValueConverter.Converter.Convert(internalStatusList, null, null, null);
                if (convertedObj is InternalStatus convertedStatus)
                {
                    // The combined status takes its Group from the first key's status and keeps
                    // whatever Name the converter gave it.
                    convertedStatus.Group = ((InternalStatus)internalStatusList[0]).Group;
                    yield return convertedStatus;
                }
            }
        }
    }

    /// <summary>
    /// Binds one IValueConverter to keys it handles one at a time, with Keys holding the params
    /// list in the order given.
    /// </summary>
    public class ValueConverterKeysPair
    {
        public ushort[] Keys { get; set; }
        public IValueConverter Converter { get; set; }

        public ValueConverterKeysPair(IValueConverter converter, params ushort[] keys)
        {
            Keys = keys;
            Converter = converter;
        }
    }

    /// <summary>
    /// Binds one IMultiValueConverter to keys whose statuses it combines, with Keys fixing the
    /// order of its input array.
    /// </summary>
    public class MultiValueConverterKeysPair
    {
        public ushort[] Keys { get; set; }
        public IMultiValueConverter Converter { get; set; }

        public MultiValueConverterKeysPair(IMultiValueConverter converter, params ushort[] keys)
        {
            Keys = keys;
            Converter = converter;
        }
    }
}
