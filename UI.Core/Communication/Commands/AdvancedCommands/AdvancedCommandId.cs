// ReSharper disable InconsistentNaming

namespace UI.Core.Communication.Commands.AdvancedCommands
{
    /// <summary>
    /// FMRSS tools cloned command id's from FMRSS.Tools
    /// </summary>
    public enum CommandId : ushort
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Ack
        /// </summary>
        Ack = 0x0001,
        /// <summary>
        /// Get status data
        /// </summary>
        GetStatusData = 0x0002,
        /// <summary>
        /// Status data
        /// </summary>
        StatusData = 0x0003,
        /// <summary>
        /// Reset sent data
        /// </summary>
        ResetSentData = 0x0004,
        /// <summary>
        /// Reset sent data acknowledge
        /// </summary>
        ResetSentDataAck = 0x0005,
        /// <summary>
        /// Reset received data
        /// </summary>
        ResetReceivedData = 0x0006,
        /// <summary>
        /// Reset received data acknowledge
        /// </summary>
        ResetReceivedDataAck = 0x0007,
        /// <summary>
        /// Reset sent sms
        /// </summary>
        ResetSentSms = 0x0008,
        /// <summary>
        /// Reset sent sms acknowledge
        /// </summary>
        ResetSentSmsAck = 0x0009,
        /// <summary>
        /// Reset received sms
        /// </summary>
        ResetReceivedSms = 0x000A,
        /// <summary>
        /// Reset received sms acknowledge
        /// </summary>
        ResetReceivedSmsAck = 0x000B,
        /// <summary>
        /// Format sd card
        /// </summary>
        FormatSdCard = 0x000C,
        /// <summary>
        /// Format sd card acknowledge
        /// </summary>
        FormatSdAck = 0x000D,
        /// <summary>
        /// Format sd card negative acknowledge
        /// </summary>
        FormatSdNack = 0x000F,
        /// <summary>
        /// Get total records count
        /// </summary>
        GetTotalRecordsCount = 0x0010,
        /// <summary>
        /// Total records count
        /// </summary>
        TotalRecordsCount = 0x0011,
        /// <summary>
        /// Get records
        /// </summary>
        GetRecords = 0x0012,
        /// <summary>
        /// Records data
        /// </summary>
        RecordsData = 0x0013,
        /// <summary>
        /// Error response 
        /// </summary>
        ErrorResponse = 0x0014,

        /// <summary>
        /// Remove reda records
        /// </summary>
        RemoveReadRecords = 0x0015,

        /// <summary>
        /// Request lls ids
        /// </summary>
        RequestLlsIds = 0x0016,

        /// <summary>
        /// Request LLS response
        /// </summary>
        RequestLlsResponse = 0x0017,
    }

    /// <summary>
    /// Protocol ID's for Advanced commands. Advanced commands are used to get device's status information, unlock keyword protected devices, etc.
    /// </summary>
    public enum ProtocolId : uint
    {
        /// <summary>
        /// Unknown.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// FMBX.
        /// </summary>
        FMBX = (0x46 << 24) | (0x4D << 16) | (0x42 << 8) | 0x58
    }
}
