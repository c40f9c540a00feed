/*
 * Builds the editable controls for the data acquisition screen from a
 * DataAcquisitionConfiguration. The view model owns one DataAcquisitionModel, created in the
 * constructor. AssignParameters fills that model in two steps: first the generic control list from
 * UiControls, then one dedicated control for each configured setting. Each dedicated control is
 * made by IntegerUpDownControl.Create or, for the speed source, by StateSwitchControl.Create. The
 * constructor must run before AssignParameters, because every assignment goes through Model.
 */
using Jalterex.Functional;
using UI.Core.Config;
using UI.Core.Factory.Controls;
using UI.Core.Interfaces;

namespace FMB.Configurator.DataAcquisition
{
    /// <summary>
    /// Closes the generic base over the configuration type it reads and the model type it fills, so
    /// AssignParameters receives a DataAcquisitionConfiguration directly.
    /// </summary>
    public class DataAcquisitionViewModel  : ViewModelAbstract<DataAcquisitionConfiguration, DataAcquisitionModel>
    {
        /// <summary>
        /// Backing store for Model; the setter writes it through SetProperty, not directly.
        /// </summary>
        private DataAcquisitionModel _model;

        /// <summary>
        /// Sealed, so subclasses cannot replace this accessor pair. AssignParameters changes
        /// properties on the existing model and does not assign a new one.
        /// </summary>
        public sealed override DataAcquisitionModel Model
        {
            get { return _model; }
            set { SetProperty(ref _model, value); }
        }

        /// <summary>
        /// Creating the model here lets AssignParameters dereference Model without a null check. If
        /// Model were later set to null, the first line of AssignParameters would throw.
        /// </summary>
        public DataAcquisitionViewModel()
        {
            Model = new DataAcquisitionModel();
        }

        /// <summary>
        /// Each call replaces Model.Controls outright, but a dedicated control is only overwritten
        /// when its configuration entry is present. For example, if a second call has
        /// HomeSendPeriodOnStopUiControl set to null, the control from the first call stays. A null
        /// configuration throws at the first line.
        /// </summary>
        public override Result AssignParameters(DataAcquisitionConfiguration configuration)
        {
            // The generic controls come from UiControls, which DataAcquisitionConfiguration does
            // not declare itself; the dedicated properties below are handled apart from it.
            Model.Controls = Generators.GenerateControls(configuration.UiControls);

            // A null entry leaves that setting unchanged on the model, so a configuration may
            // define any subset of the 28 settings. The checks are independent of each other, so
            // their order does not matter.
            if (configuration.HomeMinPeriodOnStopUiControl != null)
            {
                Model.HomeMinPeriodOnStop = IntegerUpDownControl.Create(configuration.HomeMinPeriodOnStopUiControl);
            }

            if (configuration.RoamingMinPeriodOnStopUiControl != null)
            {
                Model.RoamingMinPeriodOnStop = IntegerUpDownControl.Create(configuration.RoamingMinPeriodOnStopUiControl);
            }

            if (configuration.UnknownMinPeriodOnStopUiControl != null)
            {
                Model.UnknownMinPeriodOnStop = IntegerUpDownControl.Create(configuration.UnknownMinPeriodOnStopUiControl);
            }

            if (configuration.HomeMinSavedRecordsOnStopUiControl != null)
            {
                Model.HomeMinSavedRecordsOnStop = IntegerUpDownControl.Create(configuration.HomeMinSavedRecordsOnStopUiControl);
            }

            if (configuration.RoamingMinSavedRecordsOnStopUiControl != null)
            {
                Model.RoamingMinSavedRecordsOnStop = IntegerUpDownControl.Create(configuration.RoamingMinSavedRecordsOnStopUiControl);
            }

            if (configuration.UnknownMinSavedRecordsOnStopUiControl != null)
            {
                Model.UnknownMinSavedRecordsOnStop = IntegerUpDownControl.Create(configuration.UnknownMinSavedRecordsOnStopUiControl);
            }

            if (configuration.HomeSendPeriodOnStopUiControl != null)
            {
                Model.HomeSendPeriodOnStop = IntegerUpDownControl.Create(configuration.HomeSendPeriodOnStopUiControl);
            }

            if (configuration.RoamingSendPeriodOnStopUiControl != null)
            {
                Model.RoamingSendPeriodOnStop = IntegerUpDownControl.Create(configuration.RoamingSendPeriodOnStopUiControl);
            }

            if (configuration.UnknownSendPeriodOnStopUiControl != null)
            {
                Model.UnknownSendPeriodOnStop = IntegerUpDownControl.Create(configuration.UnknownSendPeriodOnStopUiControl);
            }

            // From here on the settings cover the moving case, still in Home, Roaming, Unknown
            // order.
            if (configuration.HomeMinPeriodMovingControl != null)
            {
                Model.HomeMinPeriodMoving = IntegerUpDownControl.Create(configuration.HomeMinPeriodMovingControl);
            }

            if (configuration.RoamingMinPeriodMovingControl != null)
            {
                Model.RoamingMinPeriodMoving = IntegerUpDownControl.Create(configuration.RoamingMinPeriodMovingControl);
            }

            if (configuration.UnknownMinPeriodMovingControl != null)
            {
                Model.UnknownMinPeriodMoving = IntegerUpDownControl.Create(configuration.UnknownMinPeriodMovingControl);
            }

            if (configuration.HomeMinDistanceMovingUiControl != null)
            {
                Model.HomeMinDistanceMoving = IntegerUpDownControl.Create(configuration.HomeMinDistanceMovingUiControl);
            }

            if (configuration.RoamingMinDistanceMovingUiControl != null)
            {
                Model.RoamingMinDistanceMoving = IntegerUpDownControl.Create(configuration.RoamingMinDistanceMovingUiControl);
            }

            if (configuration.UnknownMinDistanceMovingUiControl != null)
            {
                Model.UnknownMinDistanceMoving = IntegerUpDownControl.Create(configuration.UnknownMinDistanceMovingUiControl);
            }

            if (configuration.HomeMinAngleMovingUiControl != null)
            {
                Model.HomeMinAngleMoving = IntegerUpDownControl.Create(configuration.HomeMinAngleMovingUiControl);
            }

            if (configuration.RoamingMinAngleMovingUiControl != null)
            {
                Model.RoamingMinAngleMoving = IntegerUpDownControl.Create(configuration.RoamingMinAngleMovingUiControl);
            }

            if (configuration.UnknownMinAngleMovingUiControl != null)
            {
                Model.UnknownMinAngleMoving = IntegerUpDownControl.Create(configuration.UnknownMinAngleMovingUiControl);
            }

            if (configuration.HomeMinSpeedDeltaMovingUiControl != null)
            {
                Model.HomeMinSpeedDeltaMoving = IntegerUpDownControl.Create(configuration.HomeMinSpeedDeltaMovingUiControl);
            }

            if (configuration.RoamingMinSpeedDeltaMovingUiControl != null)
            {
                Model.RoamingMinSpeedDeltaMoving = IntegerUpDownControl.Create(configuration.RoamingMinSpeedDeltaMovingUiControl);
            }

            if (configuration.UnknownMinSpeedDeltaMovingUiControl != null)
            {
                Model.UnknownMinSpeedDeltaMoving = IntegerUpDownControl.Create(configuration.UnknownMinSpeedDeltaMovingUiControl);
            }

            // This is the only setting built as a state switch, and it has one entry instead of
            // three.
            if (configuration.MinSpeedSourceUiControl != null)
            {
                Model.MinSpeedSource = StateSwitchControl.Create(configuration.MinSpeedSourceUiControl);
            }

            if (configuration.HomeMinSavedRecordsMovingUiControl != null)
            {
                Model.HomeMinSavedRecordsMoving = IntegerUpDownControl.Create(configuration.HomeMinSavedRecordsMovingUiControl);
            }

            if (configuration.RoamingMinSavedRecordsMovingUiControl != null)
            {
                Model.RoamingMinSavedRecordsMoving = IntegerUpDownControl.Create(configuration.RoamingMinSavedRecordsMovingUiControl);
            }

            if (configuration.UnknownMinSavedRecordsMovingUiControl != null)
            {
                Model.UnknownMinSavedRecordsMoving = IntegerUpDownControl.Create(configuration.UnknownMinSavedRecordsMovingUiControl);
            }

            if (configuration.HomeSendPeriodMovingUiControl != null)
            {
                Model.HomeSendPeriodMoving = IntegerUpDownControl.Create(configuration.HomeSendPeriodMovingUiControl);
            }

            if (configuration.RoamingSendPeriodMovingUiControl != null)
            {
                Model.RoamingSendPeriodMoving = IntegerUpDownControl.Create(configuration.RoamingSendPeriodMovingUiControl);
            }

            if (configuration.UnknownSendPeriodMovingUiControl != null)
            {
                Model.UnknownSendPeriodMoving = IntegerUpDownControl.Create(configuration.UnknownSendPeriodMovingUiControl);
            }

            // Success is returned unconditionally; an exception from Generators or a Create
            // factory reaches the caller instead of becoming a failed Result.
            return Result.Ok();
        }
    }
}
