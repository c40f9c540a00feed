/*
 * Wraps a MAC address value for a data-bound editor and validates it through IDataErrorInfo. Any
 * assigned object is stored as its ToString text. The indexer reports an error for the Value
 * column when the text is non-empty and is either not 12 characters or not all hexadecimal digits.
 * Equality compares the stored text exactly.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Jalterex.WPF.Base;
using UI.Core.MvvmBuilder.Interfaces;

namespace UI.Core.MvvmBuilder.Models
{
    public class Mac : Model, IDataErrorInfo, IEquatable<Mac>, IParameter
    {
        private string _value;

        public Mac(object value)
        {
            Value = value;
        }

        public object Value
        {
            get { return _value; }
            // A null value throws NullReferenceException from ToString.
            set { SetProperty(ref _value, value.ToString()); }
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName != nameof(Value))
                {
                    return string.Empty;
                }

                // Null or empty counts as valid. "00:1A:2B:3C:4D:5E" fails the 17-versus-12 length
                // test, and "001A2B3C4D5G" fails the hex test.
                if (!string.IsNullOrEmpty(_value))
                {
                    if (_value.Length != 12)
                    {
                        return "Mac address must be 12 characters.";
                    }
                    else if (!Regex.IsMatch(_value, "^[0-9a-fA-F]+$"))
                    {
                        return "Mac address has some invalid characters.";
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Never assigned in this class, so it stays null.
        /// </summary>
        public string Error { get; private set; }

        public bool Equals(Mac other)
        {
            if (other == null)
            {
                return false;
            }

            // Ordinal comparison, so "001a2b3c4d5e" and "001A2B3C4D5E" are unequal.
            return _value == other._value;
        }
    }
}
