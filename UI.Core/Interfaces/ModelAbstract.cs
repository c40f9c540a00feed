/*
 * Holds a model's tree of controls and answers track-item queries by walking it. Each walk skips
 * labels, visits the Values of list controls, descends into group boxes, and otherwise uses the
 * control's own property, matching by track-item Id. Every public operation pairs a virtual custom
 * hook with the walk. Collecting appends the custom items after the control items, while updates,
 * change checks and value lookups consult the hook first.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Jalterex.WPF.Base;
using UI.Core.Conventions;
using UI.Core.Factory.Controls;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Interfaces
{
    public abstract class ModelAbstract: Model, IModel
    {
        private ObservableCollection<ControlBase> _controls;

        protected ModelAbstract()
        {
            // Starts with an empty collection, so the walks have something to iterate before any
            // controls are assigned.
            Controls = new ObservableCollection<ControlBase>();
        }
        
        public ObservableCollection<ControlBase> Controls
        {
            get => _controls;
            set => SetProperty(ref _controls, value);
        }

        /// <summary>
        /// Builds a new collection on each call: control items in tree order first, then the custom
        /// items from the hook.
        /// </summary>
        public ObservableCollection<ITrackItem> CollectTrackItems()
        {
            var collection = new ObservableCollection<ITrackItem>();
            var trackItems = GetControlsTrackItems(Controls);
            foreach (var trackItem in trackItems)
            {
                collection.Add(trackItem);
            }

            var customTrackItems = CollectCustomTrackItems();
            foreach (var customTrackItem in customTrackItems)
            {
                collection.Add(customTrackItem);
            }

            return collection;
        }

        /// <summary>
        /// Each track item is created with this model passed in, and a group box contributes its
        /// nested items in place.
        /// </summary>
        private IEnumerable<ITrackItem> GetControlsTrackItems(IEnumerable<ControlBase> controlBases)
        {
            var collection = new ObservableCollection<ITrackItem>();
            foreach (var controlBase in controlBases)
            {
                if (controlBase.ControlType == ControlType.Label)
                    continue;

                if (controlBase.ControlType == ControlType.List)
                {
                    // Relies on ControlType List always meaning a ListControl instance; any other
                    // type here would make the cast null and the loop throw.
                    var listControl = controlBase as ListControl;
                    foreach (var dynamicProperty in listControl.Values)
                    {
                        collection.Add(dynamicProperty.GetTrackItem(this));
                    }
                    continue;
                }

                if (controlBase.ControlType == ControlType.GroupBox)
                {
                    var groupBoxControl = controlBase as GroupBoxControl;
                    var groupBoxTrackItems = GetControlsTrackItems(groupBoxControl.Controls);
                    foreach (var trackItem in groupBoxTrackItems)
                    {
                        collection.Add(trackItem);
                    }
                    continue;
                }

                collection.Add(controlBase.GetTrackItem(this));
            }

            return collection;
        }

        public virtual ObservableCollection<ITrackItem> CollectCustomTrackItems()
        {
            return new ObservableCollection<ITrackItem>();
        }

        /// <summary>
        /// Custom properties are updated before controls. The control walk does not stop at the
        /// first match, so every control or list entry with the same Id receives the track item.
        /// </summary>
        public void UpdateProperty(ITrackItem trackItem)
        {
            UpdateCustomProperty(trackItem);
            UpdateControlsProperty(Controls, trackItem);
        }

        private void UpdateControlsProperty(ObservableCollection<ControlBase> controlBases, ITrackItem trackItem)
        {
            foreach (var controlBase in controlBases)
            {
                if (controlBase.ControlType == ControlType.Label)
                    continue;

                if (controlBase.ControlType == ControlType.List)
                {
                    var listControl = controlBase as ListControl;
                    foreach (var dynamicProperty in listControl.Values)
                    {
                        if (trackItem.Id == dynamicProperty.Id)
                            dynamicProperty.Update(trackItem);
                    }

                    // Each list is refreshed after its entries are visited, even when none of them
                    // matched the Id.
                    listControl.Update();
                }
                else if (controlBase.ControlType == ControlType.GroupBox)
                {
                    var groupBoxControl = controlBase as GroupBoxControl;
                    UpdateControlsProperty(groupBoxControl.Controls, trackItem);
                }
                else if (trackItem.Id == controlBase.Property.Id)
                {
                    controlBase.Update(trackItem);
                }
            }
        }

        public virtual void UpdateCustomProperty(ITrackItem trackItem)
        {
            
        }

        /// <summary>
        /// A true from the custom hook decides the answer; otherwise the first matching control in
        /// tree order decides it.
        /// </summary>
        public bool PropertyUpdated(ITrackItem trackItem)
        {
            var updated = CustomPropertyUpdated(trackItem);
            if (updated) return true;

            return ControlPropertyUpdated(Controls, trackItem);
        }

        /// <summary>
        /// A match inside a list or on a plain control ends the search with that control's answer,
        /// even when it is false. A group box ends the search only when something inside it reports
        /// true; otherwise the walk continues.
        /// </summary>
        private bool ControlPropertyUpdated(ObservableCollection<ControlBase> controlBases, ITrackItem trackItem)
        {
            foreach (var controlBase in controlBases)
            {
                if (controlBase.ControlType == ControlType.Label)
                    continue;

                if (controlBase.ControlType == ControlType.List)
                {
                    var listControl = controlBase as ListControl;
                    foreach (var dynamicProperty in listControl.Values)
                    {
                        if (trackItem.Id == dynamicProperty.Id)
                            return dynamicProperty.PropertyUpdated(trackItem);
                    }
                }
                else if (controlBase.ControlType == ControlType.GroupBox)
                {
                    var groupBoxControl = controlBase as GroupBoxControl;
                    var propertyUpdated = ControlPropertyUpdated(groupBoxControl.Controls, trackItem);
                    if (propertyUpdated) 
                        return true;
                }
                else if (trackItem.Id == controlBase.Property.Id)
                {
                    return controlBase.PropertyUpdated(trackItem);
                }
            }

            return false;
        }

        public virtual bool CustomPropertyUpdated(ITrackItem trackItem)
        {
            return false;
        }

        /// <summary>
        /// A non-null custom value wins; null from the hook means the control tree is searched.
        /// </summary>
        public object GetModelValue(ITrackItem trackItem)
        {
            var value = GetCustomModelValue(trackItem);
            if (value != null) return value;

            return GetControlsModelValue(Controls, trackItem);
        }

        /// <summary>
        /// Null from a nested group box means nothing matched there, and the walk goes on. A direct
        /// match, though, returns its value even if that value is null, ending the search. For
        /// example, a group box holding no match returns null, and the next sibling is then
        /// checked.
        /// </summary>
        private object GetControlsModelValue(ObservableCollection<ControlBase> controlBases, ITrackItem trackItem)
        {
            foreach (var controlBase in controlBases)
            {
                if (controlBase.ControlType == ControlType.Label)
                    continue;

                if (controlBase.ControlType == ControlType.List)
                {
                    var listControl = controlBase as ListControl;
                    foreach (var dynamicProperty in listControl.Values)
                    {
                        if (trackItem.Id == dynamicProperty.Id)
                            return dynamicProperty.GetModelValue();
                    }
                }
                else if (controlBase.ControlType == ControlType.GroupBox)
                {
                    var groupBoxControl = controlBase as GroupBoxControl;
                    var value = GetControlsModelValue(groupBoxControl.Controls, trackItem);
                    if (value != null)
                        return value;
                }
                else if (trackItem.Id == controlBase.Property.Id)
                {
                    return controlBase.GetModelValue();
                }
            }

            return null;
        }

        public virtual object GetCustomModelValue(ITrackItem trackItem)
        {
            return null;
        }
    }
}
