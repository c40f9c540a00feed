/*
 * Builds the IO page from an IoConfiguration and keeps the status readouts of its rows current.
 * The constructor creates the model and registers StatusReceived with the messenger.
 * AssignParameters then generates the page controls and turns each IoItem into an IoTrackItem,
 * whose controls exist only where the item supplies a UI control. Incoming status messages are
 * matched to rows by the id of the Priority control.
 */
using FMB.Configurator.Events;
using System;
using System.Linq;
using Jalterex.Functional;
using UI.Core;
using UI.Core.Config;
using UI.Core.EventMessenger;
using UI.Core.Factory.Controls;
using UI.Core.Interfaces;

namespace FMB.Configurator.IO
{
    /// <summary>
    /// View model for IoView.
    /// </summary>
    public class IoViewModel : ViewModelAbstract<IoConfiguration, IoModel>
    {
        public IoViewModel()
        {
            Model = new IoModel();
            // Registered under this view model's runtime type; the handler reads Model, which is
            // assigned on the line before.
            Messenger.Instance.Subscribe<StatusReceivedEventArgs>(this.GetType(), StatusReceived);
        }

        #region Public variables

        public override Result AssignParameters(IoConfiguration configuration)
        {
            // Controls are generated before the emptiness check, so they are kept even when the
            // call fails.
            Model.Controls = Generators.GenerateControls(configuration.UiControls);

            if (configuration.IoItems.Count == 0)
            {
                // Fails before Name or any row is touched.
                return Result.Fail("Empty io configuration");
            }

            Model.Name = configuration.Name;

            // Rows are appended to the existing collection, which is not cleared first.
            foreach (IoItem item in configuration.IoItems)
            {
                var ioTrackItem = new IoTrackItem
                {
                    Name = LabelControl.Create(item.IoId, item.Name)
                };

                if (!string.IsNullOrEmpty(item.Units))
                {
                    ioTrackItem.Units = LabelControl.Create(item.Units, item.Units);
                }

                if (item.PriorityUiControl != null)
                {
                    ioTrackItem.Priority = StateSwitchControl.Create(item.PriorityUiControl, 4);
                }

                if (item.OperandUiControl != null)
                {
                    ioTrackItem.Operand = ComboBoxControl.Create(item.OperandUiControl);
                }

                if (item.EventOnlyUiControl != null)
                {
                    ioTrackItem.EventOnly = StateSwitchControl.Create(item.EventOnlyUiControl);
                }

                if (item.SmsEvent != null)
                {
                    // Created when SmsEvent is set, not when PhoneUiControl is. The id is
                    // SmsEventId minus 1000, so 1240 gives 240, while Text uses SmsEventId itself.
                    ioTrackItem.Phone = ComboBoxControl.Create((item.SmsEventId - 1000), item.PhoneUiControl, 0);
                }

                if (item.TextUiControl != null)
                {
                    ioTrackItem.Text = TextBoxControl.Create(item.SmsEventId, item.TextUiControl, string.Empty);
                }

                if (item.LowLevelUiControl != null)
                {
                    // Level ids are offsets from IoId: for IoId 100, LowLevel gets 103, HighLevel
                    // 102 and AveragingConstant 105.
                    ioTrackItem.LowLevel = DoubleUpDownControl.Create((item.IoId + 3), item.LowLevelUiControl, 0);
                }

                if (item.HighLevelUiControl != null)
                {
                    ioTrackItem.HighLevel = DoubleUpDownControl.Create((item.IoId + 2), item.HighLevelUiControl, 0);
                }

                if (item.AveragingConstantUiControl != null)
                {
                    ioTrackItem.AveragingConstant = DoubleUpDownControl.Create((item.IoId + 5), item.AveragingConstantUiControl, 0);
                }

                Model.IoTrackItems.Add(ioTrackItem);
            }

            return Result.Ok();
        }

        /// <summary>
        /// Gets or sets model.
        /// </summary>
        public sealed override IoModel Model { get; set; }

        /// <summary>
        /// Handles data received. Configuration status message.
        /// </summary>
        /// <param name="args">Event Args.</param>
        public void StatusReceived(StatusReceivedEventArgs args)
        {
            // Only rows with a Priority control can match. If several share the id the first row
            // wins, and an unknown id is ignored.
            IoTrackItem item = Model.IoTrackItems.FirstOrDefault(x => x.Priority != null && x.Priority.Property.Id == args.Id);
            if (item != null)
            {
                // External only ever turns availability on; a non-external message leaves it as it
                // was.
                if (args.External)
                {
                    item.StatusAvaliable = true;
                }

                item.StatusValue = args.Value;
            }
        }
        #endregion
    }
}
