using System;
using UI.Core.MvvmBuilder.Models;

namespace UI.Core.Helpers
{
    /// <summary>
    /// Comparer for pin.
    /// </summary>
    public class PinTypeComparer : TypeComparerBase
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

            Pin oldPin = oldValue as Pin;
            Pin newPin = newValue as Pin;

            // Two non-null values that are both not Pin count as equal.
            if (oldPin == null && newPin == null)
            {
                return true;
            }

            // A Pin compared with a non-Pin value counts as different.
            if (oldPin == null || newPin == null)
            {
                return false;
            }

            // The result depends entirely on Pin.Equals.
            return oldPin.Equals(newPin);
        } // Compare method ending.

        #endregion
    } // PinTypeComparer class ending.
}
