using System;

namespace Devices
{
    [Flags]
    internal enum StatusFlags
    {
        None = 0x00,

        Ready = 0x01,

        Busy = 0x02,

        Connected = 0x04,

        Error = 0x08,

        Warning = 0x10,

        Locked = 0x20,

        Paused = 0x40,

        Reserved = 0x80
    }

    [Flags]
    internal enum DeviceFlags2
    {
        None = 0x00,

        Present = 0x01,

        Dirty = 0x02,

        Faulted = 0x04,

        Mapped = 0x08,

        Pinned = 0x10,

        Queued = 0x20,

        Reserved = 0x40
    }

    [Flags]
    internal enum ControlFlags
    {
        None = 0x00,

        Enable = 0x01,

        Dtr = 0x02,

        Echo = 0x04,

        Hardware = 0x08,

        Invert = 0x10,

        Loopback = 0x20,

        Persistent = 0x40,

        Xoff = 0x80
    }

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

    [Flags]
    internal enum FrameFlags
    {
        None = 0x00,

        Start = 0x01,

        Retry = 0x02,

        Broadcast = 0x04
    }

    [Flags]
    internal enum LineState
    {
        Waiting = 0x01,

        Listening = 0x02,

        Faulted = 0x04
    }

    internal enum AlarmCode
    {
        Alarm0 = 0,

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

        Alarm21 = 21,

        NONE = Alarm0,

        None = Alarm0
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

    internal enum FlowControl
    {
        None = 0,

        Software = 1,

        Hardware = 2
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

        InvalidCommand = 3,

        InvalidLength = 4,

        InvalidAddress = 5,

        AccessDenied = 6,

        Busy = 7,

        DeviceNotReady = 8,

        Overflow = 9,

        Underflow = 10,

        Overrun = 11,

        Parity = 12,

        Framing = 13,

        Break = 14,

        Unsupported = 15
    }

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

    internal enum StopBitsMode
    {
        OneStop = 0,

        OneAndHalfStop = 1,

        TwoStop = 2
    }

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

    internal enum ResponseCode
    {
        Unknown = 0,

        Pending = 1,

        Retry = 2,

        Rejected = 3,

        Invalid = 4,

        NotFound = 5,

        Conflict = 6,

        Expired = 7
    }

    internal enum PacketType
    {
        Unknown = 0,

        Hello = 1,

        Ack = 2,

        Nak = 3,

        Data = 4,

        Status = 5,

        Config = 6,

        Alarm = 7,

        Error = 8
    }
}
