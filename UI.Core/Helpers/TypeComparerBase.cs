namespace UI.Core.Helpers
{
    /// <summary>
    /// Decides whether an old and a new value of one property type count as the same. The comparers
    /// here treat two nulls as equal and one null as different.
    /// </summary>
    public abstract class TypeComparerBase
    {
        #region Abstract methods.

        /// <summary>
        /// Compares old value to a new one and returns true, if both values are the same.
        /// </summary>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        /// <returns>True, if old and new values are the same, otherwise false.</returns>
        public abstract bool Compare(object oldValue, object newValue);

        #endregion
    } // TypeComparerBase class ending.
}
