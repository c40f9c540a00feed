using System;

namespace UI.Core.Helpers
{
    /// <summary>
    /// Type comparer for Int64.
    /// </summary>
    public class Int64TypeComparer : TypeComparerBase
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

            Int64 oldValueInt64;
            // The comparison goes through text, so an int 9 and a long 9 are equal. Text beyond
            // the Int64 range or with a fractional part fails to parse. The result is then false
            // even when both sides are identical.
            if (!Int64.TryParse(oldValue.ToString(), out oldValueInt64))
            {
                return false;
            }

            Int64 newValueInt64;
            if (!Int64.TryParse(newValue.ToString(), out newValueInt64))
            {
                return false;
            }

            return oldValueInt64.Equals(newValueInt64);
        } // Compare method ending.

        #endregion
    } // Int64TypeComparer class ending.
}
