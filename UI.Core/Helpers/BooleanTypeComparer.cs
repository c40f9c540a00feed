using System;

namespace UI.Core.Helpers
{
    /// <summary>
    /// Type comparer for boolean.
    /// </summary>
    public class BooleanTypeComparer : TypeComparerBase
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
            // Two nulls count as the same value; this check must come before the single-null check
            // below.
            if (oldValue == null && newValue == null)
            {
                return true;
            }

            if (oldValue == null || newValue == null)
            {
                return false;
            }

            // Both sides go through Switch, so any text it does not recognise counts as false.
            // "yes" and "false" therefore compare equal, and so do "maybe" and "0".
            bool oldValueBool = Switch(oldValue);
            bool newValueBool = Switch(newValue);

            return oldValueBool.Equals(newValueBool);
        } // Compare method ending.

        #endregion

        #region Auxiliary methods.

        private bool Switch(object value)
        {
            if (value == null)
            {
                return false;
            }

            // Matching uses the exact ToString text. Spellings not listed, such as "TRUE" or "
            // true", fall to default. A real bool always prints "True" or "False".
            switch (value.ToString())
            {
                case "False":
                case "false":
                case "off":
                case "Off":
                case "0":
                    {
                        return false;
                    } // case ending.
                case "True":
                case "true":
                case "On":
                case "on":
                case "1":
                    {
                        return true;
                    } // case ending.
                default:
                    {
                        return false;
                    }
            } // switch ending.
        } // Switch method ending.

        #endregion
    } // BooleanTypeComparer class ending.
}
