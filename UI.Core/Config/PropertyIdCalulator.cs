namespace UI.Core.Config
{
    /// <summary>
    /// Device parameter ids of items laid out in rows: each row starts <c>offset</c> ids after the previous one.
    /// </summary>
    public static class PropertyIdCalulator
    {
        /// <summary>
        /// Example: startId 100, offset 10, row 2 and index 3 give 123.
        /// </summary>
        public static int CalculatePropertyId(int index, int row, int startId, int offset)
        {
            return startId + row * offset + index;
        }
    }
}
