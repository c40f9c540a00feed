/*
 * Holds shared protocol values: two data block lengths, an extra byte count, line end tokens and
 * two wait timeouts.
 */
using System.Text;

namespace Jalterex.Firmware.Conventions
{
    public class Constants
    {
        public const int DATA_BLOCK_LENGTH_128 = 128;

        public const int DATA_BLOCK_LENGTH_1024 = 1024;

        public const int EXTRA_BYTES = 5;

        /// <summary>
        /// Requests end with '\n' while responses are expected to end with '\r', so the two tokens
        /// are not interchangeable.
        /// </summary>
        public static readonly string RequestPacketEndToken = '\n'.ToString(); //'\n' , 0xA , 10

        public static readonly string ResponsePacketEndToken = '\r'.ToString(); //'\r' , 0xD , 13

        public static readonly string CRLF = Encoding.ASCII.GetString(new byte[] { 13, 10 });

        public static readonly int WaitUARTBootModeTimeout = 10 * 1000;

        public static readonly int WaitYModemPacketTimeout = 20 * 1000;

    }
}
