using System;
using System.Collections.Generic;

namespace Devices
{
    internal abstract partial class CalibrationReaderBase : DeviceBase
    {
        /// <summary>
        /// Plain flags of the readers, false until something sets them. CalibrationFixDisabled
        /// stops calibration repairs: a repair found is not queued for the device, and a TIC unit
        /// reports CALIBRATION without trying one.
        /// </summary>
        protected bool CalibrationFixDisabled;
        protected bool syncClock;
        protected bool padRecords;

        /// <summary>
        /// The three memory lists under the names the file format saves them by: the status and
        /// register block (DataBuffer), the memory image (RawData) and the extended image.
        /// </summary>
        internal List<byte> MemoryBytes { get { return DataBuffer; } }
        internal List<byte> DataBytes { get { return RawData; } }
        internal List<byte> ExtendedBytes { get { return ExtendedRawData; } }

        /// <summary>
        /// The modem state read from memory, under the name TicDevice reads it by.
        /// </summary>
        internal ModemState PasswordBitmask { get { return ModemStatus; } }

        /// <summary>
        /// Starts a new set of staged writes: the pending image becomes a fresh copy of RawData,
        /// so WriteChangedBlocks later sends only what the writes since then changed.
        /// </summary>
        internal void BeginChanges()
        {
            PendingData.Clear();
            EnsurePendingData();
        }
        internal void ChangeAddresses() { BeginChanges(); }

        /// <summary>
        /// Drops what was staged but leaves the copy of RawData to the first staged write, so
        /// edits Connect makes to RawData in between (the cleared logging flag) are carried.
        /// </summary>
        internal void UpdateStatus() { PendingData.Clear(); }

        /// <summary>
        /// Other names of SetPendingByte: one byte staged at its address.
        /// </summary>
        internal void SetByteAt(uint address, byte value) { SetPendingByte(address, value); }
        internal void SetChangedByte(uint address, byte value) { SetPendingByte(address, value); }
        internal void SetBufferByte(uint address, byte value) { SetPendingByte(address, value); }
        internal void WriteByteToEeprom(uint address, byte value) { SetPendingByte(address, value); }
        internal void WriteMemory(uint address, byte value) { SetPendingByte(address, value); }
        internal void _WriteEEPROM(uint address, byte value) { SetPendingByte(address, value); }

        /// <summary>
        /// A byte handed over as an int (the 0-255 results of SignedToUnsignedByte and
        /// EncodeTimeZone); a value outside a byte throws.
        /// </summary>
        internal void SetByte(uint address, int value) { SetPendingByte(address, Convert.ToByte(value)); }

        /// <summary>
        /// Other names of SetPendingBytes: a word high byte first (low byte first with
        /// swapBytes), or a block in the order given.
        /// </summary>
        internal void SetWord(uint address, ushort value, bool swapBytes = false) { SetPendingBytes(address, value, swapBytes); }
        internal void SetWord(uint address, byte[] value) { SetPendingBytes(address, value); }
        internal void SetBytes(uint address, ushort value, bool swapBytes = false) { SetPendingBytes(address, value, swapBytes); }
        internal void SetBytes(uint address, byte[] value) { SetPendingBytes(address, value); }
        internal void SetWordAt(uint address, ushort value, bool swapBytes = false) { SetPendingBytes(address, value, swapBytes); }
        internal void WriteData(uint address, ushort value, bool swapBytes = false) { SetPendingBytes(address, value, swapBytes); }
        internal void WriteData(uint address, byte[] value) { SetPendingBytes(address, value); }
        internal void WriteToBuffer(uint address, ushort value, bool swapBytes = false) { SetPendingBytes(address, value, swapBytes); }
        internal void WriteToBuffer(uint address, byte[] value) { SetPendingBytes(address, value); }
        internal void WriteDoubleWordToEeprom(uint address, ushort value, bool swapBytes = false) { SetPendingBytes(address, value, swapBytes); }
        internal void WriteDoubleWordToEeprom(uint address, byte[] value) { SetPendingBytes(address, value); }
        internal void StageBlock(uint address, byte[] value) { SetPendingBytes(address, value); }
        internal void StagePendingBytes(uint address, byte[] value) { SetPendingBytes(address, value); }

        /// <summary>
        /// Timer fields: a 16-bit value takes two bytes, a 32-bit one (the prestart time in
        /// seconds) four.
        /// </summary>
        internal void _UploadTimer(uint address, ushort value, bool swapBytes) { SetPendingBytes(address, value, swapBytes); }
        internal void _UploadTimer(uint address, uint value, bool swapBytes) { SetPendingBytes(address, value, swapBytes); }
    }
}
