// Stand-in for InTheHand.Net (32feet.NET, not served by any registry for .NET Framework 4.8): the members the
// Bluetooth link calls. The client connects an RFCOMM socket of Windows' Bluetooth address family (AF_BTH) to
// the device's serial port service; where the system has no such family, Connect throws a SocketException.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;

namespace InTheHand.Net
{
    public sealed class BluetoothAddress
    {
        /// <summary>
        /// Internal here, so outside this assembly only Parse makes an address; 32feet's own
        /// BluetoothAddress has public constructors.
        /// </summary>
        internal BluetoothAddress(ulong value)
        {
            Value = value;
        }

        public ulong Value { get; }

        /// <summary>Parses an address written as 12 hexadecimal digits, optionally separated by ':' or '-'.</summary>
        public static BluetoothAddress Parse(string text) =>
            new BluetoothAddress(ulong.Parse(text.Replace(":", string.Empty).Replace("-", string.Empty), NumberStyles.HexNumber));

        /// <summary>The address as 12 hexadecimal digits, as Parse reads it.</summary>
        public override string ToString() => Value.ToString("X12", CultureInfo.InvariantCulture);
    }

    public sealed class BluetoothEndPoint : EndPoint
    {
        private const int AddressLength = 30;

        public BluetoothEndPoint(BluetoothAddress address, Guid service)
        {
            Address = address;
            Service = service;
        }

        public BluetoothAddress Address { get; }

        public Guid Service { get; }

        public override AddressFamily AddressFamily => Sockets.BluetoothClient.AddressFamilyBluetooth;

        /// <summary>The SOCKADDR_BTH layout: family, 64-bit address, service class id, port (0: found by the service).</summary>
        public override SocketAddress Serialize()
        {
            var address = new SocketAddress(AddressFamily, AddressLength);
            var bytes = BitConverter.GetBytes(Address.Value);
            for (var i = 0; i < 8; i++)
            {
                address[2 + i] = bytes[i];
            }

            var service = Service.ToByteArray();
            for (var i = 0; i < 16; i++)
            {
                address[10 + i] = service[i];
            }

            return address;
        }
    }
}

namespace InTheHand.Net.Bluetooth
{
    public static class BluetoothService
    {
        public static readonly Guid SerialPort = new Guid("00001101-0000-1000-8000-00805F9B34FB");
    }
}

namespace InTheHand.Net.Sockets
{
    public class BluetoothClient : IDisposable
    {
        internal const AddressFamily AddressFamilyBluetooth = (AddressFamily)32;
        internal const ProtocolType ProtocolRfcomm = (ProtocolType)3;

        private Socket _socket;

        public void Connect(BluetoothAddress address, Guid service)
        {
            _socket = new Socket(AddressFamilyBluetooth, SocketType.Stream, ProtocolRfcomm);
            _socket.Connect(new BluetoothEndPoint(address, service));
        }

        public NetworkStream GetStream() => new NetworkStream(_socket, true);

        public void Dispose() => _socket?.Dispose();
    }
}
