using System;

namespace UI.Core.Helpers
{
    /// <summary>
    /// Type comparer for double.
    /// </summary>
    public class DoubleTypeComparer : TypeComparerBase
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

            double oldValueDouble;
            // Both sides are parsed with the current culture, so whether "1,5" parses depends on
            // it. "1.0" and "1" compare equal. Text that fails to parse returns false, even when
            // both sides are identical.
            if (!double.TryParse(oldValue.ToString(), out oldValueDouble))
            {
                return false;
            }

            double newValueDouble;
            if (!double.TryParse(newValue.ToString(), out newValueDouble))
            {
                return false;
            }

            // Double.Equals treats NaN as equal to NaN, unlike ==, so "NaN" against "NaN" returns
            // true.
            return oldValueDouble.Equals(newValueDouble);
        } // Compare method ending.

        #endregion
    } // DoubleTypeComparer class ending.
}
