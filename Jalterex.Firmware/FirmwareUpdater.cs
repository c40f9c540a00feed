/*
 * Drives a firmware update over a stream. The constructor builds the Device from the IMEI and
 * version text, wraps the stream in a Connection and loads the firmware container from the file,
 * logging if loading throws. Update raises an Initializing event, then runs operations through
 * OperationFactory in this order: validation, device accept check, UART boot mode status check,
 * entering UART boot mode, building packets, sending the first packet, sending the remaining
 * packets, end of transmission and sending the last packet. Each step is chained with OnSuccess
 * and tagged with the TransmissionState it reports. The packet list from the build step is shared
 * by the four send steps.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Jalterex.Firmware.Conventions;
using Jalterex.Firmware.Connections;
using Jalterex.Firmware.Events;
using Jalterex.Firmware.Operations;
using Jalterex.Firmware.YModem;
using Jalterex.Functional;

namespace Jalterex.Firmware
{
    public class FirmwareUpdater
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(FirmwareUpdater));

		private readonly Device				_device;
		private readonly Connection			_connection;
		private readonly FileInfo			_fileInfo;
		private readonly FrameContainer		_container;

		private readonly OperationFactory _operationFactory;

		/// <summary>
		/// Starts as a no-op delegate so it can be invoked without a null check, even when nobody
		/// has subscribed or all handlers were removed.
		/// </summary>
		private TransmissionEventHandler _onTransmissionStateChanged = (sender, e) => { };

		public event TransmissionEventHandler OnTransmissionStateChanged

		{
			add { this._onTransmissionStateChanged += value; }
			remove { this._onTransmissionStateChanged -= value; }
		}

		public FirmwareUpdater(string imei, string textVersion, FileInfo fileInfo, Stream stream, DeviceType deviceType = DeviceType.FMB)
		{
			_fileInfo = fileInfo;

			_device = Device.Create(deviceType, imei, textVersion);
			_connection = new Connection(stream);

			_operationFactory = new OperationFactory();
			// The lambda reads the field when it fires, so handlers added to
			// OnTransmissionStateChanged after construction still receive the factory's events.
			_operationFactory.OnTransmissionStateChanged += (s,a) => _onTransmissionStateChanged( s, a );

			try
			{
				_container = ContainerLoader.FromFile(_fileInfo.FullName);
			}
			catch (Exception exception)
			{
				Log.ErrorFormat("Invalid firmware: {0}. {1}", fileInfo.FullName, exception);
			}
		}

		public async Task<Result> Update(CancellationToken cancellationToken)
		{
            // Returns before any event is raised, so subscribers see no Initializing state when
            // the connection isn't ready.
            if (!_connection.IsReady) return Result.Fail("Can't read/write");

			_onTransmissionStateChanged(this, new TransmissionEventArgs(TransmissionState.Initializing, TransmissionType.Firmware));

            // The send steps are nested inside the build step's continuation because they need its
            // packets; per-packet progress is raised with a null sender and the
            // TransmissionProgressChanged state.
            return await _operationFactory.Execute(new ValidationOperation(_container, _device), TransmissionState.TransmissionValidated, cancellationToken)
				.OnSuccess(() => _operationFactory.Execute(new TryCheckDeviceAcceptFirmwareOperation(_container, _device, _connection), TransmissionState.TransmissionAccepted, cancellationToken))
				.OnSuccess(() => _operationFactory.Execute(new UartBootModeCheckStatusOperation(_connection), TransmissionState.TransmissionUartCkecked, cancellationToken))
				.OnSuccess(() => _operationFactory.Execute(new UartBootModeSetOperation(_connection), TransmissionState.UARTBootModeEntered, cancellationToken))
				.OnSuccess(() => _operationFactory.Execute(new BuildPacketsOperation(_container, _device, _fileInfo), TransmissionState.PacketsBuilded, cancellationToken).OnSuccess(packets => _operationFactory.Execute(new SendFirstPacketOperation(_connection, packets), TransmissionState.TransmissionStarted, cancellationToken)
					.OnSuccess(() => _operationFactory.Execute(new SendPacketsOperation(_connection, packets, i => _onTransmissionStateChanged(null, new TransmissionEventArgs(TransmissionState.TransmissionProgressChanged, TransmissionType.Firmware, i))), TransmissionState.TransmissionDataTransmited, cancellationToken))
					.OnSuccess(() => _operationFactory.Execute(new EndOfTransmissionSetOperation(_connection), TransmissionState.TransmissionEnded, cancellationToken))
					.OnSuccess(() => _operationFactory.Execute(new SendLastPacketOperation(_connection, packets), TransmissionState.FileTransmitted, cancellationToken))));
		}
	}
}
