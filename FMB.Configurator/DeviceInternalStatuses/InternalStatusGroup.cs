namespace FMB.Configurator.DeviceInternalStatuses
{
    /// <summary>
    /// The group a device internal status is shown and exported under.
    /// </summary>
    public enum InternalStatusGroup
    {
        DeviceInfo,
        GnssStatus,
        Satellites,
        Location,
        GsmStatus,
        GprsTraffic,
        Records,
        SmsCount,
        IoInfo,
        ObdLvcanInfo,
        /// <summary>
        /// StatusesMapper.GetStatuses has no case for this group and throws; sockets are exported
        /// through socket models instead.
        /// </summary>
        Sockets
    }
}
