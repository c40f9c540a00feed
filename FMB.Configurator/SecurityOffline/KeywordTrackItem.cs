/*
 * Wraps the keyword's dynamic string property in a bindable model that raises change notification
 * when the property is replaced.
 */
using Jalterex.WPF.Base;
using UI.Core.Factory.DynamicProperties;

namespace FMB.Configurator.SecurityOffline
{
    public class KeywordTrackItem : Model
    {
        private StringDynamicProperty _keyword;


        public StringDynamicProperty Keyword
        {
            get { return _keyword; }
            set { SetProperty(ref _keyword, value); }
        }
    }
}
