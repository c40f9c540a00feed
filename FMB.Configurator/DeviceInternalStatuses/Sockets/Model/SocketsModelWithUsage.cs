/*
 * Describes a socket row identified by its usage enum, whose description becomes the visible type
 * text under a fixed "Socket" label.
 */
using System;
using System.Windows;
using UI.Core.Helpers;

namespace FMB.Configurator.DeviceInternalStatuses.Sockets.Model
{
    public class SocketsModelWithUsage : SocketsModelBase
    {
        /// <summary>
        /// Kept as a plain Enum so one class can hold either socket 0's or socket 1's usage type.
        /// </summary>
        private readonly Enum _usage;

        public SocketsModelWithUsage(string ip, NetworkType? networkType, string port, Status? status, Enum usage)
            : base(ip, networkType, port, status)
        {
            _usage = usage;
        }

        public override string Type => _usage.GetAttributeOfTypeDescription();

        public override string SocketLabel => "Socket";

        public override Visibility TypeVisibility => Visibility.Visible;
    }
}
