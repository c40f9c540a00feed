using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FMB.Configurator.DeviceInternalStatuses.Sockets;
using FMB.Configurator.Events;
using FMB.Portation;
using log4net;
using Microsoft.Win32;
using Jalterex.Functional;
using Jalterex.WPF.Base;
using UI.Core;
using UI.Core.Communication.Events;
using UI.Core.Config;
using UI.Core.EventMessenger;
using UI.Core.Helpers;

namespace FMB.Configurator.DeviceInternalStatuses
{
    /// <summary>
    /// While the view is active, polls the device's internal statuses and merges them into the
    /// model, its IO items and its sockets. Also runs the reset, format, export and map commands.
    /// </summary>
    public class DeviceInternalStatusesViewModel:ViewModel
    {
        #region Fields

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private CancellationTokenSource _cancellationTokenSource;
        private DeviceInternalStatusesModel _deviceInternalStatusesModel;
        #endregion
        #region Properties

        public DeviceInternalStatusesModel DeviceInternalStatusesModel
        {
            get => _deviceInternalStatusesModel;

            set => SetProperty(ref _deviceInternalStatusesModel, value, nameof(DeviceInternalStatusesModel));
        }

        public AsyncCommand FormatMictoSd { get; private set; }

        public AsyncCommand ResetSentData { get; private set; }
        public AsyncCommand ResetReceivedData { get; private set; }
        public AsyncCommand ResetReceivedSms { get; private set; }
        public AsyncCommand ResetSentSms { get; private set; }

        /// <summary>
        ///     Gets the get internal status asynchronous command.
        /// </summary>
        /// <value>
        ///     The get internal status async command.
        /// </value>
        public AsyncCommand GetInternalStatusAsyncCommand { get; private set; }

        /// <summary>
        ///     Gets the export statuses to file asynchronous command.
        /// </summary>
        /// <value>
        ///     The export statuses to file async command.
        /// </value>
        public AsyncCommand ExportStatusesToFileAsyncCommand { get; private set; }

        public AsyncCommand<string> ShowCoordinatesOnMap { get; private set; }

        /// <summary>
        /// The commands and polling use this. The parameterless constructor leaves it null.
        /// </summary>
        public IInternalStatus CommandExecutor { get; private set; }

        #endregion

        #region Constructor

        public DeviceInternalStatusesViewModel()
        {
            DeviceInternalStatusesModel = new DeviceInternalStatusesModel();
            ResetSentData = new AsyncCommand(OnResetSentData);
            ResetReceivedData = new AsyncCommand(OnResetReceivedData);
            ResetSentSms = new AsyncCommand(OnResetSentSms);
            ResetReceivedSms = new AsyncCommand(OnResetReceivedSms);
            ExportStatusesToFileAsyncCommand = new AsyncCommand(OnExportStatusesToFile);
            FormatMictoSd = new AsyncCommand(OnFormatMictoSd);
            ShowCoordinatesOnMap = new AsyncCommand<string>(OnShowCoordinatesOnMap);

            // Sample values for the designer only, so the SD card row has data to show.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                DeviceInternalStatusesModel.ShowStatuses = true;

                DeviceInternalStatusesModel.InternalStatuses[777].Value = true;
                DeviceInternalStatusesModel.InternalStatuses[778].Value = 5;
                DeviceInternalStatusesModel.InternalStatuses[779].Value = 5;
            }
        }

        /// <summary>
        /// "0,0", with or without spaces, means the device has no position. Any other text is
        /// passed on as it is.
        /// </summary>
        private async Task OnShowCoordinatesOnMap(string coordinates, CancellationToken token)
        {
            if (coordinates.Replace(" ", "") == "0,0")
            {
                Messenger.Instance.Send(NotificationEventArgs.Info("Object location not available"));
            }
            else
            {
                Messenger.Instance.Send(NotificationEventArgs.Coordinates(coordinates));
            }
            // Gives the command something to await. A cancelled token throws here, after the
            // message has been sent.
            await TaskEx.Delay(1,token);
        }

        public DeviceInternalStatusesViewModel(IInternalStatus commandExecutor) : this() => CommandExecutor =
            commandExecutor;
        #endregion

        #region Voids
        /// <summary>
        /// The prompt answers through callbacks that set one of the two flags. The loop checks them
        /// every 100 ms, and with no answer it keeps waiting until the token is cancelled.
        /// </summary>
        private async Task OnFormatMictoSd(CancellationToken cancellationToken)
        {
            var allowToSend = false;
            var goBack = false;
            Messenger.Instance
                .Send(NotificationEventArgs.YesNo("Do you really want to format SD card ?", "Confirmation",
                    s => allowToSend = true, () => goBack = true));
            while (!allowToSend)
            {
                if (goBack)
                {
                    return;
                }

                await TaskEx.Delay(100, cancellationToken);
            }
            
            // Runs only after "yes" has been answered.
            var formatResult = await CommandExecutor.OnFormatMicroSd(cancellationToken);

            if (formatResult.IsFailure)
            {
                Messenger.Instance.Send(NotificationEventArgs.Failure(formatResult.Error));
            }
            else
            {
                Messenger.Instance.Send(NotificationEventArgs.Success("Format completed"));
            }
        }

        private async Task OnResetReceivedSms(CancellationToken token)
        {
            var result = await CommandExecutor.OnResetReceivedSms(token);

            if (result.IsFailure)
            {
                Messenger.Instance.Send(NotificationEventArgs.Failure(result.Error));
            }
            else
            {
                // Shows 0 as soon as the reset succeeds, keeping the name. The group is written
                // anew as SmsCount.
                var internalStatus = DeviceInternalStatusesModel.InternalStatuses[547];
                DeviceInternalStatusesModel.InternalStatuses[547] =
                    new InternalStatus(internalStatus.Name, 0, InternalStatusGroup.SmsCount);
            }
        }

        private async Task OnResetSentSms(CancellationToken token)
        {
            var result = await CommandExecutor.OnResetSentSms(token);

            if (result.IsFailure)
            {
                Messenger.Instance.Send(NotificationEventArgs.Failure(result.Error));
            }
            else
            {
                // Same as for received SMS, but for key 546.
                var internalStatus = DeviceInternalStatusesModel.InternalStatuses[546];
                DeviceInternalStatusesModel.InternalStatuses[546] =
                    new InternalStatus(internalStatus.Name, 0, InternalStatusGroup.SmsCount);
            }
        }

        private async Task OnResetReceivedData(CancellationToken token)
        {
            var result = await CommandExecutor.OnResetReceivedData(token);

            if (result.IsFailure)
            {
                Messenger.Instance.Send(NotificationEventArgs.Failure(result.Error));
            }
            else
            {
                // Same pattern for received data. The group is written as GprsTraffic.
                var internalStatus = DeviceInternalStatusesModel.InternalStatuses[545];
                DeviceInternalStatusesModel.InternalStatuses[545] =
                    new InternalStatus(internalStatus.Name, 0, InternalStatusGroup.GprsTraffic);
            }
        }

        private async Task OnResetSentData(CancellationToken token)
        {
            var result = await CommandExecutor.OnResetSentData(token);

            if (result.IsFailure)
            {
                Messenger.Instance.Send(NotificationEventArgs.Failure(result.Error));
            }
            else
            {
                // Same pattern for sent data, key 544.
                var internalStatus = DeviceInternalStatusesModel.InternalStatuses[544];
                DeviceInternalStatusesModel.InternalStatuses[544] =
                    new InternalStatus(internalStatus.Name, 0, InternalStatusGroup.GprsTraffic);
            }
        }

        /// <summary>
        /// Cancelling the dialog does nothing. Only visible statuses and IO items are exported, and
        /// the sockets are exported as they stand.
        /// </summary>
        private async Task OnExportStatusesToFile(CancellationToken token)
        {
            var dialog = new SaveFileDialog
            {
                Title = "Save statuses to file",
                FileName = "Statuses",
                AddExtension = true,
                Filter = "HTML file (*.html)|*.html"
            };

            var result = dialog.ShowDialog();

            if (result.HasValue && result.Value)
            {
                var statusesWithVisibility = DeviceInternalStatusesModel.InternalStatuses
                    .Where(x => x.Value.Visibility == Visibility.Visible);

                var ioStatusesWithVisibility = DeviceInternalStatusesModel.IoItemStatuses
                    .Where(x => x.Visibility == Visibility.Visible);

                var statusesMapper = new StatusesMapper(
                    statusesWithVisibility,
                    ioStatusesWithVisibility,
                    DeviceInternalStatusesModel.Sockets);

                var statusResult = statusesMapper.GetStatuses();

                if (statusResult.IsSuccess)
                {
                    var fileSaveResult = FileStore.Instance.HtmlSerialize(statusResult.Value, dialog.FileName);

                    Messenger.Instance.Send(fileSaveResult.IsSuccess
                        ? NotificationEventArgs.Success("Statuses has been successfully saved.")
                        : NotificationEventArgs.Failure(
                            fileSaveResult.Error));
                }
                else
                {
                    Messenger.Instance.Send(NotificationEventArgs.Failure(statusResult.Error));
                }
            }
        }
        #endregion

        #region Void
        /// <summary>
        ///     Method for infinite device scan
        /// </summary>
        private async Task InfiniteScan(CancellationToken cancellationToken)
        {
            // Each pass reads, merges and then waits 5 s; after a failed read it waits 30 s.
            // Cancelling during either wait is caught and logged, and the scan ends.
            while (!cancellationToken.IsCancellationRequested)
            {
                var responseValues = await CommandExecutor.OnGetInternalStatus(cancellationToken);

                if (responseValues.IsFailure)
                {
                    try
                    {
                        await TaskEx.Delay(30000, cancellationToken);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Device internal status error.", ex);
                        return;
                    }
                }
                else
                {
                    var statuses = DeviceInternalStatusesModel.InternalStatuses;

                    // The join keeps only keys the model already has, taking the name and group
                    // from the model and the value from the device. Keys not in the model still
                    // reach the sockets and IO items below.
                    var statesWithValues = statuses.Join(responseValues.Value,
                        x => x.Key,
                        y => y.Key,
                        (x, y) => new
                        {
                            x.Key,
                            Status = new InternalStatus(x.Value.Name, y.Value, x.Value.Group)
                        }).ToList();

                    // ToList runs first, so the dictionary is not changed while the join is still
                    // reading it.
                    statesWithValues.ForEach(x =>
                        DeviceInternalStatusesModel.InternalStatuses[x.Key] = x.Status);

                    var mapSocketModel = new MapSocketModel();

                    // The sockets are rebuilt from the full response on every pass.
                    DeviceInternalStatusesModel.Sockets = mapSocketModel.Map(responseValues.Value);

                    #region Io elements

                    // The IO lists are rebuilt from scratch on each pass.
                    DeviceInternalStatusesModel.IoItemStatuses.Clear();
                    DeviceInternalStatusesModel.IoItemExternalStatuses.Clear();

                    // The configuration is read on every pass. If none is available, no IO items
                    // are processed.
                    var configurationResult = ConfigurationProvider.Instance.Provide();

                    foreach (var ioConfiguration in configurationResult.IsSuccess ? configurationResult.Value.IoConfigurations : Enumerable.Empty<IoConfiguration>())
                    {
                        foreach (var ioItem in ioConfiguration.IoItems)
                        {
                            // Leaving here also skips ShowStatuses and the wait.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                return;
                            }

                            // Matches by parameter ID, and the first key found wins.
                            var response = responseValues.Value.FirstOrDefault(x => ioItem.PriorityUiControl.ParameterId == Convert.ToInt32(x.Key));

                            if (response != null)
                            {
                                // External data always goes to the IO list. Other items update the
                                // status with the same name, or join the IO list when no status
                                // has that name.
                                if (ioConfiguration.ExternalData)
                                {
                                    DeviceInternalStatusesModel.IoItemStatuses.Add(new InternalStatus(ioItem.Name,
                                        response.Value,
                                        InternalStatusGroup.IoInfo));
                                }

                                else
                                {
                                    var status = DeviceInternalStatusesModel.InternalStatuses.FirstOrDefault(
                                        x => x.Value.Name == ioItem.Name);

                                    // FirstOrDefault on the dictionary gives a default pair whose
                                    // Value is null when no name matches.
                                    if (status.Value == null)
                                    {
                                        DeviceInternalStatusesModel.IoItemStatuses.Add(new InternalStatus(ioItem.Name,
                                            response.Value,
                                            InternalStatusGroup.IoInfo));
                                    }

                                    else
                                    {
                                        var key = status.Key;

                                        DeviceInternalStatusesModel.InternalStatuses[key] =
                                            new InternalStatus(status.Value.Name, response.Value, status.Value.Group);
                                    }
                                }

                                // Every matched item is broadcast, whichever list it went to.
                                Messenger.Instance.Send(new StatusReceivedEventArgs(
                                    ioItem.PriorityUiControl.ParameterId,
                                    response.Value,
                                    ioConfiguration.ExternalData));
                            }
                        }
                    }

                    #endregion

                    // Set only after a successful read, so the statuses appear once data has
                    // arrived.
                    DeviceInternalStatusesModel.ShowStatuses = true;

                    try
                    {
                        await TaskEx.Delay(5000, cancellationToken);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Device internal status error.", ex);
                        return;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Starts a scan only if none has been started or the last one was cancelled, so repeated
        /// calls do not start parallel loops. The scan task is not awaited.
        /// </summary>
        public override void OnChangedInit()
        {
            if (_cancellationTokenSource == null)
            {
                _cancellationTokenSource = new CancellationTokenSource();
                InfiniteScan(_cancellationTokenSource.Token);
            }

            else
            {
                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                    InfiniteScan(_cancellationTokenSource.Token);
                }
            }
        }

        /// <summary>
        /// Needs OnChangedInit to have run first, since the token source is only created there.
        /// Cancelling ends the scan at its next check or wait.
        /// </summary>
        public override void OnChangeCleanup()
        {
            _cancellationTokenSource.Cancel();
            DeviceInternalStatusesModel.ShowStatuses = false;
        }
    }
}
