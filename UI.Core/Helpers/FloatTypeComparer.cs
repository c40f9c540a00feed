using System;

namespace UI.Core.Helpers
{
    /// <summary>
    /// Type comparer for float.
    /// </summary>
    public class FloatTypeComparer : TypeComparerBase
    {
        #region Public methods.

        /// <summary>
        /// Compares old value to a new one and returns true, if both values are the same.
        /// If only one of them is null, it returns false.
        /// </summary>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        /// <returns>True, if old and new values are the same, otherwise false.</returns>
        public override bool Compare(object oldValue, object newValue)
        {
            if (oldValue == null && newValue == null)
            {
                return true;
            }

            if (oldValue == null || newValue == null)
            {
                return false;
            }

            float oldValueFloat;
            // Both sides are parsed with the current culture and compared as floats, so "2.50" and
            // "2.5" are equal. Unparsable text returns false, even when both sides are identical.
            if (!float.TryParse(oldValue.ToString(), out oldValueFloat))
            {
                return false;
            }

            float newValueFloat;
            if (!float.TryParse(newValue.ToString(), out newValueFloat))
            {
                return false;
            }

            // Single.Equals treats NaN as equal to NaN, unlike ==.
            return oldValueFloat.Equals(newValueFloat);
        } // Compare method ending.

        #endregion
    } // FloatTypeComparer class ending.
}
