/*
 * Polls for serial ports while a Run command is in effect, and keeps a set of active port names.
 * Each name that joins or leaves the set is announced through the Messenger as a serial
 * PortChangedEventArgs. Each pass asks WMI for Plug and Play devices of one device class, keeps
 * those whose device ID starts with a fixed prefix, and takes the port name from the caption. If
 * that query throws, the pass falls back to the names SerialPort.GetPortNames reports. The pass
 * then reconciles the discovered names with the active set and clears the shared _discovering flag
 * that the scan loop waits on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Threading.Tasks;
using log4net;
using SerialPortWrapper;
using UI.Core.EventMessenger;

namespace UI.Core.DiscoveringServices
{
    public class SerialPortDiscoveringService
    {
        /// <summary>
        /// Port names currently reported as available; each Add or Remove here sends an Arrived or
        /// Removed message.
        /// </summary>
        private readonly ObservableCollection<string> _activeAddresses;
        /// <summary>
        /// Names gathered during the current pass; it is cleared at the end of DiscoverSerialPorts.
        /// </summary>
        private readonly ObservableCollection<string> _discoveredAddresses;
        private bool _discovering;
        private bool _running;
        private Task _discoveringTask;
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public SerialPortDiscoveringService()
        {
            _activeAddresses = new ObservableCollection<string>();
            _activeAddresses.CollectionChanged += _activeAddresses_CollectionChanged;
            _discoveredAddresses = new ObservableCollection<string>();
            Messenger.Instance.Subscribe<DiscoveringServiceStateEventArgs>(GetType(), OnDiscoveringServiceStateChanged);
            Messenger.Instance.Subscribe<InvalidPortEventArgs>(GetType(), OnInvalidPort);
        }

        /// <summary>
        /// Dropping a reported port sends a Removed message; the next pass adds it back with an
        /// Arrived message if it is still found.
        /// </summary>
        private void OnInvalidPort(InvalidPortEventArgs args)
        {
            Log.WarnFormat("Invalid port reported: {0}", args.PortName);
            if (_activeAddresses.Contains(args.PortName))
            {
                _activeAddresses.Remove(args.PortName);
                Log.WarnFormat("Invalid port removed: {0}", args.PortName);
            } 
        }

        private void OnDiscoveringServiceStateChanged(DiscoveringServiceStateEventArgs args)
        {
            if (args.State == DiscoveringServiceState.Run)
            {
                _running = true;
                // A Run while the loop is still going just keeps it running; Stop ends it after
                // the current pass and its 5 s pause.
                if (_discoveringTask == null || _discoveringTask.IsCompleted)
                {
                    _discoveringTask = InfiniteDiscovering();
                }
                return;
            }
            if (args.State == DiscoveringServiceState.Stop)
            {
                _running = false;
            }
        }

        private void _activeAddresses_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled; the set is changed one item at a time, so no other
            // action occurs here.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (string newAddress in e.NewItems)
                        {
                            Log.DebugFormat("Port arrived: {0}", newAddress);
                            Messenger.Instance.Send(new PortChangedEventArgs(newAddress, PortState.Arrived, ConnectionType.Serial));
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (string oldAddress in e.OldItems)
                        {
                            Log.DebugFormat("Port removed: {0}", oldAddress);
                            Messenger.Instance.Send(new PortChangedEventArgs(oldAddress, PortState.Removed, ConnectionType.Serial));
                        }
                    }
                    break;
            }
        }

        private async Task InfiniteDiscovering()
        {
            while (_running)
            {
                Messenger.Instance.Send(new DiscoveringEventArgs(ConnectionType.Serial, DiscoveringState.Running));
                _discovering = true;
                // DiscoverSerialPorts clears _discovering itself before it finishes, so the
                // polling below normally ends at once.
                await DiscoverSerialPorts();
                while (_discovering)
                {
                    await TaskEx.Delay(100);
                }
                Messenger.Instance.Send(new DiscoveringEventArgs(ConnectionType.Serial, DiscoveringState.Stopped));
                await TaskEx.Delay(5000);
            }
        }

        private async Task DiscoverSerialPorts()
        {
            bool useOSPorts = false;
            try
            {
                // Any exception from WMI, including one raised while reading device properties,
                // skips to the fallback below.
                using (var searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE ClassGuid=\"{4d36e978-e325-11ce-bfc1-08002be10318}\""))
                {
                    using (var devices = searcher.Get())
                    foreach (var device in devices)
                    {
                        string deviceId = device["DeviceID"].ToString();
                        if (deviceId.StartsWith("USB\\VID_0E8D&PID_0023&MI_00"))
                        {
                            string name = device["Caption"].ToString();
                            // The port name is the text between the last '(' and the last ')' of
                            // the caption, so a caption ending in '(COM5)' gives COM5. Captions
                            // that lack both parentheses in that order are skipped.
                            int openParen = name.LastIndexOf("(", StringComparison.InvariantCulture);
                            int closeParen = name.LastIndexOf(")", StringComparison.InvariantCulture);
                            if (openParen >= 0 && closeParen >= 0 && closeParen >= openParen)
                            {
                                string portName = name.Substring(openParen + 1, closeParen - openParen - 1);
                                _discoveredAddresses.Add(portName);
                            }
                        }

                        device.Dispose();
                    }
                }
                // This is reached only when the whole WMI pass succeeds. Even with no matches,
                // GetPortNames is then not consulted, and every active port is removed.
                useOSPorts = true;
            }
            catch (Exception ex)
            {
                Log.Error("Failed to get OS ports", ex);
            }
            // If WMI failed midway, names already added stay and the fallback adds more; repeated
            // names are harmless because the merge below checks Contains.
            if (!useOSPorts)
            {
                try
                {
                    List<string> portNames = SerialPort.GetPortNames().ToList();
                    foreach (string portName in portNames)
                    {
                        _discoveredAddresses.Add(portName);
                    }
                }
                catch (Exception exception)
                {
                    Log.Error("Failed to get Serial ports", exception);
                }
            }
            await TaskEx.Delay(1);

            // Removals are collected first and applied before additions, so Removed messages go
            // out before Arrived ones in a pass. An empty pass removes every active port at once,
            // with no retry count.
            List<string> portsToRemove = _activeAddresses.Where(activeAddress => !_discoveredAddresses.Contains(activeAddress)).ToList();
            foreach (string port in portsToRemove)
            {
                _activeAddresses.Remove(port);
            }
            foreach (string discoveredAddress in _discoveredAddresses)
            {
                if (!_activeAddresses.Contains(discoveredAddress))
                {
                    _activeAddresses.Add(discoveredAddress);
                }
            }
            // Clearing the scratch set and then the flag lets InfiniteDiscovering send Stopped and
            // wait 5 s.
            _discoveredAddresses.Clear();
            _discovering = false;
        }
    }
}
