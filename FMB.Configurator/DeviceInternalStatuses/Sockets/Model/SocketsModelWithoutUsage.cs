/*
 * Describes a socket row identified only by its number. The number's description becomes the
 * label, and the type column is collapsed because no usage is known.
 */
using System.Windows;
using UI.Core.Helpers;

namespace FMB.Configurator.DeviceInternalStatuses.Sockets.Model
{
    public class SocketsModelWithoutUsage : SocketsModelBase
    {
        private readonly SocketNumber _socketNumber;

        public SocketsModelWithoutUsage(string ip, NetworkType? networkType, string port, Status? status, SocketNumber socketNumber)
            : base(ip, networkType, port, status)
        {
            _socketNumber = socketNumber;
        }

        /// <summary>
        /// There is no usage for this row, so there is no type text; TypeVisibility hides the
        /// column that would show it.
        /// </summary>
        public override string Type => null;

        public override string SocketLabel => _socketNumber.GetAttributeOfTypeDescription();

        public override Visibility TypeVisibility => Visibility.Collapsed;
    }
}
