namespace Jalterex.Firmware.Connections.Interfaces
{
    /// <summary>
    /// A text request that Connection sends as ASCII bytes.
    /// </summary>
    internal interface IRequestPacket
    {
        string Request { get; }
    }
}
