/*
 * Turns read-records progress states into the values the ReadRecordsView page binds to. Callers
 * push each state change through UpdateStatus. That method rewrites the message, error flag,
 * percentage visibility and percentage on the shared ReadRecordsModel, and the view picks these up
 * through the model's change notifications.
 */
using System;
using Jalterex.WPF.Base;
using UI.Core.Communication.Events;

namespace FMB.Configurator.ReadRecords
{
    /// <summary>
    /// Viewmodel for ReadRecordsView page
    /// </summary>
    public class ReadRecordsViewModel : ViewModel
    {
        /// <summary>
        /// Set true only when an Error state arrives; every other state sets it back to false.
        /// </summary>
        private bool _completed;
        private ReadRecordsModel _readRecordsModel;

        /// <summary>
        /// Data container for this ViewModel
        /// </summary>
        public ReadRecordsModel ReadRecordsModel
        {
            get { return _readRecordsModel; }
            set { SetProperty(ref _readRecordsModel, value); }
        }

        /// <summary>
        /// The model is created here so bindings never see a null ReadRecordsModel before the first
        /// status update.
        /// </summary>
        public ReadRecordsViewModel()
        {
            ReadRecordsModel = new ReadRecordsModel();
        }

        /// <summary>
        /// Updates visual data
        /// </summary>
        /// <param name="readRecordsState"></param>
        /// <param name="percentage"></param>
        /// <param name="error"></param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public void UpdateStatus(ReadRecordsState readRecordsState, int percentage, string error)
        {
            // Each state writes all display flags explicitly, so the order in which states arrive
            // leaves no stale flags. Percentage is the exception: it is written only while
            // transmitting and keeps its last value when the box is hidden.
            switch (readRecordsState)
            {

                case ReadRecordsState.Error:
                    _completed = true;
                    ReadRecordsModel.ShowPercentege = false;
                    ReadRecordsModel.IsError = true;
                    // The caller's error text is shown as given, so a null error gives a null
                    // message.
                    ReadRecordsModel.Message = error;
                    break;

                case ReadRecordsState.Initializing:
                    _completed = false;
                    ReadRecordsModel.ShowPercentege = false;
                    ReadRecordsModel.IsError = false;
                    ReadRecordsModel.Message = "Initallizing transmittion";
                    break;

                case ReadRecordsState.Transmiting:
                    _completed = false;
                    ReadRecordsModel.Message = "Transmitting.";
                    ReadRecordsModel.ShowPercentege = true;
                    ReadRecordsModel.IsError = false;
                    ReadRecordsModel.Percentage = percentage;
                    break;

                case ReadRecordsState.TransmittionEnd:
                    _completed = false;
                    ReadRecordsModel.ShowPercentege = false;
                    ReadRecordsModel.IsError = false;
                    ReadRecordsModel.Message = "Transmittion completed.";
                    break;
                default:
                    // Any value outside the four handled states, such as an integer cast to the
                    // enum, is rejected here.
                    throw new ArgumentOutOfRangeException("readRecordsState");

            }
        }
    }
}
