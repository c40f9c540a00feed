using System;

namespace UI.Core.Helpers
{
    /// <summary>
    /// Type comparer for UInt64.
    /// </summary>
    public class UInt64TypeComparer : TypeComparerBase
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

            UInt64 oldValueUInt64;
            // The comparison goes through text, so the boxed type does not matter. Negative text
            // or anything above 18446744073709551615 fails to parse. The result is then false even
            // when both sides are identical.
            if (!UInt64.TryParse(oldValue.ToString(), out oldValueUInt64))
            {
                return false;
            }

            UInt64 newValueUInt64;
            if (!UInt64.TryParse(newValue.ToString(), out newValueUInt64))
            {
                return false;
            }

            return oldValueUInt64.Equals(newValueUInt64);
        } // Compare method ending.

        #endregion
    } // UInt64TypeComparer class ending.
}
