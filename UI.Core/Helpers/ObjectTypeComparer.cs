using System;

namespace UI.Core.Helpers
{
    /// <summary>
    /// Type comparer for object.
    /// </summary>
    public class ObjectTypeComparer : TypeComparerBase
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
            // Two nulls are equal and one null is not. Otherwise oldValue.Equals decides, so boxed
            // 5 and boxed 5L compare as different.
            return Equals(oldValue, newValue);
        } // Compare method ending.

        #endregion
    } // ObjectTypeComparer class ending.
}
