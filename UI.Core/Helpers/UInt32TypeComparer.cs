using System;

namespace UI.Core.Helpers
{
    /// <summary>
    /// Type comparer for UInt32.
    /// </summary>
    public class UInt32TypeComparer : TypeComparerBase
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

            UInt32 oldValueUInt32;
            // The comparison goes through text, so the boxed type does not matter. Text outside
            // 0..4294967295, including "-1", fails to parse. The result is then false even when
            // both sides are identical.
            if (!UInt32.TryParse(oldValue.ToString(), out oldValueUInt32))
            {
                return false;
            }

            UInt32 newValueUInt32;
            if (!UInt32.TryParse(newValue.ToString(), out newValueUInt32))
            {
                return false;
            }

            return oldValueUInt32.Equals(newValueUInt32);
        } // Compare method ending.

        #endregion
    } // UInt32TypeComparer class ending.
}
