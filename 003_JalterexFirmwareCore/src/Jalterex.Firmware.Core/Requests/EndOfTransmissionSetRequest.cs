using Jalterex.Firmware.Connections.Interfaces;

namespace Jalterex.Firmware.Connections.Requests
{
    internal class EndOfTransmissionSetRequest : IRequestPacket
    {
        public string Request
        {
            get
            {
                var result = new byte[] { 0x04 }; // end of transmition symbol
                return System.Text.Encoding.ASCII.GetString(result);
            }
        }
    }
}
