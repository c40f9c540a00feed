/*
 * Carries one control model for each data acquisition setting, and
 * DataAcquisitionViewModel.AssignParameters turns each into a live control. There are 28 settings:
 * 27 integer up-down models and one state switch. Any property may be null; the view model then
 * skips that setting.
 */
using UI.Core.Factory.Controls.Model;

namespace UI.Core.Config
{
    /// <summary>
    /// The generic UiControls list that the view model reads is not declared here, so it is
    /// inherited through ViewConfigurationBase.
    /// </summary>
    public class DataAcquisitionConfiguration : ViewConfigurationBase
    {
        /// <summary>
        /// Each property maps one-to-one to the Model property with the same name minus its suffix.
        /// </summary>
        public IntegerUpDownModel HomeMinPeriodOnStopUiControl { get; set; }
        public IntegerUpDownModel RoamingMinPeriodOnStopUiControl { get; set; }
        public IntegerUpDownModel UnknownMinPeriodOnStopUiControl { get; set; }
        public IntegerUpDownModel HomeMinSavedRecordsOnStopUiControl { get; set; }
        public IntegerUpDownModel RoamingMinSavedRecordsOnStopUiControl { get; set; }
        public IntegerUpDownModel UnknownMinSavedRecordsOnStopUiControl { get; set; }
        public IntegerUpDownModel HomeSendPeriodOnStopUiControl { get; set; }
        public IntegerUpDownModel RoamingSendPeriodOnStopUiControl { get; set; }
        public IntegerUpDownModel UnknownSendPeriodOnStopUiControl { get; set; }
        /// <summary>
        /// These three names end in Control instead of UiControl. The view model reads them under
        /// these exact names, so a rename must change both files.
        /// </summary>
        public IntegerUpDownModel HomeMinPeriodMovingControl { get; set; }
        public IntegerUpDownModel RoamingMinPeriodMovingControl { get; set; }
        public IntegerUpDownModel UnknownMinPeriodMovingControl { get; set; }
        public IntegerUpDownModel HomeMinDistanceMovingUiControl { get; set; }
        public IntegerUpDownModel RoamingMinDistanceMovingUiControl { get; set; }
        public IntegerUpDownModel UnknownMinDistanceMovingUiControl { get; set; }
        public IntegerUpDownModel HomeMinAngleMovingUiControl { get; set; }
        public IntegerUpDownModel RoamingMinAngleMovingUiControl { get; set; }
        public IntegerUpDownModel UnknownMinAngleMovingUiControl { get; set; }
        public IntegerUpDownModel HomeMinSpeedDeltaMovingUiControl { get; set; }
        public IntegerUpDownModel RoamingMinSpeedDeltaMovingUiControl { get; set; }
        public IntegerUpDownModel UnknownMinSpeedDeltaMovingUiControl { get; set; }
        /// <summary>
        /// The one non-integer setting; StateSwitchControl.Create reads it.
        /// </summary>
        public StateSwitchModel MinSpeedSourceUiControl { get; set; }
        public IntegerUpDownModel HomeMinSavedRecordsMovingUiControl { get; set; }
        public IntegerUpDownModel RoamingMinSavedRecordsMovingUiControl { get; set; }
        public IntegerUpDownModel UnknownMinSavedRecordsMovingUiControl { get; set; }
        public IntegerUpDownModel HomeSendPeriodMovingUiControl { get; set; }
        public IntegerUpDownModel RoamingSendPeriodMovingUiControl { get; set; }
        public IntegerUpDownModel UnknownSendPeriodMovingUiControl { get; set; }
    }
}
