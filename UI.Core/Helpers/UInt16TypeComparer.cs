using System;

namespace UI.Core.Helpers
{
    /// <summary>
    /// Type comparer for UInt16.
    /// </summary>
    public class UInt16TypeComparer : TypeComparerBase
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

            UInt16 oldValueUInt16;
            // The comparison goes through text, so the boxed type does not matter. Text outside
            // 0..65535, including "-1", fails to parse. The result is then false even when both
            // sides are identical.
            if (!UInt16.TryParse(oldValue.ToString(), out oldValueUInt16))
            {
                return false;
            }

            UInt16 newValueUInt16;
            if (!UInt16.TryParse(newValue.ToString(), out newValueUInt16))
            {
                return false;
            }

            return oldValueUInt16.Equals(newValueUInt16);
        } // Compare method ending.

        #endregion
    } // UInt16TypeComparer class ending.
}
