/*
 * Holds the fields shared by every socket row and builds its display text: an address line when
 * the socket is fully described and open, otherwise its status text. Subclasses supply the type
 * text, label and type visibility.
 */
using System.Windows;
using UI.Core.Helpers;

namespace FMB.Configurator.DeviceInternalStatuses.Sockets.Model
{
    public abstract class SocketsModelBase
    {
        public string Ip;
        public NetworkType? NetworkType;
        public string Port;
        public Status? Status;

        protected SocketsModelBase(string ip, NetworkType? networkType, string port, Status? status)
        {
            Ip = ip;
            NetworkType = networkType;
            Port = port;
            Status = status;
        }

        public abstract string Type { get; }

        public string Socket
        {
            get
            {
                // All four parts must be present, so for example an open socket whose IP failed to
                // parse shows only its status description; a null Status makes the property null.
                if (Status == Model.Status.Open && Ip != null && Port != null && NetworkType != null)
                    return $"{Ip} : {Port} ({NetworkType.Value.GetAttributeOfTypeDescription()})";

                return Status?.GetAttributeOfTypeDescription();
            }
        }

        public abstract string SocketLabel { get; }

        public abstract Visibility TypeVisibility { get; }
    }
}
