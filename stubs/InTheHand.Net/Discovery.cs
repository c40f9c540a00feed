// Stand-in for InTheHand.Net (32feet.NET): the members the Bluetooth discovery calls. The radio counts as present when
// the system opens an RFCOMM socket of Windows' Bluetooth address family. The stand-in runs no device inquiry: a
// discovery reports no devices (with the reason when no such socket opens), then completes.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;

namespace InTheHand.Net.Bluetooth
{
    public static class BluetoothRadio
    {
        public static bool IsSupported => OpenError() == null;

        /// <summary>Why no Bluetooth RFCOMM socket opens here; null when one does.</summary>
        internal static Exception OpenError()
        {
            try
            {
                using (new Socket(BluetoothClient.AddressFamilyBluetooth, SocketType.Stream, BluetoothClient.ProtocolRfcomm))
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                return e;
            }
        }
    }

    [Flags]
    public enum ServiceClass
    {
        None = 0,
        Positioning = 0x8,
        Audio = 0x100,
        Telephony = 0x200
    }

    public sealed class ClassOfDevice
    {
        public ServiceClass Service { get; }
    }

    public class DiscoverDevicesEventArgs : EventArgs
    {
        public DiscoverDevicesEventArgs(BluetoothDeviceInfo[] devices, Exception error)
        {
            Devices = devices;
            Error = error;
        }

        public BluetoothDeviceInfo[] Devices { get; }

        public Exception Error { get; }
    }

    public class BluetoothComponent
    {
        public event EventHandler<DiscoverDevicesEventArgs> DiscoverDevicesProgress = (sender, args) => { };

        public event EventHandler<DiscoverDevicesEventArgs> DiscoverDevicesComplete = (sender, args) => { };

        public void DiscoverDevicesAsync(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly, object state)
        {
            Task.Run(() =>
            {
                var found = new DiscoverDevicesEventArgs(new BluetoothDeviceInfo[0], BluetoothRadio.OpenError());
                DiscoverDevicesProgress(this, found);
                DiscoverDevicesComplete(this, found);
            });
        }
    }
}

namespace InTheHand.Net.Sockets
{
    public class BluetoothDeviceInfo
    {
        public BluetoothAddress DeviceAddress { get; }

        public ClassOfDevice ClassOfDevice { get; }

        public bool Authenticated { get; }
    }
}
