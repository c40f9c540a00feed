/*
 * Holds the state of one IO row: its labels, an optional set of input controls and a status
 * readout. Every setter goes through SetProperty. A control left null means the row has no such
 * setting, and IoModel checks each one for null before use. IoViewModel fills the controls from an
 * IoItem and later writes StatusAvaliable and StatusValue when a status message arrives.
 */
using System.Windows;
using System.Windows.Controls;
using UI.Core.Factory.Controls;
using UI.Core.Interfaces;
using Jalterex.WPF.Base;

namespace FMB.Configurator.IO
{
    /// <summary>
    /// Create IoTrackItem for IoModel.
    /// </summary>
    public class IoTrackItem : Model
    {
        #region Public variables

        private LabelControl _name;

        /// <summary>
        /// Label built by IoViewModel from the item's IoId and Name.
        /// </summary>
        public LabelControl Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        private int _ioId;

        public int IoId
        {
            get { return _ioId; }
            set { SetProperty(ref _ioId, value); }
        }

        private LabelControl _units;

        /// <summary>
        /// Set only when the configuration gives non-empty units; otherwise it stays null.
        /// </summary>
        public LabelControl Units
        {
            get { return _units; }
            set { SetProperty(ref _units, value); }
        }

        private int _smsEventId;

        public int SmsEventId
        {
            get { return _smsEventId; }
            set { SetProperty(ref _smsEventId, value); }
        }

        private bool _statusAvaliable;

        /// <summary>
        /// Becomes true on the first external status for this row, and IoViewModel never sets it
        /// back to false.
        /// </summary>
        public bool StatusAvaliable
        {
            get { return _statusAvaliable; }
            set { SetProperty(ref _statusAvaliable, value); }
        }

        private object _statusValue;

        /// <summary>
        /// Typed as object because the status value is stored exactly as received from the event.
        /// </summary>
        public object StatusValue
        {
            get { return _statusValue; }
            set { SetProperty(ref _statusValue, value); }
        }

        private StateSwitchControl _priority;

        /// <summary>
        /// Its Property.Id is the key IoViewModel.StatusReceived uses to find this row. These
        /// property names are also looked up by string in IoGridColumnHideConverter, so a rename
        /// must be matched in the converter parameter.
        /// </summary>
        public StateSwitchControl Priority
        {
            get { return _priority; }
            set { SetProperty(ref _priority, value); }
        }

        private ComboBoxControl _operand;

        public ComboBoxControl Operand
        {
            get { return _operand; }
            set { SetProperty(ref _operand, value); }
        }

        private DoubleUpDownControl _highLevel;

        public DoubleUpDownControl HighLevel
        {
            get { return _highLevel; }
            set { SetProperty(ref _highLevel, value); }
        }

        private DoubleUpDownControl _lowLevel;

        public DoubleUpDownControl LowLevel
        {
            get { return _lowLevel; }
            set { SetProperty(ref _lowLevel, value); }
        }

        private StateSwitchControl _eventOnly;

        public StateSwitchControl EventOnly
        {
            get { return _eventOnly; }
            set { SetProperty(ref _eventOnly, value); }
        }

        private DoubleUpDownControl _averagingConstant;

        public DoubleUpDownControl AveragingConstant
        {
            get { return _averagingConstant; }
            set { SetProperty(ref _averagingConstant, value); }
        }

        private ComboBoxControl _phone;

        public ComboBoxControl Phone
        {
            get { return _phone; }
            set { SetProperty(ref _phone, value); }
        }

        private TextBoxControl _text;

        public TextBoxControl Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }
        #endregion
    }
}
