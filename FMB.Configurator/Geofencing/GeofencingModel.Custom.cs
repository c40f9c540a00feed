/*
 * Connects the geofencing model to a track-item mechanism keyed by property Id.
 * CollectCustomTrackItems flattens the output control and every zone's setting controls into one
 * collection of track items. The other three overrides take an incoming track item and find the
 * control whose Property.Id equals the item's Id, then update it, return its PropertyUpdated
 * answer or return its model value. Each method checks OutputControl first, then walks Zones in
 * collection order and each zone's controls in one fixed order, skipping null controls. The four
 * methods repeat the same control list, so a per-zone control added to Geozone is tracked, updated
 * and read only if it is added to all four.
 */
namespace FMB.Configurator.Geofencing
{
    using System.Collections.ObjectModel;
    using Jalterex.MapControl.Shapes;
    using Jalterex.WPF.Base;
    using UI.Core.Factory.Controls;
    using UI.Core.Factory.DynamicProperties;
    using UI.Core.Interfaces;

    public partial class GeofencingModel : ModelAbstract
    {
        /// <summary>
        /// Builds a new collection on every call, so it reflects the zones and controls present at
        /// that moment. For example, with an output control and two zones that each have all
        /// fourteen controls, it returns 1 + 2 × 14 = 29 items; with no output control and no
        /// zones, it returns an empty collection.
        /// </summary>
        public override ObservableCollection<ITrackItem> CollectCustomTrackItems()
        {
            var items = new ObservableCollection<ITrackItem>();

            // The output control's item, when present, comes first, ahead of every zone item.
            if (OutputControl != null)
            {
                items.Add(OutputControl.GetTrackItem(this));
            }

            // Zone items follow in Zones order, grouped per zone in the order Priority, EventType,
            // EventOnly, FrameBorder, Overspeeding, X1, X2, Y1, Y2, Radius, ShapeType,
            // MaxAllowedSpeed, SendSmsTo, SmsText; the three lookup methods below test controls in
            // this same order.
            foreach (var zone in Zones)
            {
                if (zone.Priority != null)
                {
                    items.Add(zone.Priority.GetTrackItem(this));
                }

                if (zone.EventType != null)
                {
                    items.Add(zone.EventType.GetTrackItem(this));
                }

                if (zone.EventOnly != null)
                {
                    items.Add(zone.EventOnly.GetTrackItem(this));
                }

                if (zone.FrameBorder != null)
                {
                    items.Add(zone.FrameBorder.GetTrackItem(this));
                }

                if (zone.Overspeeding != null)
                {
                    items.Add(zone.Overspeeding.GetTrackItem(this));
                }

                // Coordinates are collected as X1, X2, Y1, Y2, which differs from the X1, Y1, X2,
                // Y2 order Geozone.Reset uses; only the order here decides the item sequence.
                if (zone.X1 != null)
                {
                    items.Add(zone.X1.GetTrackItem(this));
                }

                if (zone.X2 != null)
                {
                    items.Add(zone.X2.GetTrackItem(this));
                }

                if (zone.Y1 != null)
                {
                    items.Add(zone.Y1.GetTrackItem(this));
                }

                if (zone.Y2 != null)
                {
                    items.Add(zone.Y2.GetTrackItem(this));
                }

                if (zone.Radius != null)
                {
                    items.Add(zone.Radius.GetTrackItem(this));
                }

                if (zone.ShapeType != null)
                {
                    items.Add(zone.ShapeType.GetTrackItem(this));
                }

                if (zone.MaxAllowedSpeed != null)
                {
                    items.Add(zone.MaxAllowedSpeed.GetTrackItem(this));
                }

                if (zone.SendSmsTo != null)
                {
                    items.Add(zone.SendSmsTo.GetTrackItem(this));
                }

                if (zone.SmsText != null)
                {
                    items.Add(zone.SmsText.GetTrackItem(this));
                }
            }

            return items;
        }

        /// <summary>
        /// Routes a changed track item to the control with the same Id and lets that control apply
        /// it. Matching compares trackItem.Id with each control's Property.Id, so trackItem must be
        /// non-null whenever a comparison is reached.
        /// </summary>
        public override void UpdateCustomProperty(ITrackItem trackItem)
        {
            // Unlike the two lookups below, a match on the output control does not end the method:
            // the zone loop still runs, so a zone control carrying the same Id would be updated as
            // well.
            if (OutputControl != null && trackItem.Id == OutputControl.Property.Id)
            {
                OutputControl.Update(trackItem);
            }

            // The break in each branch leaves the whole loop on the first match, so with duplicate
            // Ids across zones only the earliest zone's control is updated; if nothing matches,
            // every zone is scanned and no control changes.
            foreach (var zone in Zones)
            {
                if (zone.Priority != null && trackItem.Id == zone.Priority.Property.Id)
                {
                    zone.Priority.Update(trackItem);
                    break;
                }
                else if (zone.EventType != null && trackItem.Id == zone.EventType.Property.Id)
                {
                    zone.EventType.Update(trackItem);
                    break;
                }
                else if (zone.EventOnly != null && trackItem.Id == zone.EventOnly.Property.Id)
                {
                    zone.EventOnly.Update(trackItem);
                    break;
                }
                else if (zone.FrameBorder != null && trackItem.Id == zone.FrameBorder.Property.Id)
                {
                    zone.FrameBorder.Update(trackItem);
                    break;
                }
                else if (zone.Overspeeding != null && trackItem.Id == zone.Overspeeding.Property.Id)
                {
                    zone.Overspeeding.Update(trackItem);
                    break;
                }
                else if (zone.X1 != null && trackItem.Id == zone.X1.Property.Id)
                {
                    zone.X1.Update(trackItem);
                    break;
                }
                else if (zone.X2 != null && trackItem.Id == zone.X2.Property.Id)
                {
                    zone.X2.Update(trackItem);
                    break;
                }
                else if (zone.Y1 != null && trackItem.Id == zone.Y1.Property.Id)
                {
                    zone.Y1.Update(trackItem);
                    break;
                }
                else if (zone.Y2 != null && trackItem.Id == zone.Y2.Property.Id)
                {
                    zone.Y2.Update(trackItem);
                    break;
                }
                else if (zone.Radius != null && trackItem.Id == zone.Radius.Property.Id)
                {
                    zone.Radius.Update(trackItem);
                    break;
                }
                else if (zone.ShapeType != null && trackItem.Id == zone.ShapeType.Property.Id)
                {
                    zone.ShapeType.Update(trackItem);
                    break;
                }
                else if (zone.MaxAllowedSpeed != null && trackItem.Id == zone.MaxAllowedSpeed.Property.Id)
                {
                    zone.MaxAllowedSpeed.Update(trackItem);
                    break;
                }
                else if (zone.SendSmsTo != null && trackItem.Id == zone.SendSmsTo.Property.Id)
                {
                    zone.SendSmsTo.Update(trackItem);
                    break;
                }
                else if (zone.SmsText != null && trackItem.Id == zone.SmsText.Property.Id)
                {
                    zone.SmsText.Update(trackItem);
                    break;
                }
            }

            // These notifications are raised after every call, whether or not any control matched,
            // so listeners of ActiveZone and Zones are told to re-read even when nothing was
            // updated.
            OnPropertyChanged("ActiveZone");
            OnPropertyChanged("Zones");
        }

        /// <summary>
        /// Locates the control that owns the track item, using the same order as
        /// UpdateCustomProperty, and returns that control's own PropertyUpdated answer; the result
        /// comes entirely from the control, and this method only finds it.
        /// </summary>
        public override bool CustomPropertyUpdated(ITrackItem trackItem)
        {
            // Here the output control wins outright: a match returns immediately and no zone is
            // examined, unlike in UpdateCustomProperty.
            if (OutputControl != null && trackItem.Id == OutputControl.Property.Id)
            {
                return OutputControl.PropertyUpdated(trackItem);
            }

            // The first matching zone control returns, so for duplicate Ids the earliest zone, and
            // within it the earliest control in the check order, decides the answer.
            foreach (var zone in Zones)
            {
                if (zone.Priority != null && trackItem.Id == zone.Priority.Property.Id)
                {
                    return zone.Priority.PropertyUpdated(trackItem);
                }
                else if (zone.EventType != null && trackItem.Id == zone.EventType.Property.Id)
                {
                    return zone.EventType.PropertyUpdated(trackItem);
                }
                else if (zone.EventOnly != null && trackItem.Id == zone.EventOnly.Property.Id)
                {
                    return zone.EventOnly.PropertyUpdated(trackItem);
                }
                else if (zone.FrameBorder != null && trackItem.Id == zone.FrameBorder.Property.Id)
                {
                    return zone.FrameBorder.PropertyUpdated(trackItem);
                }
                else if (zone.Overspeeding != null && trackItem.Id == zone.Overspeeding.Property.Id)
                {
                    return zone.Overspeeding.PropertyUpdated(trackItem);
                }
                else if (zone.X1 != null && trackItem.Id == zone.X1.Property.Id)
                {
                    return zone.X1.PropertyUpdated(trackItem);
                }
                else if (zone.X2 != null && trackItem.Id == zone.X2.Property.Id)
                {
                    return zone.X2.PropertyUpdated(trackItem);
                }
                else if (zone.Y1 != null && trackItem.Id == zone.Y1.Property.Id)
                {
                    return zone.Y1.PropertyUpdated(trackItem);
                }
                else if (zone.Y2 != null && trackItem.Id == zone.Y2.Property.Id)
                {
                    return zone.Y2.PropertyUpdated(trackItem);
                }
                else if (zone.Radius != null && trackItem.Id == zone.Radius.Property.Id)
                {
                    return zone.Radius.PropertyUpdated(trackItem);
                }
                else if (zone.ShapeType != null && trackItem.Id == zone.ShapeType.Property.Id)
                {
                    return zone.ShapeType.PropertyUpdated(trackItem);
                }
                else if (zone.MaxAllowedSpeed != null && trackItem.Id == zone.MaxAllowedSpeed.Property.Id)
                {
                    return zone.MaxAllowedSpeed.PropertyUpdated(trackItem);
                }
                else if (zone.SendSmsTo != null && trackItem.Id == zone.SendSmsTo.Property.Id)
                {
                    return zone.SendSmsTo.PropertyUpdated(trackItem);
                }
                else if (zone.SmsText != null && trackItem.Id == zone.SmsText.Property.Id)
                {
                    return zone.SmsText.PropertyUpdated(trackItem);
                }
            }

            // Reached when no control carries the item's Id, including when there is no output
            // control and Zones is empty, so the item is reported as not updated.
            return false;
        }

        /// <summary>
        /// Reads the current model-side value of the control that owns the track item, taken from
        /// that control's Property rather than from the track item, with the output control checked
        /// first and then the same zone order as above.
        /// </summary>
        public override object GetCustomModelValue(ITrackItem trackItem)
        {
            if (OutputControl != null && trackItem.Id == OutputControl.Property.Id)
            {
                return OutputControl.Property.GetModelValue();
            }

            foreach (var zone in Zones)
            {
                if (zone.Priority != null && trackItem.Id == zone.Priority.Property.Id)
                {
                    return zone.Priority.Property.GetModelValue();
                }
                else if (zone.EventType != null && trackItem.Id == zone.EventType.Property.Id)
                {
                    return zone.EventType.Property.GetModelValue();
                }
                else if (zone.EventOnly != null && trackItem.Id == zone.EventOnly.Property.Id)
                {
                    return zone.EventOnly.Property.GetModelValue();
                }
                else if (zone.FrameBorder != null && trackItem.Id == zone.FrameBorder.Property.Id)
                {
                    return zone.FrameBorder.Property.GetModelValue();
                }
                else if (zone.Overspeeding != null && trackItem.Id == zone.Overspeeding.Property.Id)
                {
                    return zone.Overspeeding.Property.GetModelValue();
                }
                else if (zone.X1 != null && trackItem.Id == zone.X1.Property.Id)
                {
                    return zone.X1.Property.GetModelValue();
                }
                else if (zone.X2 != null && trackItem.Id == zone.X2.Property.Id)
                {
                    return zone.X2.Property.GetModelValue();
                }
                else if (zone.Y1 != null && trackItem.Id == zone.Y1.Property.Id)
                {
                    return zone.Y1.Property.GetModelValue();
                }
                else if (zone.Y2 != null && trackItem.Id == zone.Y2.Property.Id)
                {
                    return zone.Y2.Property.GetModelValue();
                }
                else if (zone.Radius != null && trackItem.Id == zone.Radius.Property.Id)
                {
                    return zone.Radius.Property.GetModelValue();
                }
                else if (zone.ShapeType != null && trackItem.Id == zone.ShapeType.Property.Id)
                {
                    return zone.ShapeType.Property.GetModelValue();
                }
                else if (zone.MaxAllowedSpeed != null && trackItem.Id == zone.MaxAllowedSpeed.Property.Id)
                {
                    return zone.MaxAllowedSpeed.Property.GetModelValue();
                }
                else if (zone.SendSmsTo != null && trackItem.Id == zone.SendSmsTo.Property.Id)
                {
                    return zone.SendSmsTo.Property.GetModelValue();
                }
                else if (zone.SmsText != null && trackItem.Id == zone.SmsText.Property.Id)
                {
                    return zone.SmsText.Property.GetModelValue();
                }
            }

            // Returned when neither the output control nor any zone control has a matching Id.
            return null;
        }
    }
}
