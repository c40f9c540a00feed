/*
 * Holds one data acquisition view's settings for XML: StartId and Offset attributes plus one
 * UiControl element per tunable value, grouped as home, roaming and unknown, each with an on-stop
 * and a moving set. Each UiControl setter except MinSpeedSource stamps the incoming control's
 * ParameterId through CalculatePropertyId, passing a column, a row, StartId and Offset. Rows 0 to
 * 5 are home on stop, home moving, roaming on stop, roaming moving, unknown on stop and unknown
 * moving. Columns 0 to 5 are min period, min distance, min angle, min speed delta, min saved
 * records and send period. IDs are stamped only on assignment, so StartId and Offset must already
 * be final.
 */
#region Using Directives

using System.Xml.Serialization;
using Microsoft.Win32;
using Jalterex.WPF.Base;
#pragma warning disable 1591

#endregion // Using Directives

namespace UI.Core.Config
{
    /// <summary>
    /// XmlSerializer maps StartId and Offset to attributes of the root element and each UiControl
    /// property to a child element named without the UiControl or Control suffix, for example
    /// HomeMinPeriodOnStop.
    /// </summary>
    [XmlRoot]
    public class DataAcquisitionConfiguration : ViewConfigurationBase
    {
        /// <summary>
        /// Base ID passed as the third argument of every grid-stamped setter. A value of 0 also
        /// counts as not configured in Available.
        /// </summary>
        private int _startId;
        /// <summary>
        /// Passed unchanged as the fourth argument of each grid-stamped setter's
        /// CalculatePropertyId call; MinSpeedSource passes 0 instead.
        /// </summary>
        private int _offset;

        /// <summary>
        /// The only control whose ID uses fixed arguments rather than the StartId and Offset grid.
        /// </summary>
        private UiControl _minSpeedSourceUiControl;

        /// <summary>
        /// Home on-stop set, row 0. The on-stop rows (0, 2 and 4) use only columns 0, 4 and 5.
        /// </summary>
        private UiControl _homeMinPeriodOnStopUiControl;
        private UiControl _homeMinSavedRecordsOnStopUiControl;
        private UiControl _homeSendPeriodOnStopUiControl;

        /// <summary>
        /// Home moving set, row 1. The moving rows (1, 3 and 5) use all six columns, 0 to 5.
        /// </summary>
        private UiControl _homeMinPeriodMovingControl;
        private UiControl _homeMinDistanceMovingUiControl;
        private UiControl _homeMinAngleMovingUiControl;
        private UiControl _homeMinSpeedDeltaMovingUiControl;
        private UiControl _homeMinSavedRecordsMovingUiControl;
        private UiControl _homeSendPeriodMovingUiControl;

        /// <summary>
        /// Roaming on-stop set, row 2, with the same three columns as the home on-stop set.
        /// </summary>
        private UiControl _roamingMinPeriodOnStopUiControl;
        private UiControl _roamingMinSavedRecordsOnStopUiControl;
        private UiControl _roamingSendPeriodOnStopUiControl;

        /// <summary>
        /// Roaming moving set, row 3.
        /// </summary>
        private UiControl _roamingMinPeriodMovingControl;
        private UiControl _roamingMinDistanceMovingUiControl;
        private UiControl _roamingMinAngleMovingUiControl;
        private UiControl _roamingMinSpeedDeltaMovingUiControl;
        private UiControl _roamingMinSavedRecordsMovingUiControl;
        private UiControl _roamingSendPeriodMovingUiControl;

        /// <summary>
        /// Unknown on-stop set, row 4.
        /// </summary>
        private UiControl _unknownMinPeriodOnStopUiControl;
        private UiControl _unknownMinSavedRecordsOnStopUiControl;
        private UiControl _unknownSendPeriodOnStopUiControl;

        /// <summary>
        /// Unknown moving set, row 5. This is the last row of the grid.
        /// </summary>
        private UiControl _unknownMinPeriodMovingControl;
        private UiControl _unknownMinDistanceMovingUiControl;
        private UiControl _unknownMinAngleMovingUiControl;
        private UiControl _unknownMinSpeedDeltaMovingUiControl;
        private UiControl _unknownMinSavedRecordsMovingUiControl;
        private UiControl _unknownSendPeriodMovingUiControl;

        /// <summary>
        /// True once StartId is nonzero or the inherited UiControls collection holds at least one
        /// entry. A view with StartId 0 and no controls reports false.
        /// </summary>
        public override bool Available
        { get { return StartId != 0 || UiControls.Count > 0; } }

        #region Properties
        /// <summary>
        /// XmlSerializer reads attributes before child elements, so during deserialization this
        /// value is in place before any control setter runs. Changing it later leaves the IDs
        /// already stamped on controls as they were.
        /// </summary>
        [XmlAttribute]
        public int StartId
        {
            get
            {
                return _startId;
            }
            set { SetProperty(ref _startId, value, "StartId"); }
        }

        /// <summary>
        /// Read together with StartId before the child elements, so every grid setter sees the
        /// final value.
        /// </summary>
        [XmlAttribute]
        public int Offset
        {
            get { return _offset; }
            set { SetProperty(ref _offset, value, "Offset"); }
        }

        /// <summary>
        /// Stamped from the constant arguments (0, 0, 10999, 0), so its ID does not move when
        /// StartId or Offset change.
        /// </summary>
        [XmlElement(ElementName = "MinSpeedSource")]
        public UiControl MinSpeedSourceUiControl
        {
            get { return _minSpeedSourceUiControl; }
            set
            {
                // A null control is stored as-is and no ID is computed, which empties the slot.
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 0, 10999, 0);
                }
                SetProperty(ref _minSpeedSourceUiControl, value, "MinSpeedSourceUiControl");
            }
        }

        /// <summary>
        /// Cell (column 0, row 0), the first cell of the grid.
        /// </summary>
        [XmlElement(ElementName = "HomeMinPeriodOnStop")]
        public UiControl HomeMinPeriodOnStopUiControl
        {
            get { return _homeMinPeriodOnStopUiControl; }
            set
            {
                // The incoming control object itself is changed. If one control is assigned to two
                // properties, it keeps whichever ID was stamped last.
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 0, StartId, Offset);
                }
                SetProperty(ref _homeMinPeriodOnStopUiControl, value, "HomeMinPeriodOnStopUiControl");
            }
        }

        /// <summary>
        /// Cell (4, 0). On-stop rows have no columns 1 to 3, so the saved-records value goes
        /// straight to column 4.
        /// </summary>
        [XmlElement(ElementName = "HomeMinSavedRecordsOnStop")]
        public UiControl HomeMinSavedRecordsOnStopUiControl
        {
            get { return _homeMinSavedRecordsOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(4, 0, StartId, Offset);
                }
                SetProperty(ref _homeMinSavedRecordsOnStopUiControl, value, "HomeMinSavedRecordsOnStopUiControl");
            }
        }

        /// <summary>
        /// Cell (5, 0), which closes the home on-stop row.
        /// </summary>
        [XmlElement(ElementName = "HomeSendPeriodOnStop")]
        public UiControl HomeSendPeriodOnStopUiControl
        {
            get { return _homeSendPeriodOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(5, 0, StartId, Offset);
                }
                SetProperty(ref _homeSendPeriodOnStopUiControl, value, "HomeSendPeriodOnStopUiControl");
            }
        }
        /// <summary>
        /// Cell (0, 1). The moving row starts again at column 0, one row below the home on-stop
        /// entries.
        /// </summary>
        [XmlElement(ElementName = "HomeMinPeriodMoving")]
        public UiControl HomeMinPeriodMovingControl
        {
            get { return _homeMinPeriodMovingControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 1, StartId, Offset);
                }
                SetProperty(ref _homeMinPeriodMovingControl, value, "HomeMinPeriodMovingControl");
            }
        }
        /// <summary>
        /// Cell (1, 1). Column 1 appears only in the moving rows 1, 3 and 5.
        /// </summary>
        [XmlElement(ElementName = "HomeMinDistanceMoving")]
        public UiControl HomeMinDistanceMovingUiControl
        {
            get { return _homeMinDistanceMovingUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(1, 1, StartId, Offset);
                }
                SetProperty(ref _homeMinDistanceMovingUiControl, value, "HomeMinDistanceMovingUiControl");
            }
        }
        /// <summary>
        /// Cell (2, 1). Like column 1, column 2 has no on-stop counterpart.
        /// </summary>
        [XmlElement(ElementName = "HomeMinAngleMoving")]
        public UiControl HomeMinAngleMovingUiControl
        {
            get { return _homeMinAngleMovingUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(2, 1, StartId, Offset);
                }
                SetProperty(ref _homeMinAngleMovingUiControl, value, "HomeMinAngleMovingUiControl");
            }
        }
        /// <summary>
        /// Cell (3, 1), the last of the three columns used only in moving rows.
        /// </summary>
        [XmlElement(ElementName = "HomeMinSpeedDeltaMoving")]
        public UiControl HomeMinSpeedDeltaMovingUiControl
        {
            get { return _homeMinSpeedDeltaMovingUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(3, 1, StartId, Offset);
                }
                SetProperty(ref _homeMinSpeedDeltaMovingUiControl, value, "HomeMinSpeedDeltaMovingUiControl");
            }
        }
        /// <summary>
        /// Cell (4, 1). It shares column 4 with HomeMinSavedRecordsOnStop and differs from it only
        /// in the row argument.
        /// </summary>
        [XmlElement(ElementName = "HomeMinSavedRecordsMoving")]
        public UiControl HomeMinSavedRecordsMovingUiControl
        {
            get { return _homeMinSavedRecordsMovingUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(4, 1, StartId, Offset);
                }
                SetProperty(ref _homeMinSavedRecordsMovingUiControl, value, "HomeMinSavedRecordsMovingUiControl");
            }
        }
        /// <summary>
        /// Cell (5, 1), which closes the home moving row.
        /// </summary>
        [XmlElement(ElementName = "HomeSendPeriodMoving")]
        public UiControl HomeSendPeriodMovingUiControl
        {
            get { return _homeSendPeriodMovingUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(5, 1, StartId, Offset);
                }
                SetProperty(ref _homeSendPeriodMovingUiControl, value, "HomeSendPeriodMovingUiControl");
            }
        }
        /// <summary>
        /// Cell (0, 2). The roaming group repeats the home layout two rows lower.
        /// </summary>
        [XmlElement(ElementName = "RoamingMinPeriodOnStop")]
        public UiControl RoamingMinPeriodOnStopUiControl
        {
            get { return _roamingMinPeriodOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 2, StartId, Offset);
                }
                SetProperty(ref _roamingMinPeriodOnStopUiControl, value, "RoamingMinPeriodOnStopUiControl");
            }
        }
        /// <summary>
        /// Cell (4, 2). It matches the home on-stop saved-records entry, with row 2 in place of row
        /// 0.
        /// </summary>
        [XmlElement(ElementName = "RoamingMinSavedRecordsOnStop")]
        public UiControl RoamingMinSavedRecordsOnStopUiControl
        {
            get { return _roamingMinSavedRecordsOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(4, 2, StartId, Offset);
                }
                SetProperty(ref _roamingMinSavedRecordsOnStopUiControl, value, "RoamingMinSavedRecordsOnStopUiControl");
            }
        }
        /// <summary>
        /// Cell (5, 2), which closes the roaming on-stop row.
        /// </summary>
        [XmlElement(ElementName = "RoamingSendPeriodOnStop")]
        public UiControl RoamingSendPeriodOnStopUiControl
        {
            get { return _roamingSendPeriodOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(5, 2, StartId, Offset);
                }
                SetProperty(ref _roamingSendPeriodOnStopUiControl, value, "RoamingSendPeriodOnStopUiControl");
            }
        }
        /// <summary>
        /// Cell (0, 3), the first cell of the roaming moving row.
        /// </summary>
        [XmlElement(ElementName = "RoamingMinPeriodMoving")]
        public UiControl RoamingMinPeriodMovingControl
        {
            get { return _roamingMinPeriodMovingControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 3, StartId, Offset);
                }
                SetProperty(ref _roamingMinPeriodMovingControl, value, "RoamingMinPeriodMovingControl");
            }
        }
        /// <summary>
        /// Cell (1, 3).
        /// </summary>
        [XmlElement(ElementName = "RoamingMinDistanceMoving")]
        public UiControl RoamingMinDistanceMovingUiControl
        {
            get { return _roamingMinDistanceMovingUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(1, 3, StartId, Offset);
                }
                SetProperty(ref _roamingMinDistanceMovingUiControl, value, "RoamingMinDistanceMovingUiControl");
            }
        }
        /// <summary>
        /// Cell (2, 3).
        /// </summary>
        [XmlElement(ElementName = "RoamingMinAngleMoving")]
        public UiControl RoamingMinAngleMovingUiControl
        {
            get { return _roamingMinAngleMovingUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(2, 3, StartId, Offset);
                }
                SetProperty(ref _roamingMinAngleMovingUiControl, value, "RoamingMinAngleMovingUiControl");
            }
        }
        /// <summary>
        /// Cell (3, 3).
        /// </summary>
        [XmlElement(ElementName = "RoamingMinSpeedDeltaMoving")]
        public UiControl RoamingMinSpeedDeltaMovingUiControl
        {
            get { return _roamingMinSpeedDeltaMovingUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(3, 3, StartId, Offset);
                }
                SetProperty(ref _roamingMinSpeedDeltaMovingUiControl, value, "RoamingMinSpeedDeltaMovingUiControl");
            }
        }
        /// <summary>
        /// Cell (4, 3).
        /// </summary>
        [XmlElement(ElementName = "RoamingMinSavedRecordsMoving")]
        public UiControl RoamingMinSavedRecordsMovingUiControl
        {
            get { return _roamingMinSavedRecordsMovingUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(4, 3, StartId, Offset);
                }
                SetProperty(ref _roamingMinSavedRecordsMovingUiControl, value, "RoamingMinSavedRecordsMovingUiControl");
            }
        }
        /// <summary>
        /// Cell (5, 3), which closes the roaming moving row.
        /// </summary>
        [XmlElement(ElementName = "RoamingSendPeriodMoving")]
        public UiControl RoamingSendPeriodMovingUiControl
        {
            get { return _roamingSendPeriodMovingUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(5, 3, StartId, Offset);
                }
                SetProperty(ref _roamingSendPeriodMovingUiControl, value, "RoamingSendPeriodMovingUiControl");
            }
        }
        /// <summary>
        /// Cell (0, 4). The unknown group repeats the same layout in rows 4 and 5.
        /// </summary>
        [XmlElement(ElementName = "UnknownMinPeriodOnStop")]
        public UiControl UnknownMinPeriodOnStopUiControl
        {
            get { return _unknownMinPeriodOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 4, StartId, Offset);
                }
                SetProperty(ref _unknownMinPeriodOnStopUiControl, value, "UnknownMinPeriodOnStopUiControl");
            }
        }
        /// <summary>
        /// Cell (4, 4).
        /// </summary>
        [XmlElement(ElementName = "UnknownMinSavedRecordsOnStop")]
        public UiControl UnknownMinSavedRecordsOnStopUiControl
        {
            get { return _unknownMinSavedRecordsOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(4, 4, StartId, Offset);
                }
                SetProperty(ref _unknownMinSavedRecordsOnStopUiControl, value, "UnknownMinSavedRecordsOnStopUiControl");
            }
        }
        /// <summary>
        /// Cell (5, 4).
        /// </summary>
        [XmlElement(ElementName = "UnknownSendPeriodOnStop")]
        public UiControl UnknownSendPeriodOnStopUiControl
        {
            get { return _unknownSendPeriodOnStopUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(5, 4, StartId, Offset);
                }
                SetProperty(ref _unknownSendPeriodOnStopUiControl, value, "UnknownSendPeriodOnStopUiControl");
            }
        }
        /// <summary>
        /// Cell (0, 5), the first cell of the unknown moving row.
        /// </summary>
        [XmlElement(ElementName = "UnknownMinPeriodMoving")]
        public UiControl UnknownMinPeriodMovingControl
        {
            get { return _unknownMinPeriodMovingControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 5, StartId, Offset);
                }
                SetProperty(ref _unknownMinPeriodMovingControl, value, "UnknownMinPeriodMovingControl");
            }
        }
        /// <summary>
        /// Cell (1, 5).
        /// </summary>
        [XmlElement(ElementName = "UnknownMinDistanceMoving")]
        public UiControl UnknownMinDistanceMovingUiControl
        {
            get { return _unknownMinDistanceMovingUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(1, 5, StartId, Offset);
                }
                SetProperty(ref _unknownMinDistanceMovingUiControl, value, "UnknownMinDistanceMovingUiControl");
            }
        }
        /// <summary>
        /// Cell (2, 5).
        /// </summary>
        [XmlElement(ElementName = "UnknownMinAngleMoving")]
        public UiControl UnknownMinAngleMovingUiControl
        {
            get { return _unknownMinAngleMovingUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(2, 5, StartId, Offset);
                }
                SetProperty(ref _unknownMinAngleMovingUiControl, value, "UnknownMinAngleMovingUiControl");
            }
        }
        /// <summary>
        /// Cell (3, 5).
        /// </summary>
        [XmlElement(ElementName = "UnknownMinSpeedDeltaMoving")]
        public UiControl UnknownMinSpeedDeltaMovingUiControl
        {
            get { return _unknownMinSpeedDeltaMovingUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(3, 5, StartId, Offset);
                }
                SetProperty(ref _unknownMinSpeedDeltaMovingUiControl, value, "UnknownMinSpeedDeltaMovingUiControl");
            }
        }
        /// <summary>
        /// Cell (4, 5).
        /// </summary>
        [XmlElement(ElementName = "UnknownMinSavedRecordsMoving")]
        public UiControl UnknownMinSavedRecordsMovingUiControl
        {
            get { return _unknownMinSavedRecordsMovingUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(4, 5, StartId, Offset);
                }
                SetProperty(ref _unknownMinSavedRecordsMovingUiControl, value, "UnknownMinSavedRecordsMovingUiControl");
            }
        }
        /// <summary>
        /// Cell (5, 5), the last cell. Of the 36 cells in the 6 by 6 grid, the 27 grid properties
        /// fill every cell except columns 1 to 3 of the three on-stop rows.
        /// </summary>
        [XmlElement(ElementName = "UnknownSendPeriodMoving")]
        public UiControl UnknownSendPeriodMovingUiControl
        {
            get { return _unknownSendPeriodMovingUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(5, 5, StartId, Offset);
                }
                SetProperty(ref _unknownSendPeriodMovingUiControl, value, "UnknownSendPeriodMovingUiControl");
            }
        }
        #endregion
    }
}
