/*
 * Drives the notification overlay. A notification arrives either through the messenger
 * subscription or through Notify. OnNotification then resets NotificationModel, makes it visible
 * and copies the message and callbacks into the fields that match its type. The commands bound to
 * the dialog buttons read the stored callbacks back, run one and hide the overlay. A coordinate
 * notification becomes a single map pin, and its location can be copied to the clipboard.
 */
using System.Windows;
using DevExpress.Xpf.Map;
using Jalterex.WPF.Base;
using UI.Core.Communication.Events;
using UI.Core.EventMessenger;

namespace FMB.Configurator.Notification
{
    public class NotificationViewModel : ViewModel
    {
        #region Private members

        private NotificationModel _notificationModel;

        #endregion

        #region Public properties

        public NotificationModel NotificationModel
        {
            get { return _notificationModel; }
            set { SetProperty(ref _notificationModel, value); }
        }

        #endregion

        #region Public methods

        public NotificationViewModel()
        {
            NotificationModel = new NotificationModel();
            OkButtonCommand = new RelayCommand(OnOkButtonCommand);
            KeywordOkCommand = new RelayCommand(OnKeywordOkCommand);
            KeywordCancelCommand = new RelayCommand(OnKeywordCancelCommand);
            YesCommand = new RelayCommand(OnYesCommand);
            NoCommand = new RelayCommand(OnNoCommand);
            UnlockPositiveCommand = new RelayCommand(OnUnlockPositiveCommand);
            UnlockNegativeCommand = new RelayCommand(OnUnlockNegativeCommand);
            CopyToClipBoardCommand = new RelayCommand(OnCopyToClipBoardCommand);

            // Notifications sent through Messenger.Instance reach the same OnNotification path
            // that Notify uses; ViewModelLocator.CleanConfiguration calls UnRegisterAll on this
            // same messenger.
            Messenger.Instance.Subscribe<NotificationEventArgs>(GetType(), OnNotification);
        }

        private void OnNotification(NotificationEventArgs args)
        {
            // Reset comes first so that text, callbacks and pins from an earlier notification
            // don't mix with the new one.
            NotificationModel.Reset();

            NotificationModel.Visible = true;

            NotificationModel.NotificationType = args.NotificationType;

            // For a type not listed here, only Visible and NotificationType are set.
            switch (args.NotificationType)
            {
                case NotificationType.Success:
                    NotificationModel.SuccessMessage = args.Message;
                    break;
                case NotificationType.Info:
                    NotificationModel.InfoMessage = args.Message;
                    break;
                // A failure keeps only the positive callback, which the OK button later calls with
                // null.
                case NotificationType.Failure:
                    NotificationModel.ErrorMessage = args.Message;
                    NotificationModel.PositiveCallback = args.PositiveCallback;
                    break;
                // These dialog types all store the header, the custom message and both callbacks;
                // the Yes/No, Keyword and Unlock commands below read the callbacks back.
                case NotificationType.YesNo:
                case NotificationType.KeywordInput:
                case NotificationType.Disconnect:
                case NotificationType.Unlock:
                    NotificationModel.Header = args.Header;
                    NotificationModel.CustomMessage = args.Message;
                    NotificationModel.PositiveCallback = args.PositiveCallback;
                    NotificationModel.NegativeCallback = args.NegativeCallback;
                    break;
                // The message text is parsed as a GeoPoint. After Reset the collection holds only
                // this pin, which the clipboard command reads at index 0.
                case NotificationType.Coordinates:
                    var pushpin = new MapPushpin();
                    var location = GeoPoint.Parse(args.Message);
                    pushpin.Location = location;

                    // FindResource throws if no resource named DrivePushpinMarker can be reached
                    // from the application.
                    pushpin.MarkerTemplate = (DataTemplate)Application.Current.FindResource("DrivePushpinMarker");
                    NotificationModel.MapItems.Add(pushpin);
                    break;
            }
        }

        /// <summary>
        /// Clears the model when this view model is initialized on a change; visibility is not
        /// touched.
        /// </summary>
        public override void OnChangedInit()
        {
            NotificationModel.Reset();
        }


        /// <summary>
        /// Like every answer command except OK, this does nothing and leaves the overlay open when
        /// no callback was stored.
        /// </summary>
        private void OnUnlockNegativeCommand()
        {
            if (NotificationModel.NegativeCallback != null)
            {
                NotificationModel.NegativeCallback();
                NotificationModel.Visible = false;
            }
        }

        /// <summary>
        /// Passes the entered Keyword to the positive callback, just as the keyword OK command
        /// does.
        /// </summary>
        private void OnUnlockPositiveCommand()
        {
            if (NotificationModel.PositiveCallback != null)
            {
                NotificationModel.PositiveCallback(NotificationModel.Keyword);
                NotificationModel.Visible = false;
            }
        }


        private void OnNoCommand()
        {
            if (NotificationModel.NegativeCallback != null)
            {
                NotificationModel.NegativeCallback();
                NotificationModel.Visible = false;
            }
        }

        /// <summary>
        /// Yes carries no text, so the positive callback gets an empty string.
        /// </summary>
        private void OnYesCommand()
        {
            if (NotificationModel.PositiveCallback != null)
            {
                NotificationModel.PositiveCallback(string.Empty);
                NotificationModel.Visible = false;
            }
        }

        private void OnKeywordCancelCommand()
        {
            if (NotificationModel.NegativeCallback != null)
            {
                NotificationModel.NegativeCallback();
                NotificationModel.Visible = false;
            }
        }

        private void OnKeywordOkCommand()
        {
            if (NotificationModel.PositiveCallback != null)
            {
                NotificationModel.PositiveCallback(NotificationModel.Keyword);
                NotificationModel.Visible = false;
            }
        }

        /// <summary>
        /// Copies the text form of the first pin's location; with no pins it does nothing.
        /// </summary>
        private void OnCopyToClipBoardCommand()
        {
            if (NotificationModel.MapItems.Count > 0)
            {
                var locationString = NotificationModel.MapItems[0].Location.ToString();
                Clipboard.SetDataObject(locationString);
            }
        }

        #endregion

        #region Commands

        public RelayCommand OkButtonCommand { get; set; }
        public RelayCommand KeywordOkCommand { get; set; }
        public RelayCommand KeywordCancelCommand { get; set; }
        public RelayCommand YesCommand { get; set; }
        public RelayCommand NoCommand { get; set; }
        public RelayCommand UnlockPositiveCommand { get; set; }
        public RelayCommand UnlockNegativeCommand { get; set; }
        public RelayCommand CopyToClipBoardCommand { get; set; }

        #endregion

        #region Event handlers

        /// <summary>
        /// Entry point for view models that raise events instead of using the messenger;
        /// ViewModelLocator wires their Notification events here.
        /// </summary>
        public void Notify(object sender, NotificationEventArgs args)
        {
            OnNotification(args);
        }

        /// <summary>
        /// Unlike the other answer commands, OK hides the overlay first, and it hides even when no
        /// callback is stored. The callback, which is set for failures, receives null.
        /// </summary>
        private void OnOkButtonCommand()
        {
            NotificationModel.Visible = false;
            if (NotificationModel.PositiveCallback != null)
            {
                NotificationModel.PositiveCallback(null);
            }
        }

        #endregion
    }
}
