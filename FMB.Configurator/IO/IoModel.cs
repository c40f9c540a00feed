/*
 * Holds one IO page: a name and the list of IoTrackItem rows, and exposes the rows' input controls
 * to the base model's tracking. CollectCustomTrackItems flattens every non-null control of every
 * row into track items. UpdateCustomProperty, CustomPropertyUpdated and GetCustomModelValue route
 * a track item back to the control whose Property.Id equals trackItem.Id. All four walk the rows
 * in collection order, so a row's position decides which control answers when two controls share
 * an id. The rows are filled by IoViewModel.AssignParameters.
 */
using System.Collections.ObjectModel;
using UI.Core.Factory.Controls;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Interfaces;

namespace FMB.Configurator.IO
{
    public class IoModel : ModelAbstract
    {
        #region Public variables

        /// <summary>
        /// Page caption, copied from the configuration by IoViewModel; changes go through
        /// SetProperty.
        /// </summary>
        private string _name;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        #endregion

        public IoModel()
        {
            // The collection exists from construction, so the lookup methods can iterate it before
            // any configuration is assigned; they then find nothing.
            IoTrackItems = new ObservableCollection<IoTrackItem>();
        }

        /// <summary>
        /// Has a public setter, and the lookup methods read whatever collection is current at the
        /// time of the call.
        /// </summary>
        public ObservableCollection<IoTrackItem> IoTrackItems { get; set; }

        /// <summary>
        /// Produces the track items in a fixed order per row: Priority, LowLevel, HighLevel,
        /// Operand, EventOnly, AveragingConstant, Phone, Text. Example: two rows that each have
        /// only Priority and Operand give four items, ordered P1, O1, P2, O2.
        /// </summary>
        public override ObservableCollection<ITrackItem> CollectCustomTrackItems()
        {
            var trackItems = new ObservableCollection<ITrackItem>();
            foreach (IoTrackItem item in IoTrackItems)
            {
                // Absent controls are skipped, so a row contributes between zero and eight items,
                // each built with this model passed in.
                if (item.Priority != null)
                {
                    trackItems.Add(item.Priority.GetTrackItem(this));
                }

                if (item.LowLevel != null)
                {
                    trackItems.Add(item.LowLevel.GetTrackItem(this));
                }

                if (item.HighLevel != null)
                {
                    trackItems.Add(item.HighLevel.GetTrackItem(this));
                }

                if (item.Operand != null)
                {
                    trackItems.Add(item.Operand.GetTrackItem(this));
                }

                if (item.EventOnly != null)
                {
                    trackItems.Add(item.EventOnly.GetTrackItem(this));
                }

                if (item.AveragingConstant != null)
                {
                    trackItems.Add(item.AveragingConstant.GetTrackItem(this));
                }

                if (item.Phone != null)
                {
                    trackItems.Add(item.Phone.GetTrackItem(this));
                }

                if (item.Text != null)
                {
                    trackItems.Add(item.Text.GetTrackItem(this));
                }
            }

            return trackItems;
        }

        /// <summary>
        /// Hands the track item to the first control whose Property.Id matches and stops there. The
        /// per-row check order is the same as in CollectCustomTrackItems. When no control matches,
        /// nothing is changed and no error is raised.
        /// </summary>
        public override void UpdateCustomProperty(ITrackItem trackItem)
        {
            foreach (IoTrackItem item in IoTrackItems)
            {
                // Each null check comes before reading Property, so rows without that control are
                // passed over.
                if (item.Priority != null && trackItem.Id == item.Priority.Property.Id)
                {
                    item.Priority.Update(trackItem);
                    // Returning here ends the search at the first match, so a duplicate id further
                    // on is never updated.
                    return;
                }

                if (item.LowLevel != null && trackItem.Id == item.LowLevel.Property.Id)
                {
                    item.LowLevel.Update(trackItem);
                    return;
                }

                if (item.HighLevel != null && trackItem.Id == item.HighLevel.Property.Id)
                {
                    item.HighLevel.Update(trackItem);
                    return;
                }

                if (item.Operand != null && trackItem.Id == item.Operand.Property.Id)
                {
                    item.Operand.Update(trackItem);
                    return;
                }

                if (item.EventOnly != null && trackItem.Id == item.EventOnly.Property.Id)
                {
                    item.EventOnly.Update(trackItem);
                    return;
                }

                if (item.AveragingConstant != null && trackItem.Id == item.AveragingConstant.Property.Id)
                {
                    item.AveragingConstant.Update(trackItem);
                    return;
                }

                if (item.Phone != null && trackItem.Id == item.Phone.Property.Id)
                {
                    item.Phone.Update(trackItem);
                    return;
                }

                if (item.Text != null && trackItem.Id == item.Text.Property.Id)
                {
                    item.Text.Update(trackItem);
                    return;
                }
            }
        }

        /// <summary>
        /// Runs the same search as UpdateCustomProperty and returns the matched control's own
        /// PropertyUpdated answer.
        /// </summary>
        public override bool CustomPropertyUpdated(ITrackItem trackItem)
        {
            foreach (IoTrackItem item in IoTrackItems)
            {
                if (item.Priority != null && trackItem.Id == item.Priority.Property.Id)
                {
                    return item.Priority.PropertyUpdated(trackItem);
                }

                if (item.LowLevel != null && trackItem.Id == item.LowLevel.Property.Id)
                {
                    return item.LowLevel.PropertyUpdated(trackItem);
                }

                if (item.HighLevel != null && trackItem.Id == item.HighLevel.Property.Id)
                {
                    return item.HighLevel.PropertyUpdated(trackItem);
                }

                if (item.Operand != null && trackItem.Id == item.Operand.Property.Id)
                {
                    return item.Operand.PropertyUpdated(trackItem);
                }

                if (item.EventOnly != null && trackItem.Id == item.EventOnly.Property.Id)
                {
                    return item.EventOnly.PropertyUpdated(trackItem);
                }

                if (item.AveragingConstant != null && trackItem.Id == item.AveragingConstant.Property.Id)
                {
                    return item.AveragingConstant.PropertyUpdated(trackItem);
                }

                if (item.Phone != null && trackItem.Id == item.Phone.Property.Id)
                {
                    return item.Phone.PropertyUpdated(trackItem);
                }

                if (item.Text != null && trackItem.Id == item.Text.Property.Id)
                {
                    return item.Text.PropertyUpdated(trackItem);
                }
            }

            // An id that belongs to no control counts as not updated.
            return false;
        }

        /// <summary>
        /// Runs the same search again and returns the matched control's model value. Here
        /// AveragingConstant is checked before EventOnly, which only changes the result if those
        /// two share an id.
        /// </summary>
        public override object GetCustomModelValue(ITrackItem trackItem)
        {
            foreach (IoTrackItem item in IoTrackItems)
            {
                if (item.Priority != null && trackItem.Id == item.Priority.Property.Id)
                {
                    return item.Priority.GetModelValue();
                }                                      

                if (item.LowLevel != null && trackItem.Id == item.LowLevel.Property.Id)
                {
                    return item.LowLevel.GetModelValue();
                }                

                if (item.HighLevel != null && trackItem.Id == item.HighLevel.Property.Id)
                {
                    return item.HighLevel.GetModelValue();
                }

                if (item.Operand != null && trackItem.Id == item.Operand.Property.Id)
                {
                    return item.Operand.GetModelValue();
                }

                if (item.AveragingConstant != null && trackItem.Id == item.AveragingConstant.Property.Id)
                {
                    return item.AveragingConstant.GetModelValue();
                }

                if (item.EventOnly != null && trackItem.Id == item.EventOnly.Property.Id)
                {
                    return item.EventOnly.GetModelValue();
                }

                if (item.Phone != null && trackItem.Id == item.Phone.Property.Id)
                {
                    return item.Phone.GetModelValue();
                }

                if (item.Text != null && trackItem.Id == item.Text.Property.Id)
                {
                    return item.Text.GetModelValue();
                }
            }

            // Null means no control in any row has this id.
            return null;
        }
    }
}
