using System;

namespace Devices
{
    /// <summary>
    /// Logger status byte (header byte 4).
    /// </summary>
    [Flags]
    internal enum StatusFlags
    {
        None = 0x00,

        Paused = 0x01,

        Busy = 0x02,

        /// <summary>
        /// Connected and Locked are the two bits (0x04, 0x08) that are cleared from the sensor
        /// config byte when logging is enabled again.
        /// </summary>
        Connected = 0x04,

        Locked = 0x08,

        Warning = 0x10,

        Ready = 0x20,

        Error = 0x40,

        /// <summary>
        /// Bit 0x80, the logging-enabled bit that StopLogging clears.
        /// </summary>
        Reserved = 0x80
    }

    /// <summary>
    /// Alert status byte (header byte 5).
    /// </summary>
    [Flags]
    internal enum DeviceFlags2
    {
        None = 0x00,

        /// <summary>
        /// Queued to Dirty are the alert bits of slots 1 to 4 in bit order.
        /// </summary>
        Queued = 0x01,

        Pinned = 0x02,

        Present = 0x04,

        Dirty = 0x08,

        Faulted = 0x10,

        Mapped = 0x20,

        Reserved = 0x80
    }

    /// <summary>
    /// Alert control byte, in the order HaxoLoggerDevice.OnConfigure sets it: five bits for the
    /// first sensor, then three for the second.
    /// </summary>
    [Flags]
    internal enum ControlFlags
    {
        None = 0x00,

        Loopback = 0x01,

        Enable = 0x02,

        Echo = 0x04,

        Invert = 0x08,

        Persistent = 0x10,

        Xoff = 0x20,

        Hardware = 0x40,

        Dtr = 0x80
    }

    /// <summary>
    /// User access byte (header byte 6).
    /// </summary>
    [Flags]
    internal enum AccessFlags
    {
        None = 0x00,

        Read = 0x01,

        Write = 0x02,

        Execute = 0x04,

        Create = 0x08,

        Share = 0x10
    }

    internal enum FlowControl
    {
        None = 0,

        Software = 1,

        Hardware = 2
    }

    [Flags]
    internal enum FrameFlags
    {
        None = 0x00,

        Start = 0x01,

        Retry = 0x02,

        Broadcast = 0x04
    }

    /// <summary>
    /// Min/max control byte.
    /// </summary>
    [Flags]
    internal enum LineState
    {
        Faulted = 0x01,

        Listening = 0x02,

        Waiting = 0x04
    }

    internal enum ModemState
    {
        Off = 0,

        Connecting = 1,

        Ringing = 2
    }

    internal enum ConnectionMode
    {
        Auto = 0,

        Manual = 1,

        Streaming = 2
    }

    internal enum ErrorCode2
    {
        NoError = 0,

        Timeout = 1,

        Checksum = 2,

        Framing = 3,

        Overrun = 4,

        Parity = 5,

        Break = 6,

        Busy = 7,

        Overflow = 8,

        Underflow = 9,

        InvalidCommand = 10,

        InvalidLength = 11,

        InvalidAddress = 12,

        DeviceNotReady = 13,

        AccessDenied = 14,

        Unsupported = 15
    }

    internal enum AlarmCode
    {
        /// <summary>
        /// Alarm0 is the "no error" value; NONE and None are other names for it, so a 0 converted
        /// back to a name may give any of the three.
        /// </summary>
        Alarm0 = 0,

        NONE = Alarm0,

        None = Alarm0,

        Alarm1 = 1,

        Alarm2 = 2,

        Alarm3 = 3,

        Alarm4 = 4,

        Alarm5 = 5,

        Alarm6 = 6,

        Alarm7 = 7,

        Alarm9 = 9,

        Alarm10 = 10,

        Alarm13 = 13,

        Alarm14 = 14,

        Alarm17 = 17,

        Alarm20 = 20,

        Alarm21 = 21
    }

    /// <summary>
    /// Numbered as System.IO.Ports.Parity.
    /// </summary>
    internal enum ParityMode
    {
        ParityNone = 0,

        ParityOdd = 1,

        ParityEven = 2,

        ParityMark = 3
    }

    internal enum SwitchMode
    {
    }

    internal enum CommandType
    {
    }

    /// <summary>
    /// Numbered as System.IO.Ports.StopBits.
    /// </summary>
    internal enum StopBitsMode
    {
        OneStop = 1,

        TwoStop = 2,

        OneAndHalfStop = 3
    }

    internal enum RegisterIndex
    {
        Register0 = 0,

        Register1 = 1,

        Register2 = 2,

        Register3 = 3,

        Register4 = 4,

        Register5 = 5,

        Register6 = 6,

        Register8 = 8,

        Register9 = 9,

        Register10 = 10,

        Register11 = 11,

        Register12 = 12
    }

    /// <summary>
    /// Frame mode of SerialDeviceBase.WriteCommand: Single (0) and Block send the full address.
    /// </summary>
    internal enum ReadMode
    {
        Single = 0,

        Block = 1,

        Burst = 2,

        Continuous = 3
    }

    internal enum PortStatus
    {
        Closed = 0,

        Opening = 1,

        Open = 2
    }

    /// <summary>
    /// Start status byte. Expired (download only) is 0, the default.
    /// </summary>
    internal enum ResponseCode
    {
        Expired = 0,

        Pending = 1,

        Conflict = 2,

        NotFound = 3,

        Rejected = 4,

        Retry = 5,

        Invalid = 6,

        Unknown = 7
    }

    /// <summary>
    /// Each packet type has the number of the register that ReadMemory reads it for.
    /// </summary>
    internal enum PacketType
    {
        Hello = 3,

        Ack = 4,

        Nak = 5,

        Data = 6,

        Status = 8,

        Alarm = 9,

        Config = 10,

        Error = 11,

        Unknown = 12
    }
}
