/*
 * Abstract view model for generated controls: it holds the dynamic property, a validation rule
 * string and the visibility, and forwards tracking, value and reset calls to Property.
 */
using System.Windows;
using UI.Core.Interfaces;
using Jalterex.WPF.Base;
using UI.Core.Conventions;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Factory.Controls
{
    public abstract class ControlBase : ViewModel
    {
        public abstract ControlType ControlType { get; }

        #region Properties
        private DynamicPropertyBase _property;

        public DynamicPropertyBase Property
        {
            get => _property;
            set => SetProperty(ref _property, value);
        }
        #endregion

        #region ValidationRule
        private string _validationRule;

        public string ValidationRule
        {
            get => _validationRule;
            set => SetProperty(ref _validationRule, value);
        }

        #endregion

        #region Visibility
        private Visibility _visibility;

        public Visibility Visibility
        {
            get => _visibility;
            set => SetProperty(ref _visibility, value);
        }
        #endregion

        /// <summary>
        /// These forwarders need Property to be set; while it is null each of them throws
        /// NullReferenceException.
        /// </summary>
        public ITrackItem GetTrackItem(IModel model)
        {
            return Property.GetTrackItem(model);
        }

        public object GetModelValue()
        {
            return Property.GetModelValue();
        }

        public bool PropertyUpdated(ITrackItem trackItem)
        {
            return Property.PropertyUpdated(trackItem);
        }

        public void Update(ITrackItem trackItem)
        {
            Property.Update(trackItem);
        }

        public void UpdateValue(object value)
        {
            Property.UpdateValue(value);
        }

        public void ResetToDefault()
        {
            Property.ResetToDefault();
        }
    }
}
