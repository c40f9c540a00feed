using System;
using System.Threading;
using System.Threading.Tasks;
using DeviceStandIn;
using SerialPortWrapper;
using SerialPortWrapper.Links.SerialPortLink;
using UI.Core;
using UI.Core.Communication;
using Xunit;

namespace FMB.Configurator.Tests
{
    /// <summary>A device stand-in attached under a port of its own, and the program's CommandExecutor to drive it.</summary>
    public abstract class DeviceTestBase
    {
        protected readonly FmbDevice _device = new FmbDevice();
        protected readonly string _port = "COM-" + Guid.NewGuid().ToString("N");
        protected readonly CommandExecutor _executor = new CommandExecutor();

        protected DeviceTestBase() => SerialPortLink.Attach(_port, _device.Open);

        protected Task ConnectAsync() => ConnectAsync(_executor, _port);

        /// <summary>Connects the executor to the device on the port as the wizard does: probe, then connect.</summary>
        internal static async Task ConnectAsync(CommandExecutor executor, string port)
        {
            var probe = await executor.OnGetDeviceInfoFromPort(port, ConnectionType.Serial, CancellationToken.None);
            Assert.True(probe.IsSuccess, probe.Error);
            executor.ConnectedDevice = ConnectedDevice.Create(port, ConnectionType.Serial, probe.Value, null);
            var connect = await executor.OnConnectAsyncCommand(CancellationToken.None);
            Assert.True(connect.IsSuccess, connect.Error);
        }
    }
}
