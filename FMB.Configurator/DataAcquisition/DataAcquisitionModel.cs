/*
 * Holds twenty-eight ControlBase slots for data acquisition settings (one shared minimum speed
 * source plus nine per group for Home, Roaming and Unknown) and links them to the track item
 * handling of ModelAbstract. CollectCustomTrackItems turns each assigned slot into a track item
 * built with this model. The other three overrides take a track item back, find the slot whose
 * Property.Id equals the item's Id, and forward to that control's PropertyUpdated, GetModelValue
 * or Update. Null slots are skipped everywhere, so only controls assigned before these calls take
 * part. All four overrides scan the slots in one shared fixed order.
 */
using System.Collections.ObjectModel;
using UI.Core;
using UI.Core.Factory.Controls;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Interfaces;

namespace FMB.Configurator.DataAcquisition
{
    /// <summary>
    /// Each slot holds a ControlBase reference, not a raw value; the value itself is read through
    /// the control's GetModelValue. Matching against track items relies on each assigned control
    /// having a non-null Property whose Id tells it apart from the others. A slot added to this
    /// class has to be added to all four overrides as well. Left out of CollectCustomTrackItems, it
    /// yields no track item; left out of a lookup override, it never gets updates or returns a
    /// value for its item.
    /// </summary>
    public class DataAcquisitionModel : ModelAbstract
    {
        #region Properties

        #region Minimum speed source

        /// <summary>
        /// This slot has no Home, Roaming or Unknown counterpart. In every override it is checked
        /// after the three speed delta slots and before the moving saved records slots.
        /// </summary>
        private ControlBase _minSpeedSource;

        /// <summary>
        /// Gets or sets the control.
        /// </summary>
        /// <value>The control.</value>
        public ControlBase MinSpeedSource
        {
            get { return _minSpeedSource; }
            // Assignment goes through the base SetProperty helper with the field passed by
            // reference, the pattern every slot below follows. A collection already returned by
            // CollectCustomTrackItems is not changed by a later assignment, since each call of
            // that method builds a new one.
            set { SetProperty(ref _minSpeedSource, value); }
        }

        #endregion

        #region Home on Stop

        /// <summary>
        /// Home on Stop group: period, saved records and send period slots, mirrored one for one by
        /// the Roaming and Unknown on-stop groups.
        /// </summary>
        private ControlBase _homeMinPeriodOnStop;

        public ControlBase HomeMinPeriodOnStop
        {
            get { return _homeMinPeriodOnStop; }
            set { SetProperty(ref _homeMinPeriodOnStop, value);}
        }

        /// <summary>
        /// Like every slot this one is optional. Leaving it null removes it from the collected
        /// track items and from every lookup, with no error raised.
        /// </summary>
        private ControlBase _homeMinSavedRecordsOnStop;

        public ControlBase HomeMinSavedRecordsOnStop
        {
            get { return _homeMinSavedRecordsOnStop; }
            set { SetProperty(ref _homeMinSavedRecordsOnStop, value); }
        }

        private ControlBase _homeSendPeriodOnStop;

        public ControlBase HomeSendPeriodOnStop
        {
            get { return _homeSendPeriodOnStop; }
            set { SetProperty(ref _homeSendPeriodOnStop, value); }
        }

        #endregion

        #region Home on Moving

        /// <summary>
        /// Home on Moving group: six slots. The moving groups add distance, angle and speed delta
        /// slots to the three kinds the on-stop groups carry, so each group ends up with nine
        /// slots.
        /// </summary>
        private ControlBase _homeMinPeriodMoving;

        public ControlBase HomeMinPeriodMoving
        {
            get { return _homeMinPeriodMoving; }
            set { SetProperty(ref _homeMinPeriodMoving, value); }
        }

        private ControlBase _homeMinDistanceMoving;

        public ControlBase HomeMinDistanceMoving
        {
            get { return _homeMinDistanceMoving; }
            set { SetProperty(ref _homeMinDistanceMoving, value); }
        }

        private ControlBase _homeMinAngleMoving;

        public ControlBase HomeMinAngleMoving
        {
            get { return _homeMinAngleMoving; }
            set { SetProperty(ref _homeMinAngleMoving, value); }
        }

        /// <summary>
        /// In the overrides the speed delta checks for all three groups come directly before
        /// MinSpeedSource.
        /// </summary>
        private ControlBase _homeMinSpeedDeltaMoving;

        public ControlBase HomeMinSpeedDeltaMoving
        {
            get { return _homeMinSpeedDeltaMoving; }
            set { SetProperty(ref _homeMinSpeedDeltaMoving, value); }
        }

        private ControlBase _homeMinSavedRecordsMoving;

        public ControlBase HomeMinSavedRecordsMoving
        {
            get { return _homeMinSavedRecordsMoving; }
            set { SetProperty(ref _homeMinSavedRecordsMoving, value); }
        }

        /// <summary>
        /// This is among the last three slots checked in every override. If its control shared an
        /// Id with an earlier slot, CustomPropertyUpdated and GetCustomModelValue would never reach
        /// it for that Id.
        /// </summary>
        private ControlBase _homeSendPeriodMoving;

        public ControlBase HomeSendPeriodMoving
        {
            get { return _homeSendPeriodMoving; }
            set { SetProperty(ref _homeSendPeriodMoving, value); }
        }

        #endregion

        #region Roaming on Stop

        /// <summary>
        /// Roaming on Stop group, same three slot kinds as Home on Stop and checked right after the
        /// Home slot of each kind.
        /// </summary>
        private ControlBase _roamingMinPeriodOnStop;

        public ControlBase RoamingMinPeriodOnStop
        {
            get { return _roamingMinPeriodOnStop; }
            set { SetProperty(ref _roamingMinPeriodOnStop, value); }
        }

        private ControlBase _roamingMinSavedRecordsOnStop;

        public ControlBase RoamingMinSavedRecordsOnStop
        {
            get { return _roamingMinSavedRecordsOnStop; }
            set { SetProperty(ref _roamingMinSavedRecordsOnStop, value); }
        }

        private ControlBase _roamingSendPeriodOnStop;

        public ControlBase RoamingSendPeriodOnStop
        {
            get { return _roamingSendPeriodOnStop; }
            set { SetProperty(ref _roamingSendPeriodOnStop, value); }
        }

        #endregion

        #region Roaming on Moving

        /// <summary>
        /// Roaming on Moving group, same six slot kinds as Home on Moving.
        /// </summary>
        private ControlBase _roamingMinPeriodMoving;

        public ControlBase RoamingMinPeriodMoving
        {
            get { return _roamingMinPeriodMoving; }
            set { SetProperty(ref _roamingMinPeriodMoving, value); }
        }

        private ControlBase _roamingMinDistanceMoving;

        public ControlBase RoamingMinDistanceMoving
        {
            get { return _roamingMinDistanceMoving; }
            set { SetProperty(ref _roamingMinDistanceMoving, value); }
        }

        private ControlBase _roamingMinAngleMoving;

        public ControlBase RoamingMinAngleMoving
        {
            get { return _roamingMinAngleMoving; }
            set { SetProperty(ref _roamingMinAngleMoving, value); }
        }

        private ControlBase _roamingMinSpeedDeltaMoving;

        public ControlBase RoamingMinSpeedDeltaMoving
        {
            get { return _roamingMinSpeedDeltaMoving; }
            set { SetProperty(ref _roamingMinSpeedDeltaMoving, value); }
        }

        private ControlBase _roamingMinSavedRecordsMoving;

        public ControlBase RoamingMinSavedRecordsMoving
        {
            get { return _roamingMinSavedRecordsMoving; }
            set { SetProperty(ref _roamingMinSavedRecordsMoving, value); }
        }

        private ControlBase _roamingSendPeriodMoving;

        public ControlBase RoamingSendPeriodMoving
        {
            get { return _roamingSendPeriodMoving; }
            set { SetProperty(ref _roamingSendPeriodMoving, value); }
        }

        #endregion

        #region Unknown on Stop

        /// <summary>
        /// Unknown on Stop group; its slots come third in each Home, Roaming, Unknown triple of
        /// checks.
        /// </summary>
        private ControlBase _unknownMinPeriodOnStop;
        public ControlBase UnknownMinPeriodOnStop
        {
            get { return _unknownMinPeriodOnStop; }
            set { SetProperty(ref _unknownMinPeriodOnStop, value); }
        }

        private ControlBase _unknownMinSavedRecordsOnStop;

        public ControlBase UnknownMinSavedRecordsOnStop
        {
            get { return _unknownMinSavedRecordsOnStop; }
            set { SetProperty(ref _unknownMinSavedRecordsOnStop, value); }
        }

        private ControlBase _unknownSendPeriodOnStop;

        public ControlBase UnknownSendPeriodOnStop
        {
            get { return _unknownSendPeriodOnStop; }
            set { SetProperty(ref _unknownSendPeriodOnStop, value); }
        }

        #endregion

        #region Unknown on Moving

        /// <summary>
        /// Unknown on Moving group, completing the nine slots for the Unknown group.
        /// </summary>
        private ControlBase _unknownMinPeriodMoving;

        public ControlBase UnknownMinPeriodMoving
        {
            get { return _unknownMinPeriodMoving; }
            set { SetProperty(ref _unknownMinPeriodMoving, value); }
        }

        private ControlBase _unknownMinDistanceMoving;

        public ControlBase UnknownMinDistanceMoving
        {
            get { return _unknownMinDistanceMoving; }
            set { SetProperty(ref _unknownMinDistanceMoving, value); }
        }

        private ControlBase _unknownMinAngleMoving;

        public ControlBase UnknownMinAngleMoving
        {
            get { return _unknownMinAngleMoving; }
            set { SetProperty(ref _unknownMinAngleMoving, value); }
        }

        private ControlBase _unknownMinSpeedDeltaMoving;

        public ControlBase UnknownMinSpeedDeltaMoving
        {
            get { return _unknownMinSpeedDeltaMoving; }
            set { SetProperty(ref _unknownMinSpeedDeltaMoving, value); }
        }

        private ControlBase _unknownMinSavedRecordsMoving;

        public ControlBase UnknownMinSavedRecordsMoving
        {
            get { return _unknownMinSavedRecordsMoving; }
            set { SetProperty(ref _unknownMinSavedRecordsMoving, value); }
        }

        private ControlBase _unknownSendPeriodMoving;

        public ControlBase UnknownSendPeriodMoving
        {
            get { return _unknownSendPeriodMoving; }
            set { SetProperty(ref _unknownSendPeriodMoving, value); }
        }

        #endregion

        #endregion

        #region Overrides

        /// <summary>
        /// Routes a change for one track item to the control that owns it. Each test checks the
        /// slot for null first, so unassigned slots are skipped, and trackItem is only dereferenced
        /// once an assigned slot is reached. A null trackItem with every slot empty therefore
        /// returns false. The first slot whose Property.Id equals trackItem.Id wins; its
        /// PropertyUpdated result is returned at once and later slots are not examined.
        /// </summary>
        public override bool CustomPropertyUpdated(ITrackItem trackItem)
        {
            // An assigned slot must have a non-null Property, otherwise this test throws before
            // any later slot is tried.
            if (HomeMinPeriodOnStop != null && HomeMinPeriodOnStop.Property.Id == (trackItem.Id))
            {
                // The control alone decides the boolean; this model adds nothing around the call.
                return HomeMinPeriodOnStop.PropertyUpdated(trackItem);
            }

            // Checks run Home, Roaming, Unknown for each setting kind in turn. If two assigned
            // controls shared an Id, only the earlier one would ever be asked. For example, with
            // the Home and Roaming on-stop period slots both at Id 7, a track item with Id 7
            // reaches only the Home control.
            if (RoamingMinPeriodOnStop != null && RoamingMinPeriodOnStop.Property.Id == (trackItem.Id))
            {
                return RoamingMinPeriodOnStop.PropertyUpdated(trackItem);
            }

            if (UnknownMinPeriodOnStop != null && UnknownMinPeriodOnStop.Property.Id == (trackItem.Id))
            {
                return UnknownMinPeriodOnStop.PropertyUpdated(trackItem);
            }

            if (HomeMinSavedRecordsOnStop != null && HomeMinSavedRecordsOnStop.Property.Id == (trackItem.Id))
            {
                return HomeMinSavedRecordsOnStop.PropertyUpdated(trackItem);
            }

            if (RoamingMinSavedRecordsOnStop != null && RoamingMinSavedRecordsOnStop.Property.Id == (trackItem.Id))
            {
                return RoamingMinSavedRecordsOnStop.PropertyUpdated(trackItem);
            }

            if (UnknownMinSavedRecordsOnStop != null && UnknownMinSavedRecordsOnStop.Property.Id == (trackItem.Id))
            {
                return UnknownMinSavedRecordsOnStop.PropertyUpdated(trackItem);
            }

            if (HomeSendPeriodOnStop != null && HomeSendPeriodOnStop.Property.Id == (trackItem.Id))
            {
                return HomeSendPeriodOnStop.PropertyUpdated(trackItem);
            }

            if (RoamingSendPeriodOnStop != null && RoamingSendPeriodOnStop.Property.Id == (trackItem.Id))
            {
                return RoamingSendPeriodOnStop.PropertyUpdated(trackItem);
            }

            if (UnknownSendPeriodOnStop != null && UnknownSendPeriodOnStop.Property.Id == (trackItem.Id))
            {
                return UnknownSendPeriodOnStop.PropertyUpdated(trackItem);
            }

            // Moving-state slots start here, after the nine on-stop slots.
            if (HomeMinPeriodMoving != null && HomeMinPeriodMoving.Property.Id == (trackItem.Id))
            {
                return HomeMinPeriodMoving.PropertyUpdated(trackItem);
            }

            if (RoamingMinPeriodMoving != null && RoamingMinPeriodMoving.Property.Id == (trackItem.Id))
            {
                return RoamingMinPeriodMoving.PropertyUpdated(trackItem);
            }

            if (UnknownMinPeriodMoving != null && UnknownMinPeriodMoving.Property.Id == (trackItem.Id))
            {
                return UnknownMinPeriodMoving.PropertyUpdated(trackItem);
            }

            if (HomeMinDistanceMoving != null && HomeMinDistanceMoving.Property.Id == (trackItem.Id))
            {
                return HomeMinDistanceMoving.PropertyUpdated(trackItem);
            }

            if (RoamingMinDistanceMoving != null && RoamingMinDistanceMoving.Property.Id == (trackItem.Id))
            {
                return RoamingMinDistanceMoving.PropertyUpdated(trackItem);
            }

            if (UnknownMinDistanceMoving != null && UnknownMinDistanceMoving.Property.Id == (trackItem.Id))
            {
                return UnknownMinDistanceMoving.PropertyUpdated(trackItem);
            }

            if (HomeMinAngleMoving != null && HomeMinAngleMoving.Property.Id == (trackItem.Id))
            {
                return HomeMinAngleMoving.PropertyUpdated(trackItem);
            }

            if (RoamingMinAngleMoving != null && RoamingMinAngleMoving.Property.Id == (trackItem.Id))
            {
                return RoamingMinAngleMoving.PropertyUpdated(trackItem);
            }

            if (UnknownMinAngleMoving != null && UnknownMinAngleMoving.Property.Id == (trackItem.Id))
            {
                return UnknownMinAngleMoving.PropertyUpdated(trackItem);
            }

            if (HomeMinSpeedDeltaMoving != null && HomeMinSpeedDeltaMoving.Property.Id == (trackItem.Id))
            {
                return HomeMinSpeedDeltaMoving.PropertyUpdated(trackItem);
            }

            if (RoamingMinSpeedDeltaMoving != null && RoamingMinSpeedDeltaMoving.Property.Id == (trackItem.Id))
            {
                return RoamingMinSpeedDeltaMoving.PropertyUpdated(trackItem);
            }

            if (UnknownMinSpeedDeltaMoving != null && UnknownMinSpeedDeltaMoving.Property.Id == (trackItem.Id))
            {
                return UnknownMinSpeedDeltaMoving.PropertyUpdated(trackItem);
            }

            // MinSpeedSource sits between the speed delta and moving saved records checks. The
            // other three overrides use the same position, so all four sequences stay aligned.
            if (MinSpeedSource != null && MinSpeedSource.Property.Id == (trackItem.Id))
            {
                return MinSpeedSource.PropertyUpdated(trackItem);
            }

            if (HomeMinSavedRecordsMoving != null && HomeMinSavedRecordsMoving.Property.Id == (trackItem.Id))
            {
                return HomeMinSavedRecordsMoving.PropertyUpdated(trackItem);
            }

            if (RoamingMinSavedRecordsMoving != null && RoamingMinSavedRecordsMoving.Property.Id == (trackItem.Id))
            {
                return RoamingMinSavedRecordsMoving.PropertyUpdated(trackItem);
            }

            if (UnknownMinSavedRecordsMoving != null && UnknownMinSavedRecordsMoving.Property.Id == (trackItem.Id))
            {
                return UnknownMinSavedRecordsMoving.PropertyUpdated(trackItem);
            }

            if (HomeSendPeriodMoving != null && HomeSendPeriodMoving.Property.Id == (trackItem.Id))
            {
                return HomeSendPeriodMoving.PropertyUpdated(trackItem);
            }

            if (RoamingSendPeriodMoving != null && RoamingSendPeriodMoving.Property.Id == (trackItem.Id))
            {
                return RoamingSendPeriodMoving.PropertyUpdated(trackItem);
            }

            if (UnknownSendPeriodMoving != null && UnknownSendPeriodMoving.Property.Id == (trackItem.Id))
            {
                return UnknownSendPeriodMoving.PropertyUpdated(trackItem);
            }

            // Reached when no assigned slot claims trackItem.Id, including when all twenty-eight
            // slots are null. The caller cannot tell this false apart from a matching control
            // whose own PropertyUpdated returned false.
            return false;
        }

        /// <summary>
        /// Builds the track items this model contributes: a new collection per call, one item per
        /// assigned slot, in the same slot order the lookup overrides use. With no slots set it
        /// returns an empty collection rather than null; with every slot set it holds twenty-eight
        /// items.
        /// </summary>
        public override ObservableCollection<ITrackItem> CollectCustomTrackItems()
        {
            var customTrackItems = new ObservableCollection<ITrackItem>();

            // The collection size equals the number of assigned slots. For example, with only
            // MinSpeedSource and HomeSendPeriodMoving set, the result has two items,
            // MinSpeedSource first because its check comes before the moving send period checks.
            if (HomeMinPeriodOnStop != null)
            {
                // Each item is produced by its control and receives this model instance. The
                // item's Id is then what the lookup overrides compare against Property.Id.
                customTrackItems.Add(HomeMinPeriodOnStop.GetTrackItem(this));
            }

            if (RoamingMinPeriodOnStop != null)
            {
                customTrackItems.Add(RoamingMinPeriodOnStop.GetTrackItem(this));
            }

            if (UnknownMinPeriodOnStop != null)
            {
                customTrackItems.Add(UnknownMinPeriodOnStop.GetTrackItem(this));
            }

            if (HomeMinSavedRecordsOnStop != null)
            {
                customTrackItems.Add(HomeMinSavedRecordsOnStop.GetTrackItem(this));
            }

            if (RoamingMinSavedRecordsOnStop != null)
            {
                customTrackItems.Add(RoamingMinSavedRecordsOnStop.GetTrackItem(this));
            }

            if (UnknownMinSavedRecordsOnStop != null)
            {
                customTrackItems.Add(UnknownMinSavedRecordsOnStop.GetTrackItem(this));
            }

            if (HomeSendPeriodOnStop != null)
            {
                customTrackItems.Add(HomeSendPeriodOnStop.GetTrackItem(this));
            }

            if (RoamingSendPeriodOnStop != null)
            {
                customTrackItems.Add(RoamingSendPeriodOnStop.GetTrackItem(this));
            }

            if (UnknownSendPeriodOnStop != null)
            {
                customTrackItems.Add(UnknownSendPeriodOnStop.GetTrackItem(this));
            }

            if (HomeMinPeriodMoving != null)
            {
                customTrackItems.Add(HomeMinPeriodMoving.GetTrackItem(this));
            }

            if (RoamingMinPeriodMoving != null)
            {
                customTrackItems.Add(RoamingMinPeriodMoving.GetTrackItem(this));
            }

            if (UnknownMinPeriodMoving != null)
            {
                customTrackItems.Add(UnknownMinPeriodMoving.GetTrackItem(this));
            }

            if (HomeMinDistanceMoving != null)
            {
                customTrackItems.Add(HomeMinDistanceMoving.GetTrackItem(this));
            }

            if (RoamingMinDistanceMoving != null)
            {
                customTrackItems.Add(RoamingMinDistanceMoving.GetTrackItem(this));
            }

            if (UnknownMinDistanceMoving != null)
            {
                customTrackItems.Add(UnknownMinDistanceMoving.GetTrackItem(this));
            }

            if (HomeMinAngleMoving != null)
            {
                customTrackItems.Add(HomeMinAngleMoving.GetTrackItem(this));
            }

            if (RoamingMinAngleMoving != null)
            {
                customTrackItems.Add(RoamingMinAngleMoving.GetTrackItem(this));
            }

            if (UnknownMinAngleMoving != null)
            {
                customTrackItems.Add(UnknownMinAngleMoving.GetTrackItem(this));
            }

            if (HomeMinSpeedDeltaMoving != null)
            {
                customTrackItems.Add(HomeMinSpeedDeltaMoving.GetTrackItem(this));
            }

            if (RoamingMinSpeedDeltaMoving != null)
            {
                customTrackItems.Add(RoamingMinSpeedDeltaMoving.GetTrackItem(this));
            }

            if (UnknownMinSpeedDeltaMoving != null)
            {
                customTrackItems.Add(UnknownMinSpeedDeltaMoving.GetTrackItem(this));
            }

            // Same position as in the lookup overrides, so the item order here matches the order
            // in which lookups are resolved.
            if (MinSpeedSource != null)
            {
                customTrackItems.Add(MinSpeedSource.GetTrackItem(this));
            }

            if (HomeMinSavedRecordsMoving != null)
            {
                customTrackItems.Add(HomeMinSavedRecordsMoving.GetTrackItem(this));
            }

            if (RoamingMinSavedRecordsMoving != null)
            {
                customTrackItems.Add(RoamingMinSavedRecordsMoving.GetTrackItem(this));
            }

            if (UnknownMinSavedRecordsMoving != null)
            {
                customTrackItems.Add(UnknownMinSavedRecordsMoving.GetTrackItem(this));
            }

            if (HomeSendPeriodMoving != null)
            {
                customTrackItems.Add(HomeSendPeriodMoving.GetTrackItem(this));
            }

            if (RoamingSendPeriodMoving != null)
            {
                customTrackItems.Add(RoamingSendPeriodMoving.GetTrackItem(this));
            }

            if (UnknownSendPeriodMoving != null)
            {
                customTrackItems.Add(UnknownSendPeriodMoving.GetTrackItem(this));
            }

            // Adding or removing items in the returned collection does not touch the slots, and
            // later slot assignments do not alter it.
            return customTrackItems;
        }

        /// <summary>
        /// Reads the current value for one track item from the matching control, stopping at the
        /// first match in the shared slot order. The value comes back as object with no conversion
        /// here, so the caller must know what type each control yields.
        /// </summary>
        public override object GetCustomModelValue(ITrackItem trackItem)
        {
            // Same null-then-Id test as in CustomPropertyUpdated: trackItem must be non-null
            // whenever any slot is assigned, and each assigned slot needs a non-null Property.
            if (HomeMinPeriodOnStop != null && HomeMinPeriodOnStop.Property.Id == (trackItem.Id))
            {
                return HomeMinPeriodOnStop.GetModelValue();
            }

            if (RoamingMinPeriodOnStop != null && RoamingMinPeriodOnStop.Property.Id == (trackItem.Id))
            {
                return RoamingMinPeriodOnStop.GetModelValue();
            }

            if (UnknownMinPeriodOnStop != null && UnknownMinPeriodOnStop.Property.Id == (trackItem.Id))
            {
                return UnknownMinPeriodOnStop.GetModelValue();
            }

            if (HomeMinSavedRecordsOnStop != null && HomeMinSavedRecordsOnStop.Property.Id == (trackItem.Id))
            {
                return HomeMinSavedRecordsOnStop.GetModelValue();
            }

            if (RoamingMinSavedRecordsOnStop != null && RoamingMinSavedRecordsOnStop.Property.Id == (trackItem.Id))
            {
                return RoamingMinSavedRecordsOnStop.GetModelValue();
            }

            if (UnknownMinSavedRecordsOnStop != null && UnknownMinSavedRecordsOnStop.Property.Id == (trackItem.Id))
            {
                return UnknownMinSavedRecordsOnStop.GetModelValue();
            }

            if (HomeSendPeriodOnStop != null && HomeSendPeriodOnStop.Property.Id == (trackItem.Id))
            {
                return HomeSendPeriodOnStop.GetModelValue();
            }

            if (RoamingSendPeriodOnStop != null && RoamingSendPeriodOnStop.Property.Id == (trackItem.Id))
            {
                return RoamingSendPeriodOnStop.GetModelValue();
            }

            if (UnknownSendPeriodOnStop != null && UnknownSendPeriodOnStop.Property.Id == (trackItem.Id))
            {
                return UnknownSendPeriodOnStop.GetModelValue();
            }

            if (HomeMinPeriodMoving != null && HomeMinPeriodMoving.Property.Id == (trackItem.Id))
            {
                return HomeMinPeriodMoving.GetModelValue();
            }

            if (RoamingMinPeriodMoving != null && RoamingMinPeriodMoving.Property.Id == (trackItem.Id))
            {
                return RoamingMinPeriodMoving.GetModelValue();
            }

            if (UnknownMinPeriodMoving != null && UnknownMinPeriodMoving.Property.Id == (trackItem.Id))
            {
                return UnknownMinPeriodMoving.GetModelValue();
            }

            if (HomeMinDistanceMoving != null && HomeMinDistanceMoving.Property.Id == (trackItem.Id))
            {
                return HomeMinDistanceMoving.GetModelValue();
            }

            if (RoamingMinDistanceMoving != null && RoamingMinDistanceMoving.Property.Id == (trackItem.Id))
            {
                return RoamingMinDistanceMoving.GetModelValue();
            }

            if (UnknownMinDistanceMoving != null && UnknownMinDistanceMoving.Property.Id == (trackItem.Id))
            {
                return UnknownMinDistanceMoving.GetModelValue();
            }

            if (HomeMinAngleMoving != null && HomeMinAngleMoving.Property.Id == (trackItem.Id))
            {
                return HomeMinAngleMoving.GetModelValue();
            }

            if (RoamingMinAngleMoving != null && RoamingMinAngleMoving.Property.Id == (trackItem.Id))
            {
                return RoamingMinAngleMoving.GetModelValue();
            }

            if (UnknownMinAngleMoving != null && UnknownMinAngleMoving.Property.Id == (trackItem.Id))
            {
                return UnknownMinAngleMoving.GetModelValue();
            }

            if (HomeMinSpeedDeltaMoving != null && HomeMinSpeedDeltaMoving.Property.Id == (trackItem.Id))
            {
                return HomeMinSpeedDeltaMoving.GetModelValue();
            }

            if (RoamingMinSpeedDeltaMoving != null && RoamingMinSpeedDeltaMoving.Property.Id == (trackItem.Id))
            {
                return RoamingMinSpeedDeltaMoving.GetModelValue();
            }

            if (UnknownMinSpeedDeltaMoving != null && UnknownMinSpeedDeltaMoving.Property.Id == (trackItem.Id))
            {
                return UnknownMinSpeedDeltaMoving.GetModelValue();
            }

            // As in the other overrides, MinSpeedSource is tested after the three speed delta
            // slots.
            if (MinSpeedSource != null && MinSpeedSource.Property.Id == (trackItem.Id))
            {
                return MinSpeedSource.GetModelValue();
            }

            if (HomeMinSavedRecordsMoving != null && HomeMinSavedRecordsMoving.Property.Id == (trackItem.Id))
            {
                return HomeMinSavedRecordsMoving.GetModelValue();
            }

            if (RoamingMinSavedRecordsMoving != null && RoamingMinSavedRecordsMoving.Property.Id == (trackItem.Id))
            {
                return RoamingMinSavedRecordsMoving.GetModelValue();
            }

            if (UnknownMinSavedRecordsMoving != null && UnknownMinSavedRecordsMoving.Property.Id == (trackItem.Id))
            {
                return UnknownMinSavedRecordsMoving.GetModelValue();
            }

            if (HomeSendPeriodMoving != null && HomeSendPeriodMoving.Property.Id == (trackItem.Id))
            {
                return HomeSendPeriodMoving.GetModelValue();
            }

            if (RoamingSendPeriodMoving != null && RoamingSendPeriodMoving.Property.Id == (trackItem.Id))
            {
                return RoamingSendPeriodMoving.GetModelValue();
            }

            if (UnknownSendPeriodMoving != null && UnknownSendPeriodMoving.Property.Id == (trackItem.Id))
            {
                return UnknownSendPeriodMoving.GetModelValue();
            }

            // Null means no assigned slot matched. A matching control whose GetModelValue returns
            // null gives the same result, so the return value alone cannot tell the two apart.
            return null;
        }

        /// <summary>
        /// Pushes a track item's data into the matching control. Unlike the other two lookup
        /// overrides it has no early exit: every test runs, so controls sharing a Property.Id would
        /// each receive Update, in slot order. A track item that matches no slot is ignored without
        /// any signal.
        /// </summary>
        public override void UpdateCustomProperty(ITrackItem trackItem)
        {
            // The method returns nothing, so the caller cannot learn whether any control was
            // updated.
            if (HomeMinPeriodOnStop != null && HomeMinPeriodOnStop.Property.Id == (trackItem.Id))
            {
                // The control receives the whole track item and applies it itself; the model keeps
                // no copy of the value.
                HomeMinPeriodOnStop.Update(trackItem);
            }

            if (RoamingMinPeriodOnStop != null && RoamingMinPeriodOnStop.Property.Id == (trackItem.Id))
            {
                RoamingMinPeriodOnStop.Update(trackItem);
            }

            if (UnknownMinPeriodOnStop != null && UnknownMinPeriodOnStop.Property.Id == (trackItem.Id))
            {
                UnknownMinPeriodOnStop.Update(trackItem);
            }

            if (HomeMinSavedRecordsOnStop != null && HomeMinSavedRecordsOnStop.Property.Id == (trackItem.Id))
            {
                HomeMinSavedRecordsOnStop.Update(trackItem);
            }

            if (RoamingMinSavedRecordsOnStop != null && RoamingMinSavedRecordsOnStop.Property.Id == (trackItem.Id))
            {
                RoamingMinSavedRecordsOnStop.Update(trackItem);
            }

            if (UnknownMinSavedRecordsOnStop != null && UnknownMinSavedRecordsOnStop.Property.Id == (trackItem.Id))
            {
                UnknownMinSavedRecordsOnStop.Update(trackItem);
            }

            if (HomeSendPeriodOnStop != null && HomeSendPeriodOnStop.Property.Id == (trackItem.Id))
            {
                HomeSendPeriodOnStop.Update(trackItem);
            }

            if (RoamingSendPeriodOnStop != null && RoamingSendPeriodOnStop.Property.Id == (trackItem.Id))
            {
                RoamingSendPeriodOnStop.Update(trackItem);
            }

            if (UnknownSendPeriodOnStop != null && UnknownSendPeriodOnStop.Property.Id == (trackItem.Id))
            {
                UnknownSendPeriodOnStop.Update(trackItem);
            }

            if (HomeMinPeriodMoving != null && HomeMinPeriodMoving.Property.Id == (trackItem.Id))
            {
                HomeMinPeriodMoving.Update(trackItem);
            }

            if (RoamingMinPeriodMoving != null && RoamingMinPeriodMoving.Property.Id == (trackItem.Id))
            {
                RoamingMinPeriodMoving.Update(trackItem);
            }

            if (UnknownMinPeriodMoving != null && UnknownMinPeriodMoving.Property.Id == (trackItem.Id))
            {
                UnknownMinPeriodMoving.Update(trackItem);
            }

            if (HomeMinDistanceMoving != null && HomeMinDistanceMoving.Property.Id == (trackItem.Id))
            {
                HomeMinDistanceMoving.Update(trackItem);
            }

            if (RoamingMinDistanceMoving != null && RoamingMinDistanceMoving.Property.Id == (trackItem.Id))
            {
                RoamingMinDistanceMoving.Update(trackItem);
            }

            if (UnknownMinDistanceMoving != null && UnknownMinDistanceMoving.Property.Id == (trackItem.Id))
            {
                UnknownMinDistanceMoving.Update(trackItem);
            }

            if (HomeMinAngleMoving != null && HomeMinAngleMoving.Property.Id == (trackItem.Id))
            {
                HomeMinAngleMoving.Update(trackItem);
            }

            if (RoamingMinAngleMoving != null && RoamingMinAngleMoving.Property.Id == (trackItem.Id))
            {
                RoamingMinAngleMoving.Update(trackItem);
            }

            if (UnknownMinAngleMoving != null && UnknownMinAngleMoving.Property.Id == (trackItem.Id))
            {
                UnknownMinAngleMoving.Update(trackItem);
            }

            if (HomeMinSpeedDeltaMoving != null && HomeMinSpeedDeltaMoving.Property.Id == (trackItem.Id))
            {
                HomeMinSpeedDeltaMoving.Update(trackItem);
            }

            if (RoamingMinSpeedDeltaMoving != null && RoamingMinSpeedDeltaMoving.Property.Id == (trackItem.Id))
            {
                RoamingMinSpeedDeltaMoving.Update(trackItem);
            }

            if (UnknownMinSpeedDeltaMoving != null && UnknownMinSpeedDeltaMoving.Property.Id == (trackItem.Id))
            {
                UnknownMinSpeedDeltaMoving.Update(trackItem);
            }

            // MinSpeedSource again sits between the speed delta and moving saved records checks,
            // matching the other overrides.
            if (MinSpeedSource != null && MinSpeedSource.Property.Id == (trackItem.Id))
            {
                MinSpeedSource.Update(trackItem);
            }

            if (HomeMinSavedRecordsMoving != null && HomeMinSavedRecordsMoving.Property.Id == (trackItem.Id))
            {
                HomeMinSavedRecordsMoving.Update(trackItem);
            }

            if (RoamingMinSavedRecordsMoving != null && RoamingMinSavedRecordsMoving.Property.Id == (trackItem.Id))
            {
                RoamingMinSavedRecordsMoving.Update(trackItem);
            }

            if (UnknownMinSavedRecordsMoving != null && UnknownMinSavedRecordsMoving.Property.Id == (trackItem.Id))
            {
                UnknownMinSavedRecordsMoving.Update(trackItem);
            }

            if (HomeSendPeriodMoving != null && HomeSendPeriodMoving.Property.Id == (trackItem.Id))
            {
                HomeSendPeriodMoving.Update(trackItem);
            }

            if (RoamingSendPeriodMoving != null && RoamingSendPeriodMoving.Property.Id == (trackItem.Id))
            {
                RoamingSendPeriodMoving.Update(trackItem);
            }

            // Last test; if no Id matched, the method ends here with no control updated.
            if (UnknownSendPeriodMoving != null && UnknownSendPeriodMoving.Property.Id == (trackItem.Id))
            {
                UnknownSendPeriodMoving.Update(trackItem);
            }
        } 

        #endregion
    }
}
