using System;
using UI.Core.MvvmBuilder.Models;

namespace UI.Core.Helpers
{
    /// <summary>
    /// Type comparer class for mac address.
    /// </summary>
    public class MacTypeComparer : TypeComparerBase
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

            Mac oldMac = oldValue as Mac;
            Mac newMac = newValue as Mac;

            // Two non-null values that are both not Mac count as equal.
            if (oldMac == null && newMac == null)
            {
                return true;
            }

            // A Mac compared with a non-Mac value counts as different.
            if (oldMac == null || newMac == null)
            {
                return false;
            }

            // The result depends entirely on Mac.Equals.
            return oldMac.Equals(newMac);
        } // Compare method ending.

        #endregion
    } // MacTypeComparer class ending.
}
