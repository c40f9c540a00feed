using System;

namespace UI.Core.Helpers
{
    /// <summary>
    /// Type comparer for Int16.
    /// </summary>
    public class Int16TypeComparer : TypeComparerBase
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

            Int16 oldValueInt16;
            // Values are compared by their text, so boxed types need not match: a short 7 equals
            // the string "7". Text outside -32768..32767, such as "40000", fails to parse. The
            // result is then false even when both sides carry the same text.
            if (!Int16.TryParse(oldValue.ToString(), out oldValueInt16))
            {
                return false;
            }

            Int16 newValueInt16;
            if (!Int16.TryParse(newValue.ToString(), out newValueInt16))
            {
                return false;
            }

            return oldValueInt16.Equals(newValueInt16);
        } // Compare method ending.

        #endregion
    } // Int16TypeComparer class ending.
}
