namespace Devices
{
    /// <summary>
    /// File format versions that FileVersion is compared with.
    /// </summary>
    internal static class FILE_VERSION
    {
        internal const ushort VER_3 = 3;

        internal const ushort FULL = 0xFFFF;
    }

    /// <summary>
    /// Communication result that LastCommError is compared with.
    /// </summary>
    internal static class CommError
    {
        internal const AlarmCode DRAVEFEN_COMM_SUCCESS = AlarmCode.Alarm0;
    }

    /// <summary>
    /// Communication result that LastCommError is compared with.
    /// </summary>
    internal static class COMMS_ERROR_CODES
    {
        internal const AlarmCode OK = AlarmCode.Alarm0;
    }
}
