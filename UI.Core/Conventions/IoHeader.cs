using System.ComponentModel;

namespace UI.Core.Conventions
{
    /// <summary>
    /// Name of Input Output column headers.
    /// </summary>
    public enum IoHeader
    {
        /// <summary>
        /// Digital and analog input parameters header.
        /// </summary>
        [Description("Input name")]
        InputName,
        /// <summary>
        /// Measurement units.
        /// </summary>
        [Description("Units")]
        Units,
        /// <summary>
        /// Defines a priority level when many parameters are changed.
        /// </summary>
        [Description("Priority")]
        Priority,
        /// <summary>
        /// Represents a low level.
        /// </summary>
        [Description("Low level")]
        LowLevel,
        /// <summary>
        /// Represents a high level.
        /// </summary>
        [Description("High level")]
        HighLevel,
        /// <summary>
        /// Indicates whether a trigger has been executed.
        /// </summary>
        [Description("Event only")]
        EventOnly,
        /// <summary>
        /// Operand.
        /// </summary>
        [Description("Operand")]
        Operand,
        /// <summary>
        /// Number of readings on average.
        /// </summary>
        [Description("Avg const")]
        AvgConst,
        /// <summary>
        /// SMS recipient.
        /// </summary>
        [Description("Send SMS to")]
        SendSmsTo,
        /// <summary>
        /// SMS text.
        /// </summary>
        [Description("SMS Text")]
        SmsText
    }
}
