/*
 * Turns the device's raw status responses into display models for up to six sockets. Map copies
 * each matching response value into a fixed table of keyed InternalStatus entries. It then passes
 * each socket's group of entries to a per-socket mapper and returns the non-null results in socket
 * order. The table is kept between calls, so a key missing from a later response keeps the value
 * it had before. Sockets 0 and 1 also read a usage entry, which decides whether the socket is
 * shown as a usage-typed model or as a numbered one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows;
using FMB.Configurator.DeviceInternalStatuses.Sockets.Model;
using SerialPortWrapper.Response;
using UI.Core.Helpers;

namespace FMB.Configurator.DeviceInternalStatuses.Sockets
{
    public class MapSocketModel
    {
        /// <summary>
        /// Fixed table of response keys to statuses, filled in the constructor and updated in place
        /// by Map; entries are never added or removed, so the indexers in Map always find their
        /// keys.
        /// </summary>
        private readonly Dictionary<ushort, InternalStatus> _socketStatuses;

        public MapSocketModel()
        {
            _socketStatuses = new Dictionary<ushort, InternalStatus>
            {
                //Sock 0
                {517, new InternalStatus("Sock 0 status", InternalStatusGroup.Sockets)},
                {518, new InternalStatus("Sock 0 type", InternalStatusGroup.Sockets)},
                {519, new InternalStatus("Sock 0 IP", InternalStatusGroup.Sockets)},
                {520, new InternalStatus("Sock 0 port", InternalStatusGroup.Sockets)},
                {548, new InternalStatus("Sock 0 usage type", InternalStatusGroup.Sockets)},
                //Sock 1
                {521, new InternalStatus("Sock 1 status", InternalStatusGroup.Sockets)},
                {522, new InternalStatus("Sock 1 type", InternalStatusGroup.Sockets)},
                {523, new InternalStatus("Sock 1 IP", InternalStatusGroup.Sockets)},
                {524, new InternalStatus("Sock 1 port", InternalStatusGroup.Sockets)},
                {549, new InternalStatus("Sock 1 usage type", InternalStatusGroup.Sockets)},
                //Sock 2
                {525, new InternalStatus("Sock 2 status", InternalStatusGroup.Sockets)},
                {526, new InternalStatus("Sock 2 type", InternalStatusGroup.Sockets)},
                {527, new InternalStatus("Sock 2 IP", InternalStatusGroup.Sockets)},
                {528, new InternalStatus("Sock 2 port", InternalStatusGroup.Sockets)},
                //Sock 3
                {529, new InternalStatus("Sock 3 status", InternalStatusGroup.Sockets)},
                {530, new InternalStatus("Sock 3 type", InternalStatusGroup.Sockets)},
                {531, new InternalStatus("Sock 3 IP", InternalStatusGroup.Sockets)},
                {532, new InternalStatus("Sock 3 port", InternalStatusGroup.Sockets)},
                //Sock 4
                {533, new InternalStatus("Sock 4 status", InternalStatusGroup.Sockets)},
                {534, new InternalStatus("Sock 4 type", InternalStatusGroup.Sockets)},
                {535, new InternalStatus("Sock 4 IP", InternalStatusGroup.Sockets)},
                {536, new InternalStatus("Sock 4 port", InternalStatusGroup.Sockets)},
                //Sock 5
                {537, new InternalStatus("Sock 5 status", InternalStatusGroup.Sockets)},
                {538, new InternalStatus("Sock 5 type", InternalStatusGroup.Sockets)},
                {539, new InternalStatus("Sock 5 IP", InternalStatusGroup.Sockets)},
                {540, new InternalStatus("Sock 5 port", InternalStatusGroup.Sockets)},
            };
        }

        public ObservableCollection<SocketsModelBase> Map(List<ResponseValue> responses)
        {
            // Inner join: response keys absent from the table are ignored, and each response key
            // is cast to ushort for the match. If a key appears twice in responses, both rows are
            // produced and the later one overwrites the earlier in ForEach.
            _socketStatuses.Join(responses, x => x.Key, y => (ushort) y.Key, (x, y) => new {x.Key, Status = new InternalStatus(x.Value.Name, y.Value, x.Value.Group)}).ToList().ForEach(x => _socketStatuses[x.Key] = x.Status);

            var sockets = new ObservableCollection<SocketsModelBase>();

            // Sockets 0 and 1 have a fifth, usage entry, and sockets 2 to 5 go straight to the
            // numbered overload of MapSocket.
            SocketsModelBase sock0 = MapSocket0(_socketStatuses[517], _socketStatuses[518], _socketStatuses[519], _socketStatuses[520], _socketStatuses[548]);
            SocketsModelBase sock1 = MapSocket1(_socketStatuses[521], _socketStatuses[522], _socketStatuses[523], _socketStatuses[524], _socketStatuses[549]);
            SocketsModelBase sock2 = MapSocket(_socketStatuses[525], _socketStatuses[526], _socketStatuses[527], _socketStatuses[528], SocketNumber.Two);
            SocketsModelBase sock3 = MapSocket(_socketStatuses[529], _socketStatuses[530], _socketStatuses[531], _socketStatuses[532], SocketNumber.Three);
            SocketsModelBase sock4 = MapSocket(_socketStatuses[533], _socketStatuses[534], _socketStatuses[535], _socketStatuses[536], SocketNumber.Four);
            SocketsModelBase sock5 = MapSocket(_socketStatuses[537], _socketStatuses[538], _socketStatuses[539], _socketStatuses[540], SocketNumber.Five);

            // Only socket 0 can come back as a Closed entry, so for sockets 1 to 5 a closed or
            // unreported socket is simply left out of the list.
            if (sock0 != null)
                sockets.Add(sock0);

            if (sock1 != null)
                sockets.Add(sock1);

            if (sock2 != null)
                sockets.Add(sock2);

            if (sock3 != null)
                sockets.Add(sock3);

            if (sock4 != null)
                sockets.Add(sock4);

            if (sock5 != null)
                sockets.Add(sock5);

            return sockets;
        }

        private SocketsModelBase MapSocket(InternalStatus status, InternalStatus type, InternalStatus ip, InternalStatus port, SocketNumber number)
        {
            // A missing status value is checked before IsStatusClosed, which calls ToString on it
            // and needs it non-null.
            if (status.Value == null || IsStatusClosed(status))
                return null;

            var socketIp = ParseIp(ip);
            var networkType = ParseNetworkType(type);
            var socketPort = ParsePort(port);

            // Reaching here means the socket was not parsed as Closed, so it is recorded as Open
            // even if its status text did not parse at all.
            return new SocketsModelWithoutUsage(socketIp, networkType, socketPort, Status.Open, number);
        }

        /// <summary>
        /// Same as the numbered overload, but the model carries the usage enum, which later
        /// supplies its Type text instead of a socket number label.
        /// </summary>
        private SocketsModelBase MapSocket(InternalStatus status, InternalStatus type, InternalStatus ip, InternalStatus port, Enum usage)
        {
            if (status.Value == null || IsStatusClosed(status))
                return null;

            var socketIp = ParseIp(ip);
            var networkType = ParseNetworkType(type);
            var socketPort = ParsePort(port);

            return new SocketsModelWithUsage(socketIp, networkType, socketPort, Status.Open, usage);
        }

        private static string ParsePort(InternalStatus port)
        {
            return port?.Value?.ToString();
        }

        private static NetworkType? ParseNetworkType(InternalStatus type)
        {
            // Enum.TryParse accepts a member name or its numeric text; anything else gives null
            // rather than a default member.
            return type.Value != null && Enum.TryParse(type.Value.ToString(), out NetworkType networkType) ? networkType : default(NetworkType?);
        }

        public string ParseIp(InternalStatus ip)
        {
            if (ip.Value != null && uint.TryParse(ip.Value.ToString(), out uint ipAddress))
            {
                var address = new IPAddress(ipAddress);

                return address.ToString();
            }

            return null;
        }

        private SocketsModelBase MapSocket1(InternalStatus status, InternalStatus type, InternalStatus ip, InternalStatus port, InternalStatus usage)
        {
            // The usage is parsed before the status checks. If it does not parse, the socket falls
            // back to the numbered model for socket 1.
            Sock1Usage? sock1Usage = null;
            if (usage.Value != null && Enum.TryParse(usage.Value.ToString(), out Sock1Usage usageType))
            {
                sock1Usage = usageType;
            }

            if (status.Value == null)
                return null;

            if (!IsStatusClosed(status))
            {
                return sock1Usage == null ? MapSocket(status, type, ip, port, SocketNumber.One) : MapSocket(status, type, ip, port, sock1Usage);
            }

            // A closed socket 1 is dropped, unlike socket 0 below.
            return null;
        }

        /// <summary>
        /// Returns null only when no status value was reported. A closed socket 0 still yields an
        /// entry with null address, port and type and a Closed status, labelled by its usage if
        /// that parsed, else by its number.
        /// </summary>
        private SocketsModelBase MapSocket0(InternalStatus status, InternalStatus type, InternalStatus ip, InternalStatus port, InternalStatus usage)
        {
            Sock0Usage? sock0Usage = null;
            if (usage.Value != null && Enum.TryParse(usage.Value.ToString(), out Sock0Usage usageType))
            {
                sock0Usage = usageType;
            }

            if (status.Value == null)
                return null;

            if (!IsStatusClosed(status))
            {
                return sock0Usage == null ? MapSocket(status, type, ip, port, SocketNumber.Zero) : MapSocket(status, type, ip, port, sock0Usage);
            }

            if (sock0Usage != null)
            {
                return new SocketsModelWithUsage(null, null, null, Status.Closed, sock0Usage);
            }

            return new SocketsModelWithoutUsage(null, null, null, Status.Closed, SocketNumber.Zero);
        }

        private static bool IsStatusClosed(InternalStatus status)
        {
            // The return value is ignored. When parsing fails, parsedStatus holds the enum's
            // default value, so the result then depends on whether that default is Closed.
            Enum.TryParse(status.Value.ToString(), out Status parsedStatus);

            return parsedStatus == Status.Closed;
        }
    }
}
