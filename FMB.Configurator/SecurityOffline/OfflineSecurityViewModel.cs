/*
 * Prepares the offline keyword screen. AssignParameters installs a fresh, empty keyword property
 * whose Id comes from the configuration, which lets OfflineKeywordModel match incoming track items
 * to it.
 */
using Jalterex.Functional;
using UI.Core.Config;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Interfaces;

namespace FMB.Configurator.SecurityOffline
{
    public class OfflineSecurityViewModel : ViewModelAbstract<Keyword, OfflineKeywordModel>
    {
        private OfflineKeywordModel _model;

        public OfflineSecurityViewModel()
        {
            Model = new OfflineKeywordModel();
        }

        public override Result AssignParameters(Keyword configuration)
        {
            // The whole track item is replaced, so any earlier keyword text is discarded; the text
            // length is capped at UiControl.DefaultTextMaxLength.
            Model.KeywordTrackItem = new KeywordTrackItem
            {
                Keyword = new StringDynamicProperty("", UiControl.DefaultTextMaxLength) {Id = configuration.ParameterId}
            };

            return Result.Ok();
        }

        /// <summary>
        ///     Current model data container
        /// </summary>
        public sealed override OfflineKeywordModel Model
        {
            get { return _model; }
            set { SetProperty(ref _model, value); }
        }
    }
}
