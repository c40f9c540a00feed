using System;

namespace UI.Core.Helpers
{
    /// <summary>
    /// Type comparer for byte.
    /// </summary>
    public class ByteTypeComparer : TypeComparerBase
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

            Byte oldValueByte;
            // Values are compared by their text, so a byte 5, an int 5 and the string "5" are
            // equal. Text outside 0..255, such as "256" or "-1", fails to parse. The result is
            // then false even when both sides hold that same text.
            if (!Byte.TryParse(oldValue.ToString(), out oldValueByte))
            {
                return false;
            }

            Byte newValueByte;
            if (!Byte.TryParse(newValue.ToString(), out newValueByte))
            {
                return false;
            }

            return oldValueByte.Equals(newValueByte);
        } // Compare method ending.

        #endregion
    } // ByteTypeComparer class ending.
}
