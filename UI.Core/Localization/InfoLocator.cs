/*
 * Builds a process-wide cache of tooltip entries from localized strings and gives a view commands
 * to select an entry and open a help panel. The static LocateSimpleInfo and LocateCompositeInfo
 * methods fill one shared dictionary, keyed by parameter id or by "id.value", through LocExtension
 * lookups. An entry is never replaced once it is added. SetInfo puts the entry for a key into
 * ToolTipObject. ShowHelp then reads that selection, gathers its main entry and every entry keyed
 * "id.something" into a new HelpObject, and sets HelpShown, which CloseHelp clears. SetInfo must
 * therefore run before ShowHelp.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Jalterex.WPF.Base;
using UI.Core.Config;
using WPFLocalizeExtension.Extensions;

namespace UI.Core.Localization
{
    public class InfoLocator : ViewModel
    {
        /// <summary>
        /// Static and shared by every InfoLocator instance, so entries located once are visible to
        /// all view models for the life of the process.
        /// </summary>
        private static readonly Dictionary<string, ToolTipObject> ToolTipObjects =
            new Dictionary<string, ToolTipObject>();

        private RelayCommand<object> _setInfo;
        private RelayCommand _showHelp;
        private RelayCommand _closeHelp;
        private ToolTipObject _toolTipObject;
        private HelpObject _helpObject;
        private bool _helpShown;

        public RelayCommand<object> SetInfo
        {
            get { return _setInfo; }
            set { SetProperty(ref _setInfo, value); }
        }

        public RelayCommand ShowHelp
        {
            get { return _showHelp; }
            set { SetProperty(ref _showHelp, value); }
        }

        public RelayCommand CloseHelp
        {
            get { return _closeHelp; }
            set { SetProperty(ref _closeHelp, value); }
        }

        public ToolTipObject ToolTipObject
        {
            get { return _toolTipObject; }
            set { SetProperty(ref _toolTipObject, value); }
        }

        public HelpObject HelpObject
        {
            get { return _helpObject; }
            set { SetProperty(ref _helpObject, value); }
        }

        public bool HelpShown
        {
            get { return _helpShown; }
            set { SetProperty(ref _helpShown, value); }
        }

        public InfoLocator()
        {
            SetInfo = new RelayCommand<object>(OnSetInfo);
            ShowHelp = new RelayCommand(OnShowHelp);
            CloseHelp = new RelayCommand(OnCloseHelp);
        }

        private void OnCloseHelp()
        {
            HelpShown = false;
        }

        private void OnShowHelp()
        {
            // Help opens only for a selected entry with both flags set. OnSetInfo's fallback for
            // an unknown key has both false, and composite entries never get HaveDescription, so
            // neither case opens a panel.
            if (ToolTipObject == null)
            {
                return;
            }

            if (!ToolTipObject.HaveDescription)
            {
                return;
            }

            if (!ToolTipObject.InfoAvaliable)
            {
                return;
            }

            // Matches on the entry's Id, which for simple entries equals their dictionary key.
            var mainEntryPair = ToolTipObjects
                .FirstOrDefault(x => x.Key == ToolTipObject.Id);

            // The trailing dot keeps other parameters out. For Id "12", keys "12.0" and "12.3"
            // match but "120" does not. Matches come in the dictionary's enumeration order.
            var satelliteEntryPairs = ToolTipObjects
                .Where(x => x.Key != ToolTipObject.Id)
                .Where(x => x.Key.StartsWith($"{ToolTipObject.Id}."));

            // A fresh HelpObject replaces the previous one, so an open panel's earlier satellite
            // list is never appended to.
            HelpObject = new HelpObject();
            HelpObject.Title = mainEntryPair.Value.ToolTipHeader;
            HelpObject.DescriptionHeader = mainEntryPair.Value.DescriptionHeader;
            HelpObject.DescriptionBody = mainEntryPair.Value.DescriptionBody;

            foreach (var pair in satelliteEntryPairs)
            {
                HelpObject.SatelliteHelpObjects.Add(pair.Value);
            }

            HelpShown = true;
        }

        /// <summary>
        /// A null parameter leaves the current selection unchanged. Otherwise o.ToString() must
        /// equal a cache key exactly; an unknown key yields an empty ToolTipObject rather than
        /// null.
        /// </summary>
        private void OnSetInfo(object o)
        {
            if (o == null)
            {
                return;
            }

            var mainEntryPair = ToolTipObjects
                .FirstOrDefault(f => f.Key == o.ToString());

            if (mainEntryPair.Value == null)
            {
                ToolTipObject = new ToolTipObject();
                return;
            }

            ToolTipObject = mainEntryPair.Value;
        }

        /// <summary>
        /// Returns early when the id is already cached, so the first successful call's args and
        /// parameterless flag stick. If either the label (key "12") or the tooltip ("12.Tooltip")
        /// is empty, nothing is stored and a later call tries again.
        /// </summary>
        public static void LocateSimpleInfo(int parameterId, bool parameterless = false, params object[] args)
        {
            if (ToolTipObjects.ContainsKey(parameterId.ToString()))
            {
                return;
            }

            var header = LocExtension.GetLocalizedValue<string>(parameterId.ToString());
            if (string.IsNullOrEmpty(header))
            {
                return;
            }

            var body = LocExtension.GetLocalizedValue<string>($"{parameterId}.Tooltip");
            if (string.IsNullOrEmpty(body))
            {
                return;
            }

            // With args, the tooltip text is a format string. For example "Range {0}-{1}" with
            // args (0, 10) becomes "Range 0-10".
            var infoToolTipObject = new ToolTipObject()
            {
                ToolTipHeader = header,
                ToolTipBody = args != null && args.Length > 0
                    ? string.Format(body, args)
                    : body,
                Id = parameterId.ToString(),
                Parameterless = parameterless,
                InfoAvaliable = true
            };

            // The description is optional. When present it reuses the label as its header and sets
            // HaveDescription, which OnShowHelp requires.
            var description = LocExtension.GetLocalizedValue<string>($"{parameterId}.Description");
            if (!string.IsNullOrEmpty(description))
            {
                infoToolTipObject.DescriptionHeader = header;
                infoToolTipObject.DescriptionBody = description;
                infoToolTipObject.HaveDescription = true;
            }

            ToolTipObjects.Add(parameterId.ToString(), infoToolTipObject);
        }

        /// <summary>
        /// For parameterId 12, item value "3" and collectionName "Modes", the entry is cached under
        /// "12.3", with label key "12.3.Modes" and tooltip key "12.3.Modes.Tooltip". Its Id stays
        /// "12" so OnShowHelp finds it as a satellite of 12. collectionItems must not be null,
        /// since foreach over null throws.
        /// </summary>
        public static void LocateCompositeInfo(int parameterId, string collectionName, ObservableCollection<CollectionItem> collectionItems)
        {
            foreach (var item in collectionItems)
            {
                var locationKey = $"{parameterId}.{item.Value}";
                var tooltipQuery = $"{parameterId}.{item.Value}.{collectionName}";

                if(ToolTipObjects.ContainsKey(locationKey))
                {
                    continue;
                }

                var header = LocExtension.GetLocalizedValue<string>(tooltipQuery);
                if(string.IsNullOrEmpty(header))
                {
                    continue;
                }

                var tooltipHeader = $"{tooltipQuery}.Tooltip";
                var tooltipBody = LocExtension.GetLocalizedValue<string>(tooltipHeader);
                if(string.IsNullOrEmpty(tooltipBody))
                {
                    continue;
                }

                var infoToolTipObject = new ToolTipObject()
                {
                    ToolTipHeader = header,
                    ToolTipBody = tooltipBody,
                    InfoAvaliable = true,
                    Id = parameterId.ToString()
                };

                ToolTipObjects.Add(locationKey, infoToolTipObject);
            }

            // Also locates the parameter's own entry (without format args), which becomes the main
            // entry OnShowHelp looks up.
            LocateSimpleInfo(parameterId);
        }
    }
}
