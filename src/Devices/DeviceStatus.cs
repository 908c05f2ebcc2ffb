/*
 * Decodes a raw status reply from a logger into typed fields, with a byte layout chosen by the
 * firmware code in data[1]. The parsing constructor first clears every field through Reset, then
 * runs a series of firmware-range checks, so any field that a given firmware's layout does not
 * carry reads as zero or as an empty array. Firmware 4 has its own long layout, with 16-bit values
 * stored low byte first. The other firmware codes share a short layout with 16-bit values stored
 * high byte first, and several checks overlap, so one reply can fill fields from more than one
 * block.
 */
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    internal class DeviceStatus
    {
        private byte firmware;

        private byte majorRev;

        private byte minorRev;

        private byte distributor;

        private byte sStatus;

        private byte uStatus;

        private byte lStatus;

        private byte aStatus;

        private byte lControl;

        private ushort dStatus;

        private ushort asmDate;

        private ushort battAdc;

        private ushort tripNumber;

        private ushort battCalCount;

        private ushort battLowCount;

        private ushort productId;

        private short battVolt;

        private uint logBufPtr;

        private uint logStartPos;

        private uint logBufSize;

        private uint logsRemain;

        private int rtc;

        private uint runtime;

        private uint lastLogTime;

        private uint startLogTime;

        private byte[] pcbaSerial;

        private byte[] labelSerial;

        internal byte Firmware
        {
            get
            {
                return this.firmware;
            }
            set
            {
                this.firmware = value;
            }
        }

        internal byte MajorRev
        {
            get
            {
                return this.majorRev;
            }
            set
            {
                this.majorRev = value;
            }
        }

        internal byte MinorRev
        {
            get
            {
                return this.minorRev;
            }
            set
            {
                this.minorRev = value;
            }
        }

        internal byte Distributor
        {
            get
            {
                return this.distributor;
            }
            set
            {
                this.distributor = value;
            }
        }

        internal byte SStatus
        {
            get
            {
                return this.sStatus;
            }
            set
            {
                this.sStatus = value;
            }
        }

        internal byte UStatus
        {
            get
            {
                return this.uStatus;
            }
            set
            {
                this.uStatus = value;
            }
        }

        internal byte LStatus
        {
            get
            {
                return this.lStatus;
            }
            set
            {
                this.lStatus = value;
            }
        }

        internal byte AStatus
        {
            get
            {
                return this.aStatus;
            }
            set
            {
                this.aStatus = value;
            }
        }

        internal byte LControl
        {
            get
            {
                return this.lControl;
            }
            set
            {
                this.lControl = value;
            }
        }

        internal ushort DStatus
        {
            get
            {
                return this.dStatus;
            }
            set
            {
                this.dStatus = value;
            }
        }

        internal ushort ASMDate
        {
            get
            {
                return this.asmDate;
            }
            set
            {
                this.asmDate = value;
            }
        }

        internal ushort BattADC
        {
            get
            {
                return this.battAdc;
            }
            set
            {
                this.battAdc = value;
            }
        }

        internal ushort TripNumber
        {
            get
            {
                return this.tripNumber;
            }
            set
            {
                this.tripNumber = value;
            }
        }

        internal ushort BattCalCount
        {
            get
            {
                return this.battCalCount;
            }
            set
            {
                this.battCalCount = value;
            }
        }

        internal ushort BattLowCount
        {
            get
            {
                return this.battLowCount;
            }
            set
            {
                this.battLowCount = value;
            }
        }

        internal ushort ProductID
        {
            get
            {
                return this.productId;
            }
            set
            {
                this.productId = value;
            }
        }

        internal short BattVolt
        {
            get
            {
                return this.battVolt;
            }
            set
            {
                this.battVolt = value;
            }
        }

        internal uint LogBufPtr
        {
            get
            {
                return this.logBufPtr;
            }
            set
            {
                this.logBufPtr = value;
            }
        }

        internal uint LogStartPos
        {
            get
            {
                return this.logStartPos;
            }
            set
            {
                this.logStartPos = value;
            }
        }

        internal uint LogBufSize
        {
            get
            {
                return this.logBufSize;
            }
            set
            {
                this.logBufSize = value;
            }
        }

        internal uint LogsRemain
        {
            get
            {
                return this.logsRemain;
            }
            set
            {
                this.logsRemain = value;
            }
        }

        internal int RTC
        {
            get
            {
                return this.rtc;
            }
            set
            {
                this.rtc = value;
            }
        }

        internal uint Runtime
        {
            get
            {
                return this.runtime;
            }
            set
            {
                this.runtime = value;
            }
        }

        internal uint LastLogTime
        {
            get
            {
                return this.lastLogTime;
            }
            set
            {
                this.lastLogTime = value;
            }
        }

        internal uint StartLogTime
        {
            get
            {
                return this.startLogTime;
            }
            set
            {
                this.startLogTime = value;
            }
        }

        internal byte[] PCBASerial
        {
            get
            {
                return this.pcbaSerial;
            }
            set
            {
                this.pcbaSerial = value;
            }
        }

        internal byte[] LabelSerial
        {
            get
            {
                return this.labelSerial;
            }
            set
            {
                this.labelSerial = value;
            }
        }

        internal DeviceStatus()
        {
            this.Reset();
        }

        /// <summary>
        /// Fills the status from a reply buffer. If the buffer is too short for its firmware's
        /// layout, the constructor returns early and leaves the all-zero state from Reset, with
        /// Firmware still 0, so callers cannot tell a short reply from an empty one by Firmware
        /// alone.
        /// </summary>
        internal DeviceStatus(byte[] data)
        {
            this.Reset();
            // Firmware 4 reads offsets up to data[55], so it needs at least 56 bytes; every other
            // layout reads no higher than data[14], and 17 bytes are required.
            if (data[1] == 4)
            {
                if (data.Length < 56)
                {
                    return;
                }
            }
            else if (data.Length < 17)
            {
                return;
            }
            this.Firmware = data[1];
            // The two nibbles of the revision byte become the major and minor revision, in the
            // order that ByteConverter.SplitNibbles returns them.
            byte[] b = ByteConverter.SplitNibbles(data[2]);
            this.MajorRev = b[0];
            this.MinorRev = b[1];
            // Firmware 4 keeps AStatus at data[28] and uses data[5]/data[6] for other fields, so
            // these two offsets apply only to the other firmwares.
            if (this.Firmware != 4)
            {
                this.AStatus = data[5];
                this.UStatus = data[6];
            }
            // Covers firmware codes 0–3, 5–8 and 12. Each 16-bit value here is big-endian, for
            // example data[7]=0x01, data[8]=0x2C gives LogBufPtr 300.
            if ((this.Firmware < 9 && this.Firmware != 4) || this.Firmware == 12)
            {
                this.LControl = data[3];
                this.LStatus = data[4];
                this.LogBufPtr = (uint)((ushort)((int)data[7] << 8) + (ushort)data[8]);
                this.LogStartPos = (uint)((ushort)((int)data[9] << 8) + (ushort)data[10]);
                this.LogBufSize = (uint)((ushort)((int)data[11] << 8) + (ushort)data[12]);
            }
            // Only firmware 6–8 and 12 carry a signed battery voltage. The low byte is widened to
            // a value from 0 to 255 before the OR, so it never sign-extends; data[13]=0xFF,
            // data[14]=0x38 gives -200.
            if ((this.Firmware > 5 && this.Firmware < 9) || this.Firmware == 12)
            {
                this.BattVolt = (short)((short)((int)data[13] << 8) | (short)data[14]);
            }
            // Firmware 9–11 reuse offsets 3, 4, 7 and 8–10 for other fields. Firmware 12 is
            // excluded here because it already took the older layout above.
            if (this.Firmware > 8)
            {
                if (this.Firmware < 12)
                {
                    this.SStatus = data[3];
                    // The high byte of DStatus is data[4] and its low byte is data[7], which are
                    // not adjacent; data[5] and data[6] are used by AStatus and UStatus.
                    this.DStatus = (ushort)((ushort)((int)data[4] << 8) + (ushort)data[7]);
                    // A 24-bit big-endian counter, so RTC stays between 0 and 16,777,215 and is
                    // never negative despite its int type.
                    this.RTC = ((int)data[8] << 16) + ((int)data[9] << 8) + (int)data[10];
                }
            }
            // Firmware 4 uses the long little-endian layout: data[4]=0x01, data[3]=0xF4 gives
            // BattADC 500. The 32-bit times are built by reversing the byte slice before
            // ByteConverter.ToUInt32.
            if (this.Firmware == 4)
            {
                this.BattADC = (ushort)((ushort)((int)data[4] << 8) + (ushort)data[3]);
                this.SStatus = data[5];
                this.LStatus = data[6];
                this.Runtime = ByteConverter.ToUInt32(ByteConverter.ReverseBytes(ArrayExtensions.Slice<byte>(data, 7, 11)));
                this.LogBufPtr = (uint)((ushort)((int)data[12] << 8) + (ushort)data[11]);
                this.LogsRemain = (uint)((ushort)((int)data[14] << 8) + (ushort)data[13]);
                this.LastLogTime = ByteConverter.ToUInt32(ByteConverter.ReverseBytes(ArrayExtensions.Slice<byte>(data, 15, 19)));
                this.StartLogTime = ByteConverter.ToUInt32(ByteConverter.ReverseBytes(ArrayExtensions.Slice<byte>(data, 19, 23)));
                this.TripNumber = (ushort)((ushort)((int)data[24] << 8) + (ushort)data[23]);
                this.LogStartPos = (uint)((ushort)((int)data[26] << 8) + (ushort)data[25]);
                this.AStatus = data[28];
                this.ASMDate = (ushort)((ushort)((int)data[30] << 8) + (ushort)data[29]);
                this.BattLowCount = (ushort)((ushort)((int)data[32] << 8) + (ushort)data[31]);
                this.BattCalCount = (ushort)((ushort)((int)data[34] << 8) + (ushort)data[33]);
                this.ProductID = (ushort)((ushort)((int)data[36] << 8) + (ushort)data[35]);
                // The two serial arrays come from consecutive slices of the reply. For every other
                // firmware they stay as the empty arrays set by Reset.
                this.PCBASerial = ArrayExtensions.Slice<byte>(data, 37, 42);
                this.LabelSerial = ArrayExtensions.Slice<byte>(data, 42, 52);
                this.Distributor = data[52];
                this.LogBufSize = (uint)((ushort)((int)data[54] << 8) + (ushort)data[53]);
                this.LControl = data[55];
            }
            // Covers firmware 0–3 and 5, where the battery calibration count and ADC reading are
            // single bytes at the same offsets that firmware 6–8 use for BattVolt.
            if (this.Firmware < 6)
            {
                if (this.Firmware != 4)
                {
                    this.BattCalCount = (ushort)((ushort)data[13]);
                    this.BattADC = (ushort)((ushort)data[14]);
                }
            }
        }

        /// <summary>
        /// Sets every field to zero and both serial arrays to empty rather than null, so readers
        /// can check Length without a null test. Both constructors depend on this as their
        /// baseline.
        /// </summary>
        private void Reset()
        {
            this.Firmware = 0;
            this.MajorRev = 0;
            this.MinorRev = 0;
            this.Distributor = 0;
            this.SStatus = 0;
            this.UStatus = 0;
            this.LStatus = 0;
            this.AStatus = 0;
            this.LControl = 0;
            this.DStatus = 0;
            this.ASMDate = 0;
            this.BattADC = 0;
            this.TripNumber = 0;
            this.BattCalCount = 0;
            this.BattLowCount = 0;
            this.ProductID = 0;
            this.BattVolt = 0;
            this.LogBufPtr = 0u;
            this.LogStartPos = 0u;
            this.LogBufSize = 0u;
            this.LogsRemain = 0u;
            this.RTC = 0;
            this.Runtime = 0u;
            this.LastLogTime = 0u;
            this.StartLogTime = 0u;
            this.PCBASerial = new byte[0];
            this.LabelSerial = new byte[0];
        }
    }
}
