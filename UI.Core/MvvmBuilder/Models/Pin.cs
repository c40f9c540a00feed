using System;
using Jalterex.WPF.Base;
using UI.Core.MvvmBuilder.Interfaces;

namespace UI.Core.MvvmBuilder.Models
{
    /// <summary>
    /// The value is stored as its ToString text, so a number and its string form are the same
    /// value. Null stays null.
    /// </summary>
    public class Pin : Model, IEquatable<Pin>, IParameter
    {
        private string _value;

        public object Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value?.ToString()); }
        }

        /// <summary>
        /// Pins are equal when their text is equal, ordinal and case-sensitive. Two null values
        /// count as equal.
        /// </summary>
        public bool Equals(Pin other)
        {
            if (other == null)
            {
                return false;
            }

            return _value == other._value;
        }
    }
}
