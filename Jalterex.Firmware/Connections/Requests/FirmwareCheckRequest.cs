/*
 * Builds the firmware update query from a loaded container. It sends the container's device id and
 * a zero-padded version, then appends the newline request end token. FormatQuery never fails on
 * missing data: a null version becomes 00.00.00 and a null DeviceId becomes -1, so the query
 * always has the same shape.
 */
using Jalterex.Firmware.Conventions;
using Jalterex.Firmware.Connections.Interfaces;

namespace Jalterex.Firmware.Connections.Requests
{
    internal class FirmwareCheckRequest : IRequestPacket
    {
        private readonly FrameContainer _container;

        public FirmwareCheckRequest(FrameContainer container)
        {
            _container = container;
        }
        
		public string Request
		{
			get
			{
                var query = FormatQuery(_container);
                return string.Format(Globalization.FormatProvider, "{0}{1}", query, Constants.RequestPacketEndToken);
			}
		}

        private static string FormatQuery(FrameContainer container)
        {
            // Unset Build (and unset components generally) read as -1 on System.Version, so each
            // part below is clamped to 0 before padding; e.g. Version(3,27) gives "03.27.00".
            var version = container.Version ?? new System.Version();

            var versionText = new System.Text.StringBuilder()
                .AppendFormat("{0:00}", version.Major > 0 ? version.Major : 0)
                .Append(".")
                .AppendFormat("{0:00}", version.Minor > 0 ? version.Minor : 0)
                .Append(".")
                .AppendFormat("{0:00}", version.Build > 0 ? version.Build : 0)
                .ToString();

            // Example result for a null DeviceId and version 3.27: ":cfg_updquery:-1,03.27.00";
            // the Request getter then adds the newline.
            return string.Format(":cfg_updquery:{0},{1}",
                container.DeviceId ?? -1,
                versionText);
        }
    }
}
