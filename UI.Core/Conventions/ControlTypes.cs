using System;
using System.Xml.Serialization;

namespace UI.Core.Conventions
{
    /// <summary>
    /// The types of UI controls an element can display.
    /// </summary>
    [Serializable]
    public enum ControlType
    {
        /// <summary>
        /// Value is determined automatically by library.
        /// </summary>
        [XmlEnumAttribute(Name="Automatic")]
        Automatic,
        /// <summary>
        /// Element is visualized with a Label control.
        /// </summary>
        [XmlEnumAttribute(Name="Name")]
        Label,
        /// <summary>
        /// Element is visualized with a TextBox control.
        /// </summary>
        [XmlEnumAttribute(Name = "TextBox")]
        TextBox,
        /// <summary>
        /// Element is visualized with a IntegerUpDown control.
        /// </summary>
        [XmlEnumAttribute(Name = "IntegerUpDown")]
        IntegerUpDown,
        /// <summary>
        /// Element is visualized with a DoubleUpDown control.
        /// </summary>
        [XmlEnumAttribute(Name = "DoubleUpDown")]
        DoubleUpDown,
        
        /// <summary>
        /// Element is visualized with a ToggleButtonExtended control.
        /// </summary>
        [XmlEnumAttribute(Name = "ToggleButtonExtended")]
        ToggleButtonExtended,
        /// <summary>
        /// Element is visualized with a DropDownList control.
        /// </summary>
        [XmlEnumAttribute(Name = "DropDownList")]
        DropDownList,
        /// <summary>
        /// Elemetn is visualized with a GroupBox control
        /// </summary>
        [XmlEnumAttribute(Name = "GroupBox")]
        GroupBox,

        /// <summary>
        /// Element is visualized with a DataGrid control.
        /// </summary>
        [XmlEnumAttribute(Name = "DataGrid")]
        DataGrid,
        /// <summary>
        /// Element is visualized with a Series control.
        /// </summary>
        [XmlEnumAttribute(Name = "Series")]
        Series,
        /// <summary>
        /// Element is visualized with a List control.
        /// </summary>
        [XmlEnumAttribute(Name = "List")]
        List,

        /// <summary>
        /// Element is visualized with a button control
        /// </summary>
        [XmlEnumAttribute(Name = "Button")]
        Button,

        /// <summary>
        /// Element id visualized with a Mac control
        /// </summary>
        [XmlEnumAttribute(Name = "Mac")]
        Mac,

        /// <summary>
        /// Element id visualized with a Pin control
        /// </summary>
        [XmlEnumAttribute(Name = "Pin")]
        Pin,

        /// <summary>
        /// Element id visualized with a LLS control
        /// </summary>
        [XmlEnumAttribute(Name = "LLS")]
        Lls,
    }
}
