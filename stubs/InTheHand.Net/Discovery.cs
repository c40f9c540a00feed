// Stand-in for InTheHand.Net (32feet.NET): the members the Bluetooth discovery calls. The radio counts as present when
// the system opens an RFCOMM socket of Windows' Bluetooth address family. A discovery runs an inquiry through Windows'
// Bluetooth API (BluetoothFindFirstDevice / BluetoothFindNextDevice / BluetoothFindDeviceClose in irprops.cpl) on a
// worker thread and reports the devices found (address, class of device, authenticated state), or the error, on the
// synchronization context it was started on. Where the API is absent, the discovery reports that error and no devices.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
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

    /// <summary>The major service classes: bits 13 to 23 of the class of device, shifted down by 13.</summary>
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
        internal ClassOfDevice(uint value)
        {
            Service = (ServiceClass)(value >> 13);
        }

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
        /// <summary>The inquiry's length in units of 1.28 s (8: about 10 s, as 32feet.NET asks).</summary>
        private const byte InquiryLength = 8;

        private const int NoMoreItems = 259;

        public event EventHandler<DiscoverDevicesEventArgs> DiscoverDevicesProgress = (sender, args) => { };

        public event EventHandler<DiscoverDevicesEventArgs> DiscoverDevicesComplete = (sender, args) => { };

        /// <summary>Finds up to <paramref name="maxDevices"/> devices of the kinds asked for; with <paramref name="discoverableOnly"/>
        /// only those that answered this inquiry. Both events come on the caller's synchronization context, progress first.</summary>
        public void DiscoverDevicesAsync(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly, object state)
        {
            var context = SynchronizationContext.Current ?? new SynchronizationContext();
            Task.Run(() =>
            {
                DiscoverDevicesEventArgs found;
                try
                {
                    found = new DiscoverDevicesEventArgs(Discover(maxDevices, authenticated, remembered, unknown, discoverableOnly), null);
                }
                catch (Exception e)
                {
                    found = new DiscoverDevicesEventArgs(new BluetoothDeviceInfo[0], e);
                }

                context.Post(_ =>
                {
                    DiscoverDevicesProgress(this, found);
                    DiscoverDevicesComplete(this, found);
                }, null);
            });
        }

        private static BluetoothDeviceInfo[] Discover(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly)
        {
            var search = new SearchParams
            {
                Size = Marshal.SizeOf(typeof(SearchParams)), ReturnAuthenticated = authenticated, ReturnRemembered = remembered,
                ReturnUnknown = unknown, IssueInquiry = unknown || discoverableOnly, TimeoutMultiplier = InquiryLength
            };
            var info = new DeviceInfo { Size = Marshal.SizeOf(typeof(DeviceInfo)) };
            var started = DateTime.UtcNow;
            var devices = new List<BluetoothDeviceInfo>();
            var find = BluetoothFindFirstDevice(ref search, ref info);
            if (find == IntPtr.Zero)
            {
                var error = Marshal.GetLastWin32Error();
                return error == NoMoreItems ? devices.ToArray() : throw new Win32Exception(error);
            }

            try
            {
                do
                {
                    if (!discoverableOnly || info.LastSeen.ToUniversalTime() >= started)
                    {
                        devices.Add(new BluetoothDeviceInfo(new BluetoothAddress(info.Address), new ClassOfDevice(info.ClassOfDevice), info.Authenticated));
                    }
                }
                while (devices.Count < maxDevices && BluetoothFindNextDevice(find, ref info));
            }
            finally
            {
                BluetoothFindDeviceClose(find);
            }

            return devices.ToArray();
        }

        [DllImport("irprops.cpl", SetLastError = true)]
        private static extern IntPtr BluetoothFindFirstDevice(ref SearchParams search, ref DeviceInfo info);

        [DllImport("irprops.cpl", SetLastError = true)]
        private static extern bool BluetoothFindNextDevice(IntPtr find, ref DeviceInfo info);

        [DllImport("irprops.cpl", SetLastError = true)]
        private static extern bool BluetoothFindDeviceClose(IntPtr find);

        /// <summary>BLUETOOTH_DEVICE_SEARCH_PARAMS.</summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SearchParams
        {
            public int Size;
            public bool ReturnAuthenticated;
            public bool ReturnRemembered;
            public bool ReturnUnknown;
            public bool ReturnConnected;
            public bool IssueInquiry;
            public byte TimeoutMultiplier;
            public IntPtr Radio;
        }

        /// <summary>BLUETOOTH_DEVICE_INFO.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DeviceInfo
        {
            public int Size;
            public ulong Address;
            public uint ClassOfDevice;
            public bool Connected;
            public bool Remembered;
            public bool Authenticated;
            public SystemTime LastSeen;
            public SystemTime LastUsed;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 248)]
            public string Name;
        }

        /// <summary>SYSTEMTIME, in UTC.</summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SystemTime
        {
            public ushort Year;
            public ushort Month;
            public ushort DayOfWeek;
            public ushort Day;
            public ushort Hour;
            public ushort Minute;
            public ushort Second;
            public ushort Milliseconds;

            /// <summary>The time as a UTC DateTime; DateTime.MinValue for none (year 0).</summary>
            public DateTime ToUniversalTime() =>
                Year == 0 ? DateTime.MinValue : new DateTime(Year, Month, Day, Hour, Minute, Second, Milliseconds, DateTimeKind.Utc);
        }
    }
}

namespace InTheHand.Net.Sockets
{
    public class BluetoothDeviceInfo
    {
        internal BluetoothDeviceInfo(BluetoothAddress address, ClassOfDevice classOfDevice, bool authenticated)
        {
            DeviceAddress = address;
            ClassOfDevice = classOfDevice;
            Authenticated = authenticated;
        }

        public BluetoothAddress DeviceAddress { get; }

        public ClassOfDevice ClassOfDevice { get; }

        public bool Authenticated { get; }
    }
}
