/*
 * Supplies a single-character request made of the end-of-transmission byte, sent without the
 * newline end token.
 */
using Jalterex.Firmware.Connections.Interfaces;

namespace Jalterex.Firmware.Connections.Requests
{
    internal class EndOfTransmissionSetRequest : IRequestPacket
    {
        public string Request
        {
            get
            {
                return System.Text.Encoding.ASCII.GetString(new byte[] { 0x04 }); // end of transmission symbol
            }
        }
    }
}
