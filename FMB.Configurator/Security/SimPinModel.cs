/*
 * Holds the PIN inputs and status of one SIM slot and validates them through IDataErrorInfo. The
 * slot number is fixed at construction. Status values such as Active, RetryLeft and SimStatus are
 * set from outside and read on every validation, so they should be set before the user types, or
 * the PIN boxes show errors based on old status. Every PIN field goes through the same
 * GetErrorMessage checks, and Reset returns everything except the slot number to its initial
 * state.
 */
using System.ComponentModel;
using Jalterex.WPF.Base;
using UI.Core.Helpers;

namespace FMB.Configurator.Security
{
    public class SimPinModel : Model, IDataErrorInfo
    {
        private int _sim;
        private bool _showError;
        private bool _showSuccess;
        private string _message;
        private SimStatus _simStatus;
        private string _enterPin;
        private string _enablePin;
        private string _disablePin;
        private string _changePin1;
        private string _changePin2;
        private int _retryLeft;
        private bool _active;
        private bool _simLockEnabled;

        public SimPinModel(int sim)
        {
            Sim = sim;
        }

        public int Sim
        {
            get { return _sim; }
            set { SetProperty(ref _sim, value); }
        }

        public bool ShowError
        {
            get { return _showError; }
            set { SetProperty(ref _showError, value); }
        }

        public bool ShowSuccess
        {
            get { return _showSuccess; }
            set { SetProperty(ref _showSuccess, value); }
        }

        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        public SimStatus SimStatus
        {
            get { return _simStatus; }
            set { SetProperty(ref _simStatus, value); }
        }

        public string EnterPin
        {
            get { return _enterPin; }
            set { SetProperty(ref _enterPin, value); }
        }

        public string EnablePin
        {
            get { return _enablePin; }
            set { SetProperty(ref _enablePin, value); }
        }

        public string DisablePin
        {
            get { return _disablePin; }
            set { SetProperty(ref _disablePin, value); }
        }

        public string ChangePin1
        {
            get { return _changePin1; }
            set { SetProperty(ref _changePin1, value); }
        }

        public string ChangePin2
        {
            get { return _changePin2; }
            set { SetProperty(ref _changePin2, value); }
        }

        public int RetryLeft
        {
            get { return _retryLeft; }
            set { SetProperty(ref _retryLeft, value); }
        }

        public bool Active
        {
            get { return _active; }
            set { SetProperty(ref _active, value); }
        }

        public bool SimLockEnabled
        {
            get { return _simLockEnabled; }
            set { SetProperty(ref _simLockEnabled, value); }
        }

        /// <summary>
        /// Sim is left as it is, so the model stays tied to its slot after a reset.
        /// </summary>
        public void Reset()
        {
            SimStatus = null;
            EnablePin = null;
            EnterPin = null;
            DisablePin = null;
            ChangePin1 = null;
            ChangePin2 = null;
            RetryLeft = 0;
            Active = false;
            ShowError = false;
            ShowSuccess = false;
            Message = null;
            SimLockEnabled = false;
        }

        #region IDataErrorInfo Members

        /// <summary>
        /// Only the five PIN input properties are validated; any other name, including the status
        /// properties, yields null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "EnterPin":
                        return GetErrorMessage(columnName, EnterPin);
                    case "EnablePin":
                        return GetErrorMessage(columnName, EnablePin);
                    case "DisablePin":
                        return GetErrorMessage(columnName, DisablePin);
                    case "ChangePin1":
                        return GetErrorMessage(columnName, ChangePin1);
                    case "ChangePin2":
                        return GetErrorMessage(columnName, ChangePin2);
                }

                return null;
            }
        }

        public string Error { get; private set; }

        #endregion

        /// <summary>
        /// Checks run in a fixed order and the first failure wins. Empty input is not an error.
        /// After that, the SIM must be active and have at least 2 retries left. Every field except
        /// EnterPin also needs SimStatus.Working. Finally the text must parse as an int and be at
        /// least 4 characters long.
        /// </summary>
        private string GetErrorMessage(string columnName, string columnValue)
        {
            
            if (string.IsNullOrEmpty(columnValue))
            {
                Error = null;
                return Error;
            }

            if (!Active)
            {
                Error = "SIM is not active";
                return Error;
            }

            // A RetryLeft of 1, 0 or below makes every non-empty PIN field fail with the same "1
            // attempt left" text.
            if (RetryLeft < 2)
            {
                Error = "1 attempt left";
                return Error;
            }

            if (columnName != "EnterPin" && SimStatus != SimStatus.Working)
            {
                Error = "SIM not ready";
                return Error;
            }

            // Parsing with int.TryParse means digit strings beyond the Int32 range, such as
            // 9999999999, also fail with "Only numbers are allowed".
            int pinCodeInt = 0;
            if (!int.TryParse(columnValue, out pinCodeInt))
            {
                Error = "Only numbers are allowed";
                return Error;
            }

            // Length is counted on the raw text, so "0123" counts as 4 characters and passes even
            // though its numeric value is 123.
            if (columnValue.Length < 4)
            {

                Error = "PIN too short";
                return Error;
            }

            Error = null;
            return Error;
        }
    }
}
