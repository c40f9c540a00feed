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
    /// <summary>A device stand-in attached under its own port name, and the CommandExecutor that connects to it.</summary>
    public abstract class ConnectedStandIn
    {
        protected readonly FmbDevice _device = new FmbDevice();
        protected readonly string _port = "COM-" + Guid.NewGuid().ToString("N");
        protected readonly CommandExecutor _executor = new CommandExecutor();

        protected ConnectedStandIn() => SerialPortLink.Attach(_port, _device.Stream);

        protected async Task ConnectAsync()
        {
            var probe = await _executor.OnGetDeviceInfoFromPort(_port, ConnectionType.Serial, CancellationToken.None);
            Assert.True(probe.IsSuccess, probe.Error);
            _executor.ConnectedDevice = ConnectedDevice.Create(_port, ConnectionType.Serial, probe.Value, null);
            var connect = await _executor.OnConnectAsyncCommand(CancellationToken.None);
            Assert.True(connect.IsSuccess, connect.Error);
        }
    }
}
