// Stand-in for the SerialPortWrapper library: big-endian conversions of the binary protocol's fields.
using System;
using System.Linq;
using System.Text;

namespace SerialPortWrapper
{
    public static class EndianBitConverter
    {
        public static byte[] GetBytes(int value) => BigEndian(BitConverter.GetBytes(value));

        public static byte[] GetBytes(ushort value) => BigEndian(BitConverter.GetBytes(value));

        public static byte ToByte(byte[] bytes) => bytes[0];

        public static sbyte ToSByte(byte[] bytes) => unchecked((sbyte)bytes[0]);

        public static short ToInt16(byte[] bytes) => BitConverter.ToInt16(Native(bytes, 2), 0);

        public static ushort ToUInt16(byte[] bytes) => BitConverter.ToUInt16(Native(bytes, 2), 0);

        public static int ToInt32(byte[] bytes) => BitConverter.ToInt32(Native(bytes, 4), 0);

        public static uint ToUInt32(byte[] bytes) => BitConverter.ToUInt32(Native(bytes, 4), 0);

        public static long ToInt64(byte[] bytes) => BitConverter.ToInt64(Native(bytes, 8), 0);

        public static ulong ToUInt64(byte[] bytes) => BitConverter.ToUInt64(Native(bytes, 8), 0);

        public static float ToSingle(byte[] bytes) => BitConverter.ToSingle(Native(bytes, 4), 0);

        public static double ToDouble(byte[] bytes) => BitConverter.ToDouble(Native(bytes, 8), 0);

        public static string ToStringValue(byte[] bytes) => Encoding.ASCII.GetString(bytes);

        private static byte[] BigEndian(byte[] native) => BitConverter.IsLittleEndian ? native.Reverse().ToArray() : native;

        private static byte[] Native(byte[] bigEndian, int size) => BigEndian(bigEndian.Take(size).ToArray());
    }
}
