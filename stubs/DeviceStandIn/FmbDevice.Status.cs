// Part of the device stand-in: the framed binary protocol. A frame is "FMBX" | request id (4) | command id (2) |
// payload length (2) | payload | CRC-16/ARC (2) of request id..payload, all big-endian; replies echo the request id.
// It answers from its state: status values (paramId -> typed value; name, IMEI, firmware version and SIM state come
// from the rest of the device's state), the data and SMS counters a reset sets to 0,
// an SD card a format empties, LLS sensor ids, and records (Codec 8 AVL data) that a read removes once the host
// confirms. A request with a bad CRC (or an unknown command) gets an ErrorResponse frame: the host's readers take the
// frame with their request id and fail at once on the command id they did not expect, instead of waiting for a timeout.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace DeviceStandIn
{
    public partial class FmbDevice
    {
        private const int AckFrame = 0x0001, GetStatusData = 0x0002, StatusData = 0x0003, FormatSdCard = 0x000C, FormatSdAck = 0x000D;
        private const int FormatSdNack = 0x000F, GetTotalRecordsCount = 0x0010, TotalRecordsCount = 0x0011, GetRecords = 0x0012;
        private const int RecordsData = 0x0013, ErrorResponse = 0x0014, RemoveReadRecords = 0x0015, RequestLlsIds = 0x0016;
        private const int RequestLlsResponse = 0x0017;
        private const int SdCardState = 777, SdFreeSpace = 778, SdTotalSpace = 779;

        private static readonly byte[] FrameProtocolId = Encoding.ASCII.GetBytes("FMBX");

        /// <summary>The type codes of the status values: the index in this array (strings 0x10, IPv4 addresses 0x11).</summary>
        private static readonly Type[] StatusTypes =
            { typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double) };

        private static readonly int[] StatusSizes = { 1, 1, 2, 2, 4, 4, 8, 8, 4, 8 };

        /// <summary>The counters each reset command sets to 0 (its acknowledgement is the next command id).</summary>
        private static readonly Dictionary<int, int> CounterResets = new Dictionary<int, int>
        {
            [0x0004] = 544, [0x0006] = 545, [0x0008] = 546, [0x000A] = 547
        };

        private int _recordsSent;

        /// <summary>The SIM states (<see cref="SimCard.State"/>) by the code status 513 carries.</summary>
        private static readonly string[] SimStates = { "ABSENT", "WORKING", "NEED PIN", "NEED PUK" };

        /// <summary>
        /// Status values by parameter id; each is sent with the type code of its .NET type (string, IPAddress or a number). Times
        /// are seconds (771, 542, 543: since 1970), sizes bytes. Sockets: status (0 closed, 1 open), type (0 TCP, 1 UDP), address
        /// and port of socket n at 517 + 4n; the usage of sockets 0 and 1 at 548 and 549.
        /// </summary>
        public Dictionary<int, object> Status { get; } = new Dictionary<int, object>
        {
            [256] = (byte)1, [257] = (byte)1, [258] = 35u, [259] = (byte)10, [260] = (byte)9, [261] = (byte)0, [262] = (byte)3,
            [263] = (byte)0, [264] = (byte)12, [265] = 54.6872, [266] = 25.2797, [267] = (short)112, [268] = (ushort)0,
            [269] = (ushort)90, [270] = 0.8f, [271] = 1.2f, [272] = 1500u, [273] = (byte)10,
            [512] = (byte)1, [514] = 24602u, [515] = (byte)4, [516] = (byte)2,
            [517] = (byte)1, [518] = (byte)0, [519] = IPAddress.Parse("192.168.1.1"), [520] = (ushort)5027, [548] = (byte)0,
            [521] = (byte)0, [522] = (byte)0, [523] = IPAddress.Any, [524] = (ushort)0, [549] = (byte)0,
            [525] = (byte)0, [526] = (byte)0, [527] = IPAddress.Any, [528] = (ushort)0,
            [529] = (byte)0, [530] = (byte)0, [531] = IPAddress.Any, [532] = (ushort)0,
            [533] = (byte)0, [534] = (byte)0, [535] = IPAddress.Any, [536] = (ushort)0,
            [537] = (byte)0, [538] = (byte)0, [539] = IPAddress.Any, [540] = (ushort)0,
            [541] = 120, [542] = 1765000000L, [543] = 1765000005L, [544] = 20480u, [545] = 4096u, [546] = (ushort)3, [547] = (ushort)5,
            [550] = "WVWZZZ1KZAW000001", [551] = (byte)6, [552] = 1u, [553] = 0x010203u,
            [771] = 1765003600u, [772] = 3600u, [773] = (ushort)12600, [774] = (ushort)4100, [775] = (byte)95, [776] = (sbyte)1,
            [777] = (byte)1, [778] = 1500000u, [779] = 3900000u
        };

        /// <summary>How many status values one StatusData frame carries at most.</summary>
        public int StatusValuesPerFrame { get; } = 8;

        /// <summary>The ids of the LLS fuel sensors the device sees, one byte each.</summary>
        public List<byte> LlsIds { get; } = new List<byte> { 1, 2 };

        /// <summary>The stored records (Codec 8 AVL data), oldest first.</summary>
        public List<byte[]> Records { get; } = new List<byte[]>();

        /// <summary>How many records one RecordsData frame carries at most.</summary>
        public int RecordsPerFrame { get; } = 2;

        /// <summary>When set, every frame the device sends carries a wrong CRC (a noisy line).</summary>
        public bool CorruptCrc { get; set; }

        /// <summary>When set, the StatusData frame of this index (0: the first) carries a wrong CRC.</summary>
        public int? CorruptStatusFrame { get; set; }

        /// <summary>Stores a record with the given time, no GNSS fix and the given 1-byte IO elements; returns its bytes.</summary>
        public byte[] AddRecord(DateTime time, params (byte Id, byte Value)[] io)
        {
            var milliseconds = (ulong)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            var record = BigEndian(milliseconds, 8).Concat(new byte[17]).Concat(new[] { (byte)io.Length, (byte)io.Length })
                .Concat(io.SelectMany(element => new[] { element.Id, element.Value })).Concat(new byte[3]).ToArray();
            Records.Add(record);
            return record;
        }

        partial void RegisterStatus() => OnFrame(ReceiveFrame);

        private int ReceiveFrame(List<byte> input)
        {
            if (input.Count < 14 || !input.Take(4).SequenceEqual(FrameProtocolId))
            {
                return 0;
            }

            var length = 14 + ((input[10] << 8) | input[11]);
            if (input.Count < length)
            {
                return 0;
            }

            var requestId = input.GetRange(4, 4).ToArray();
            var valid = ((input[length - 2] << 8) | input[length - 1]) == Crc16Arc(input.GetRange(4, length - 6));
            AnswerFrame(requestId, valid ? (input[8] << 8) | input[9] : ErrorResponse);
            return length;
        }

        private void AnswerFrame(byte[] requestId, int command)
        {
            switch (command)
            {
                case GetStatusData:
                    var frames = StatusFromState().Concat(Status).OrderBy(value => value.Key).Select((value, index) => new { value, index })
                        .GroupBy(item => item.index / StatusValuesPerFrame, item => EncodeStatus(item.value.Key, item.value.Value))
                        .Select(group => new byte[] { 0 }.Concat(group.SelectMany(bytes => bytes)).ToArray()).ToList();
                    SendFrame(requestId, AckFrame, (byte)frames.Count);
                    for (var index = 0; index < frames.Count; index++)
                    {
                        SendFrame(requestId, StatusData, index == CorruptStatusFrame, frames[index]);
                    }
                    break;
                case FormatSdCard:
                    var present = Convert.ToInt32(Status[SdCardState]) != 0;
                    if (present)
                    {
                        Status[SdFreeSpace] = Status[SdTotalSpace];
                    }

                    SendFrame(requestId, present ? FormatSdAck : FormatSdNack);
                    break;
                case RequestLlsIds:
                    SendFrame(requestId, RequestLlsResponse, LlsIds.ToArray());
                    break;
                case GetTotalRecordsCount:
                    SendFrame(requestId, AckFrame, 1);
                    SendFrame(requestId, TotalRecordsCount, BigEndian((ulong)Records.Count, 4));
                    break;
                case GetRecords:
                    _recordsSent = Math.Min(RecordsPerFrame, Records.Count);
                    SendFrame(requestId, AckFrame, _recordsSent == 0 ? new byte[0] : new byte[] { 1 });
                    if (_recordsSent > 0)
                    {
                        SendFrame(requestId, RecordsData, Records.Take(_recordsSent).SelectMany(record => record).ToArray());
                    }

                    break;
                case RemoveReadRecords:
                    Records.RemoveRange(0, _recordsSent);
                    _recordsSent = 0;
                    SendFrame(requestId, AckFrame);
                    break;
                default:
                    var known = CounterResets.TryGetValue(command, out var counter);
                    if (known)
                    {
                        Status[counter] = Convert.ChangeType(0, Status[counter].GetType());
                    }

                    SendFrame(requestId, known ? command + 1 : ErrorResponse);
                    break;
            }
        }

        /// <summary>The status values the rest of the device's state holds: its name, IMEI, firmware version and SIM state.</summary>
        private Dictionary<int, object> StatusFromState() => new Dictionary<int, object>
        {
            [768] = HardwareVersion, [769] = Imei, [770] = FirmwareVersion, [513] = (byte)Array.IndexOf(SimStates, Sims[ActiveSim].State)
        };

        private void SendFrame(byte[] requestId, int command, params byte[] payload) => SendFrame(requestId, command, false, payload);

        private void SendFrame(byte[] requestId, int command, bool corrupt, byte[] payload)
        {
            var body = requestId.Concat(BigEndian((ulong)command, 2)).Concat(BigEndian((ulong)payload.Length, 2)).Concat(payload).ToList();
            var crc = Crc16Arc(body) ^ (CorruptCrc || corrupt ? 0xFFFF : 0);
            Send(FrameProtocolId.Concat(body).Concat(BigEndian((ulong)crc, 2)).ToArray());
        }

        /// <summary>paramId u16, type code u8, [length u8 for strings], data, as the host's StatusDataResponse reads them.</summary>
        private static IEnumerable<byte> EncodeStatus(int id, object value)
        {
            var head = BigEndian((ulong)id, 2);
            switch (value)
            {
                case string text:
                    var bytes = Encoding.ASCII.GetBytes(text);
                    return head.Concat(new[] { (byte)0x10, (byte)bytes.Length }).Concat(bytes);
                case IPAddress address:
                    // The host reads the four bytes as a big-endian uint and shows new IPAddress(uint) of it, which takes the
                    // first octet from the lowest byte: the octets go last first.
                    return head.Concat(new byte[] { 0x11 }).Concat(address.GetAddressBytes().Reverse());
            }

            var code = Array.IndexOf(StatusTypes, value.GetType());
            var bits = value is float single ? BitConverter.ToUInt32(BitConverter.GetBytes(single), 0)
                : value is double number ? (ulong)BitConverter.DoubleToInt64Bits(number)
                : value is ulong large ? large : unchecked((ulong)Convert.ToInt64(value));
            return head.Concat(new[] { (byte)code }).Concat(BigEndian(bits, StatusSizes[code]));
        }

        private static byte[] BigEndian(ulong value, int size) =>
            Enumerable.Range(0, size).Select(index => (byte)(value >> (8 * (size - 1 - index)))).ToArray();

        /// <summary>CRC-16/ARC (polynomial 0xA001 reflected, initial 0), as the host's Crc16 computes it.</summary>
        private static int Crc16Arc(IEnumerable<byte> data)
        {
            var crc = 0;
            foreach (var b in data)
            {
                crc ^= b;
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                }
            }

            return crc;
        }
    }
}
