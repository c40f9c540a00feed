using System.ComponentModel;

namespace FMB.Configurator.DeviceInternalStatuses.Sockets.Model
{
    /// <summary>
    /// Socket state as the device reports it (status ids 517, 521, ...).
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// An unparsable status falls back to 0, so Closed must stay 0.
        /// </summary>
        [Description("Closed")]
        Closed = 0,

        [Description("Open")]
        Open = 1
    }

    /// <summary>
    /// Socket transport as the device reports it (type ids 518, 522, ...).
    /// </summary>
    public enum NetworkType
    {
        [Description("TCP")]
        Tcp = 0,

        [Description("UDP")]
        Udp = 1
    }

    /// <summary>
    /// The implicit values 0-5 follow the socket index.
    /// </summary>
    public enum SocketNumber
    {
        [Description("Socket 0")]
        Zero,

        [Description("Socket 1")]
        One,

        [Description("Socket 2")]
        Two,

        [Description("Socket 3")]
        Three,

        [Description("Socket 4")]
        Four,

        [Description("Socket 5")]
        Five
    }

    /// <summary>
    /// What socket 0 is used for (usage id 548).
    /// </summary>
    public enum Sock0Usage
    {
        /// <summary>
        /// Enum.TryParse maps the raw value of id 548 onto these members, so their numbers must
        /// stay fixed.
        /// </summary>
        [Description("Main server")]
        MainServer = 0,

        [Description("FOTA WEB")]
        FotaWeb = 1
    }

    /// <summary>
    /// What socket 1 is used for (usage id 549).
    /// </summary>
    public enum Sock1Usage
    {
        [Description("Backup server")]
        BackupServer = 0,

        [Description("Duplicate server")]
        DuplicateServer = 1
    }
}
