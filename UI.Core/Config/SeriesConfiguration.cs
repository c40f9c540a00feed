/*
 * Describes a repeated table of parameters: Repeat rows, each with one cell per SeriesValue,
 * anchored at StartId and Offset. SeriesProperties and SeriesControls compute values and build a
 * new collection on every read, and neither caches its result. SeriesProperties gets each ID from
 * CalculatePropertyId with (column, row, StartId, Offset). SeriesControls computes ParameterId
 * directly as StartId + Offset * row + column and places each control at that row and column.
 */
#region Using Directives
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using Jalterex.WPF.Base;
using System.Windows.Controls;
using System.Windows;
#pragma warning disable 1591

#endregion // Using Directives


namespace UI.Core.Config
{
    [XmlRoot]
    public class SeriesConfiguration : Model
    {
        private string _name;

        private int _startId;
        private int _offset;
        /// <summary>
        /// Number of table rows. Zero or a negative number makes both derived collections empty.
        /// </summary>
        private int _repeat;

        private ObservableCollection<SeriesValue> _seriesValues;

        #region Properties
        [XmlAttribute]
        public string Name
        {
            get
            {
                return _name;
            }
            set { SetProperty(ref _name, value, "Name"); }
        }

        [XmlAttribute]
        public int StartId
        {
            get
            {
                return _startId;
            }
            set { SetProperty(ref _startId, value, "StartId"); }
        }

        [XmlAttribute]
        public int Offset
        {
            get
            {
                return _offset;
            }
            set { SetProperty(ref _offset, value, "Offset"); }
        }

        [XmlAttribute]
        public int Repeat
        {
            get
            {
                return _repeat;
            }
            set { SetProperty(ref _repeat, value, "Repeat"); }
        }
        #endregion

        #region Collections
        [XmlElement(ElementName = "SeriesValue")]
        public ObservableCollection<SeriesValue> SeriesValues
        {
            get
            {
                return _seriesValues;
            }
            set { SetProperty(ref _seriesValues, value, "SeriesValues"); }
        }

        [XmlIgnore]
        public ObservableCollection<int> SeriesProperties
        {
            get
            {
                var seriesProperties = new ObservableCollection<int>();
                // Repeat rows times SeriesValues.Count entries, in row-major order. SeriesValues
                // must be non-null whenever Repeat is positive.
                for (int i = 0; i < Repeat; i++)
                {
                    // The column restarts at 0 on each row, so every row produces the same column
                    // indexes.
                    int column = 0;
                    foreach (SeriesValue seriesValue in SeriesValues)
                    {
                        seriesProperties.Add(PropertyIdCalulator.CalculatePropertyId(column++, i, StartId, Offset));
                    }
                }
                return seriesProperties;
            }
        }

        [XmlIgnore]
        public ObservableCollection<SeriesUiControl> SeriesControls
        {
            get
            {
                var seriesControls = new ObservableCollection<SeriesUiControl>();
                for (int i = 0; i < Repeat; i++)
                {
                    // The row's first ID is StartId + Offset * i. For example, with StartId 100,
                    // Offset 10 and two values, row 0 yields 100 and 101, and row 1 yields 110 and
                    // 111.
                    int index = Offset * i;
                    int column = 0;
                    foreach (SeriesValue seriesValue in SeriesValues)
                    {
                        // Each control copies its column's Type string as ParameterType and
                        // records its grid position for layout.
                        seriesControls.Add(new SeriesUiControl { ParameterId = StartId + index, ParameterType = seriesValue.Type, GridRow = i, GridColumn = column });
                        index += 1;
                        column += 1;
                    }
                }

                return seriesControls;
            }
        }
        #endregion
    }
}
