/*
 * Turns an IbuttonConfiguration into the editable list held by IButtonModel. The constructor
 * creates the model first, so AssignParameters can fill Model.IButtons straight away. Each call
 * builds a fresh ListControl and replaces the previous one.
 */
using Jalterex.Functional;
using UI.Core;
using UI.Core.Config;
using UI.Core.EventMessenger;
using UI.Core.Factory.Controls;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Interfaces;
using UI.Core.Localization;

namespace FMB.Configurator.IButton
{
    /// <summary>
    /// View model class for IButton view. Contains main logic of view.
    /// </summary>
    public class IButtonViewModel : ViewModelAbstract<IbuttonConfiguration, IButtonModel>
    {
        #region Public variables

        private IButtonModel _model;

        /// <summary>
        /// Gets or sets model.
        /// </summary>
        public sealed override IButtonModel Model
        {
            get { return _model; }
            set { SetProperty(ref _model, value); }
        }

        #endregion

        #region Contructors

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public IButtonViewModel()
        {
            Model = new IButtonModel();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Load IButtonModel with configuration.
        /// </summary>
        /// <param name="configuration">IButtonConfiguration</param>
        /// <returns></returns>
        public override Result AssignParameters(IbuttonConfiguration configuration)
        {
            InfoLocator.LocateSimpleInfo(configuration.StartId);
            // A new list replaces any earlier one, so repeated calls do not pile up entries.
            Model.IButtons = new ListControl(configuration.StartId, 16) { ValidationRule = "IButton" };
            // Adds one string entry per configured slot, each starting as "0"; a Count of 0 or
            // less leaves the list empty.
            for (int i = 0; i < configuration.Count; i++)
            {
                // Ids run on from StartId: StartId 100 and Count 3 give ids 100, 101 and 102.
                int id = i + configuration.StartId;
                var item = new StringDynamicProperty("0", 16) { Id = id };
                Model.IButtons.Values.Add(item);
            }
            // Nothing here can fail, so the result is always Ok.
            return Result.Ok();
        }
        #endregion
    }
}
