using System;
using System.IO;
using System.Text;

namespace Jalterex.Firmware
{
    /// <summary>A firmware file (*.e.XIM): the image to send, its version and the device id it is meant for.</summary>
    public class FrameContainer
    {
        public FrameContainer(byte[] image, Version version, int? deviceId)
        {
            Image = image;
            Version = version;
            DeviceId = deviceId;
        }

        public byte[] Image { get; }

        public Version Version { get; }

        public int? DeviceId { get; }
    }

    /// <summary>Reads a firmware file: one ASCII line "XIM &lt;version&gt; [&lt;device id&gt;]" ended by '\n', then the image bytes.</summary>
    public static class ContainerLoader
    {
        private const string Signature = "XIM";

        /// <summary>
        /// Example: the header "XIM 3.1.7 42\n" gives Version 3.1.7, DeviceId 42 and the rest as
        /// the image, while "XIM 3.1.7\n" gives a null DeviceId. A missing newline, a wrong
        /// signature, or 1 or more than 3 fields throws InvalidDataException. A bad version or id
        /// throws from Parse. The whole file is read into memory.
        /// </summary>
        public static FrameContainer FromFile(string path)
        {
            var bytes = File.ReadAllBytes(path);
            var end = Array.IndexOf(bytes, (byte)'\n');
            // Math.Max keeps the length at zero when there is no newline, so the check below
            // rejects the file rather than GetString throwing.
            var fields = Encoding.ASCII.GetString(bytes, 0, Math.Max(end, 0)).Split(' ');
            if (end < 0 || fields[0] != Signature || fields.Length < 2 || fields.Length > 3)
                throw new InvalidDataException("Not a firmware file: " + path);

            var image = new byte[bytes.Length - end - 1];
            Buffer.BlockCopy(bytes, end + 1, image, 0, image.Length);
            var deviceId = fields.Length == 3 ? int.Parse(fields[2], Conventions.Globalization.FormatProvider) : (int?)null;
            return new FrameContainer(image, Version.Parse(fields[1]), deviceId);
        }
    }
}
