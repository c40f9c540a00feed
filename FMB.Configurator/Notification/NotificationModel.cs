/*
 * Holds the state of the notification overlay: which kind of message is showing, the text for each
 * kind, the header, the keyword typed in, the callbacks for a positive or negative answer, and map
 * pins for coordinate messages. Every property setter goes through SetProperty of the Model base
 * class. NotificationViewModel calls Reset before it fills in a new notification, and it reads the
 * callbacks back when a button is pressed. So this model holds one notification at a time.
 */
using System;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Map;
using Jalterex.WPF.Base;
using UI.Core.Communication.Events;

namespace FMB.Configurator.Notification
{
    public class NotificationModel : Model
    {
        #region Private members

        private bool _visible;
        private NotificationType _notificationType;
        private string _successMessage;
        private string _errorMessage;
        private string _infoMessage;
        private string _customMessage;
        private string _yesNoMessage;
        private string _keyword;
        private string _unlockCode;
        private string _header;

        /// <summary>
        /// Receives a string: NotificationViewModel passes Keyword for keyword and unlock answers,
        /// an empty string for Yes, and null for the OK button.
        /// </summary>
        private Action<string> _positiveCallback;
        private Action _negativeCallback;

        ObservableCollection<MapPushpin> _mapItems;

        #endregion

        #region Public properties

        /// <summary>
        /// The pin collection is created here so that Reset and NotificationViewModel can call
        /// Clear and Add on it without a null check.
        /// </summary>
        public NotificationModel()
        {
            MapItems = new ObservableCollection<MapPushpin>();
        }

        public bool Visible
        {
            get { return _visible; }
            set { SetProperty(ref _visible, value); }
        }

        public NotificationType NotificationType
        {
            get { return _notificationType; }
            set { SetProperty(ref _notificationType, value); }
        }

        public string SuccessMessage
        {
            get { return _successMessage; }
            set { SetProperty(ref _successMessage, value); }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                SetProperty(ref _errorMessage, value);
            }
        }

        public string InfoMessage
        {
            get { return _infoMessage; }
            set { SetProperty(ref _infoMessage, value); }
        }

        public string CustomMessage
        {
            get { return _customMessage; }
            set { SetProperty(ref _customMessage, value); }
        }

        public string YesNoMessage
        {
            get { return _yesNoMessage; }
            set { SetProperty(ref _yesNoMessage, value); }
        }

        public string Keyword
        {
            get { return _keyword; }
            set { SetProperty(ref _keyword, value); }

        }

        public string UnlockCode
        {
            get { return _unlockCode; }
            set { SetProperty(ref _unlockCode, value); }

        }

        public string Header
        {
            get { return _header; }
            set { SetProperty(ref _header, value); }
        }

        public Action<string> PositiveCallback
        {
            get { return _positiveCallback; }
            set { SetProperty(ref _positiveCallback, value); }
        }

        public Action NegativeCallback
        {
            get { return _negativeCallback; }
            set { SetProperty(ref _negativeCallback, value); }
        }

        public ObservableCollection<MapPushpin> MapItems
        {
            get { return _mapItems; }
            set { SetProperty(ref _mapItems, value); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Clears the messages, header, keyword, callbacks and pins so nothing from the previous
        /// notification carries into the next. Visible and NotificationType are left alone, because
        /// OnNotification sets both right after calling this.
        /// </summary>
        public void Reset()
        {
            SuccessMessage = string.Empty;
            ErrorMessage = string.Empty;
            InfoMessage = string.Empty;
            PositiveCallback = null;
            NegativeCallback = null;
            Keyword = string.Empty;
            YesNoMessage = string.Empty;
            Header = string.Empty;
            // Empties the existing collection instead of replacing it, so MapItems keeps returning
            // the instance created in the constructor.
            MapItems.Clear();
        }
        #endregion
    }
}
