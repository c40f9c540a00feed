/*
 * Extends UiControl with the grid row and column of one series cell;
 * SeriesConfiguration.SeriesControls fills both.
 */
#pragma warning disable 1591

namespace UI.Core.Config
{
    public class SeriesUiControl : UiControl
    {
        private int _gridRow;
        private int _gridColumn;

        public int GridRow { get { return _gridRow; } set { SetProperty(ref _gridRow, value, "GridRow"); } }
        public int GridColumn { get { return _gridColumn; } set { SetProperty(ref _gridColumn, value, "GridColumn"); } }
    }
}
