// Stand-in for the SerialPortWrapper library (not served by any registry): the command and response
// types of the device's text and binary protocols, with the members this project calls.
using System.Text;
using Jalterex.Functional;

namespace SerialPortWrapper
{
    public enum ConnectionType
    {
        Serial,
        Bluetooth
    }

    public static class SerialPortProtocol
    {
        /// <summary>The byte that ends every reply of the text protocol (carriage return).</summary>
        public static byte[] GetLastResponseByteValue() => new byte[] { 13 };
    }
}

namespace SerialPortWrapper.Commands
{
    public class CommandBase
    {
        public CommandBase(string commandText)
        {
            CommandText = commandText;
        }

        public CommandBase(byte[] bytes)
        {
            Bytes = bytes;
        }

        public string CommandText { get; }

        /// <summary>The line sent to the device: the command text ended by a carriage return.</summary>
        public virtual string Command => CommandText + "\r";

        internal byte[] Bytes { get; }

        internal byte[] ToBytes() => Bytes ?? Encoding.ASCII.GetBytes(Command);
    }
}

namespace SerialPortWrapper.Response
{
    public class ResponseBase
    {
        public ResponseBase(byte[] bytes)
        {
            Bytes = bytes;
        }

        public byte[] Bytes { get; }

        public string ResponseText => Encoding.ASCII.GetString(Bytes);
    }

    public class ResponseDefault : ResponseBase
    {
        public ResponseDefault(byte[] bytes) : base(bytes)
        {
        }
    }

    public abstract class ResponseValueBase<T> : ResponseBase
    {
        protected ResponseValueBase(byte[] bytes) : base(bytes)
        {
        }

        public abstract Maybe<T> GetResponseValues();
    }

    public class ResponseValue
    {
        public ResponseValue(object key, object value)
        {
            Key = key;
            Value = value;
        }

        public object Key { get; }

        public object Value { get; }
    }
}
