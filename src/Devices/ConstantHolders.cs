namespace Devices
{
    /// <summary>
    /// Versions that CalibrationReaderBase.FileVersion is compared with. FULL is 0, the value
    /// FileVersion holds until a version is set.
    /// </summary>
    internal static class FILE_VERSION
    {
        internal const ushort FULL = 0;

        internal const ushort VER_3 = 3;
    }

    /// <summary>
    /// Success value that LastCommError is compared with.
    /// </summary>
    internal static class CommError
    {
        internal const AlarmCode DRAVEFEN_COMM_SUCCESS = AlarmCode.Alarm0;
    }

    /// <summary>
    /// Success value that LastCommError is compared with.
    /// </summary>
    internal static class COMMS_ERROR_CODES
    {
        internal const AlarmCode OK = AlarmCode.Alarm0;
    }
}
