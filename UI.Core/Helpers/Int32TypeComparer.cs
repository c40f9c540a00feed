using System;

namespace UI.Core.Helpers
{
    /// <summary>
    /// Type comparer for Int32.
    /// </summary>
    public class Int32TypeComparer : TypeComparerBase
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

            Int32 oldValueInt32;
            // This comparer is also used for int?. Text with a decimal point, such as "5.0", or
            // beyond the Int32 range fails to parse. The result is then false even if both sides
            // hold the same text.
            if (!Int32.TryParse(oldValue.ToString(), out oldValueInt32))
            {
                return false;
            }

            Int32 newValueInt32;
            if (!Int32.TryParse(newValue.ToString(), out newValueInt32))
            {
                return false;
            }

            return oldValueInt32.Equals(newValueInt32);
        } // Compare method ending.

        #endregion
    } // Int32TypeComparer class ending.
}
