namespace EvviRex
{
    /// <summary>
    /// Codes of the local "networking_status" messages that TcpClient pushes.
    /// </summary>
    public enum CommonCode
    {
        SUCCESS = 0,
        NETWORKING_NOT_CONNECT = 100010,
        NETWORKING_NOT_AVAILABLE = 100011
    }
}
