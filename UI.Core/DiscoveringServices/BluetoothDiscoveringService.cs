/*
 * Scans for Bluetooth devices over and over while a Run command is in effect, and keeps a set of
 * active device addresses. Each address that joins or leaves the set is announced through the
 * Messenger as a PortChangedEventArgs. A scan pass starts an asynchronous discovery on the radio
 * component. Progress callbacks collect matching addresses into a scratch set, and the completion
 * callback merges that set into the active set and ends the pass by clearing the shared
 * _discovering flag that InfiniteDiscovering waits on. Without Bluetooth radio support nothing is
 * subscribed, so the service stays idle.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using log4net;
using SerialPortWrapper;
using UI.Core.EventMessenger;

namespace UI.Core.DiscoveringServices
{
    public class BluetoothDiscoveringService
    {
        private readonly BluetoothComponent _component;
        /// <summary>
        /// Addresses currently reported as available; each Add or Remove here produces an Arrived
        /// or Removed message.
        /// </summary>
        private readonly ObservableCollection<string> _activeAddresses;
        /// <summary>
        /// Addresses found during the current pass; it is cleared when the pass completes.
        /// </summary>
        private readonly ObservableCollection<string> _discoveredAddresses;
        /// <summary>
        /// Set before each pass and cleared by the completion callback; the scan loop polls it.
        /// </summary>
        private bool _discovering;
        private bool _running;
        private Task _discoveringTask;
        /// <summary>
        /// Counts consecutive passes that found nothing, up to 2.
        /// </summary>
        private int _retry;
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public BluetoothDiscoveringService()
        {
            _activeAddresses = new ObservableCollection<string>();
            _activeAddresses.CollectionChanged += _activeAddresses_CollectionChanged;
            _discoveredAddresses = new ObservableCollection<string>();
            // The subscriptions happen only when a radio is supported, so _component is never used
            // while it is null.
            if (BluetoothRadio.IsSupported)
            {
                _component = new BluetoothComponent();
                _component.DiscoverDevicesProgress += component_DiscoverDevicesProgress;
                _component.DiscoverDevicesComplete += component_DiscoverDevicesComplete;
                Messenger.Instance.Subscribe<DiscoveringServiceStateEventArgs>(GetType(), OnDiscoveringServiceStateChanged);
                Messenger.Instance.Subscribe<InvalidPortEventArgs>(GetType(), OnInvalidAddress);
            }
        }

        private void OnInvalidAddress(InvalidPortEventArgs args)
        {
            Log.WarnFormat("Invalid address reported: {0}", args.PortName);
            // Removing the address sends a Removed message; if a later pass finds the address
            // again, it is added back and announced as Arrived.
            if (_activeAddresses.Contains(args.PortName))
            {
                _activeAddresses.Remove(args.PortName);
                Log.WarnFormat("Invalid address removed: {0}", args.PortName);
            }
        }

        private void OnDiscoveringServiceStateChanged(DiscoveringServiceStateEventArgs args)
        {
            if (args.State == DiscoveringServiceState.Run)
            {
                _running = true;
                // A Run while the loop is still active only sets _running again, so no second loop
                // starts. Stop takes effect after the current pass and its pause.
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
            // Only single adds and removes are handled. Other actions send nothing, and the code
            // only changes the set one item at a time.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (string newAddress in e.NewItems)
                        {
                            Log.DebugFormat("Address arrived: {0}", newAddress);
                            Messenger.Instance.Send(new PortChangedEventArgs(newAddress, PortState.Arrived, ConnectionType.Bluetooth));
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (string oldAddress in e.OldItems)
                        {
                            Log.DebugFormat("Address removed: {0}", oldAddress);
                            Messenger.Instance.Send(new PortChangedEventArgs(oldAddress, PortState.Removed, ConnectionType.Bluetooth));
                        }
                    }
                    break;
            }
        }

        private async Task InfiniteDiscovering()
        {
            while (_running)
            {
                Messenger.Instance.Send(new DiscoveringEventArgs(ConnectionType.Bluetooth, DiscoveringState.Running));
                _discovering = true;
                _component.DiscoverDevicesAsync(255, true, false, false, true, _component);
                while (_discovering)
                {
                    // Polls every 100 ms until component_DiscoverDevicesComplete clears the flag,
                    // then pauses 1 s before the next pass.
                    await TaskEx.Delay(100);
                }
                Messenger.Instance.Send(new DiscoveringEventArgs(ConnectionType.Bluetooth, DiscoveringState.Stopped));
                await TaskEx.Delay(1000);
            }
        }

        private void component_DiscoverDevicesComplete(object sender, DiscoverDevicesEventArgs e)
        {
            try
            {
                // An empty result is ignored for up to two passes in a row before it is trusted.
                // After empty passes one and two, _retry is 1 and then 2; a third empty pass
                // resets it to 0 and removes every active address.
                if (_discoveredAddresses.Count == 0 && _retry < 2)
                {
                    _retry++;
                    return;
                }
                _retry = 0;
                foreach (string address in _discoveredAddresses)
                {
                    if (!_activeAddresses.Contains(address))
                    {
                        _activeAddresses.Add(address);
                    }
                }
                // Stale addresses are collected into a list first, because the active set cannot
                // be changed while it is being enumerated.
                List<string> addressesToRemove = _activeAddresses.Where(activeAddress => !_discoveredAddresses.Contains(activeAddress)).ToList();
                foreach (string address in addressesToRemove)
                {
                    _activeAddresses.Remove(address);
                }
            }
            finally
            {
                // This runs even on the early return, so the scratch set is always empty for the
                // next pass and the waiting loop is released.
                _discoveredAddresses.Clear();
                _discovering = false;
            }
        }

        private void component_DiscoverDevicesProgress(object sender, DiscoverDevicesEventArgs e)
        {
            if (e.Error != null)
            {
                Log.Debug(e.Error);
                return;
            }
            // Keeps only authenticated devices whose service class equals exactly the combination
            // of Telephony, Audio and Positioning; a device with any other set of service bits is
            // skipped.
            var validDevices = e.Devices
                .Where(x => x.ClassOfDevice.Service == (ServiceClass.Telephony | ServiceClass.Audio | ServiceClass.Positioning) && x.Authenticated).ToList();
            foreach (BluetoothDeviceInfo deviceInfo in validDevices)
            {
                string address = deviceInfo.DeviceAddress.ToString();
                // The Contains check keeps each address only once in the scratch set, even if it
                // appears in several progress reports.
                if (!_discoveredAddresses.Contains(address))
                {
                    _discoveredAddresses.Add(address);
                }
            }
        }
    }
}
