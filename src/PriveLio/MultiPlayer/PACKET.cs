namespace PriveLio.MultiPlayer
{
    /// <summary>
    /// The command byte that opens every match packet.
    /// </summary>
    public enum PACKET : byte
    {
        MSG = 0,
        READY,
        FIN,
        REQFIN,
        REMATCH,
    }
}
