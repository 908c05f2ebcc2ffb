namespace Devices
{
    internal partial class AlertSettingsMapper : CalibrationReaderBase
    {
        /// <summary>
        /// The staging writes under the names this reader uses: bytes, words (high byte first,
        /// low byte first with swapBytes) and blocks go into the pending image like
        /// SetPendingByte and SetPendingBytes.
        /// </summary>
        internal void WriteByte(uint address, byte value) { SetPendingByte(address, value); }
        internal void WriteConfigByte(uint address, byte value) { SetPendingByte(address, value); }
        internal void SendData(uint address, byte value) { SetPendingByte(address, value); }
        internal void write_report(uint address, int value) { SetByte(address, value); }
        internal void WriteBytes(uint address, byte[] value) { SetPendingBytes(address, value); }
        internal void WriteConfigBytes(uint address, byte[] value) { SetPendingBytes(address, value); }
        internal void write_data(uint address, byte[] value) { SetPendingBytes(address, value); }
        internal void write_data(uint address, ushort value, bool swapBytes = false) { SetPendingBytes(address, value, swapBytes); }
        internal void WriteWord(uint address, ushort value, bool swapBytes = false) { SetPendingBytes(address, value, swapBytes); }
        internal void SendNumber(uint address, ushort value) { SetPendingBytes(address, value); }
    }
}
