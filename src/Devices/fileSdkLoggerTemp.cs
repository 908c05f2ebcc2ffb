/*
 * Declares the abstract driver contract that FtdiInterface implements: lifecycle operations, speed
 * changes, firmware and revision numbers, and the current, previous and reset-time speed state.
 * Its optional virtual members return false, zero or nothing until a subclass overrides them. It
 * also holds a serializable humidity calibration record, built empty, decoded from a raw byte
 * block, or set from a temperature and three coefficients, plus a small holder for a socket with a
 * fixed-size receive buffer and a list of pending bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Devices
{
    using DraveFen.SDK.DraveFenIO;
    internal abstract class DriverBase : BaseObject
    {
        private ushort firmwareVersionValue;
        private ushort revisionMajorValue;
        private ushort revisionMinorValue;
        /// <summary>
        /// Set by SetSpeed to the time a pending restore fires, or to DateTime.MinValue when none
        /// is pending.
        /// </summary>
        private DateTime resetSpeedValue;
        private int previousSpeedValue;
        /// <summary>
        /// Holds an INTERFACE_SPEED cast to int; FtdiInterface converts it to a baud rate with
        /// Convert.ToUInt32.
        /// </summary>
        private int currentSpeedValue;
        internal abstract void Open(bool force);
        internal abstract void Close();
        internal abstract void ForceClose();
        internal abstract void Resync();
        internal abstract int Connect(InterfaceInfo info, ushort retries);
        internal abstract AlarmCode SetSpeed(DraveFen.SDK.DraveFenIO.INTERFACE_SPEED speed, byte baudCode, byte resetDelay);
        internal abstract void Transmit(DraveFen.SDK.DraveFenIO.RawItem item);
        protected DriverBase()
            : base()
        {
        }
        internal ushort FirmwareVersion
        {
            get { return this.firmwareVersionValue; }
            set { this.firmwareVersionValue = value; }
        }
        internal ushort RevisionMajor
        {
            get { return this.revisionMajorValue; }
            set { this.revisionMajorValue = value; }
        }
        internal ushort RevisionMinor
        {
            get { return this.revisionMinorValue; }
            set { this.revisionMinorValue = value; }
        }
        internal DateTime ResetSpeed
        {
            get { return this.resetSpeedValue; }
            set { this.resetSpeedValue = value; }
        }
        internal int PreviousSpeed
        {
            get { return this.previousSpeedValue; }
            set { this.previousSpeedValue = value; }
        }
        internal int CurrentSpeed
        {
            get { return this.currentSpeedValue; }
            set { this.currentSpeedValue = value; }
        }
        internal virtual bool IsBusy()
        {
            return false;
        }
        internal virtual int GetLatency()
        {
            return 0;
        }
        internal virtual int GetBufferCount()
        {
            return 0;
        }
        internal virtual int GetTimeout()
        {
            return 0;
        }
        internal virtual uint GetMaxFrame()
        {
            return 0;
        }
        /// <summary>
        /// The base answers false, so a driver is treated as not connectable or open unless it
        /// overrides these.
        /// </summary>
        internal virtual bool IsConnectable()
        {
            return false;
        }
        internal virtual bool IsOpen()
        {
            return false;
        }
        internal virtual ushort GetHeaderSize()
        {
            return 0;
        }
        internal virtual bool SupportsLed()
        {
            return false;
        }
        internal virtual bool Verify()
        {
            return false;
        }
        /// <summary>
        /// A no-op at this level; drivers that exchange frames override it and report through
        /// LastCommError.
        /// </summary>
        internal virtual void Transfer(DeviceConnection connection, ushort retries, uint responseLength = 0, byte option = 0)
        {
        }
        internal virtual void ReportError(DeviceConnection connection)
        {
        }
    }
}
namespace DraveFen.SDK.DraveFenIO
{
    [Serializable]
    internal class HumidityTable
    {
        internal double CalTemp = 0;
        internal ushort RHCount1 = 0;
        internal ushort RHCount2 = 0;
        internal ushort RHCount3 = 0;
        internal double RHValue1 = 0;
        internal double RHValue2 = 0;
        internal double RHValue3 = 0;
        internal double HumidityA = 0;
        internal double HumidityB = 0;
        internal double HumidityC = 0;
        /// <summary>
        /// Repeats the zeros the field initializers already set.
        /// </summary>
        internal HumidityTable()
        {
            this.CalTemp = 0;
            this.RHCount1 = 0;
            this.RHCount2 = 0;
            this.RHCount3 = 0;
            this.RHValue1 = 0;
            this.RHValue2 = 0;
            this.RHValue3 = 0;
            this.HumidityA = 0;
            this.HumidityB = 0;
            this.HumidityC = 0;
        }

        /// <summary>
        /// Needs at least 14 bytes, or GetRange throws. Bytes 0–1 are a signed temperature in
        /// tenths, followed by three pairs of count and RH value at offsets 2/4, 6/8 and 10/12. For
        /// example, a temperature word of 235 gives 23.5. The coefficients start at 0.
        /// </summary>
        internal HumidityTable(List<byte> data)
        {
            this.CalTemp = Devices.ByteConverter.WordToSigned(Convert.ToUInt16(Devices.ByteConverter.BytesToWord(data.GetRange(0, 2).ToArray()))) / 10.0;
            this.RHValue1 = Devices.ByteConverter.BytesToWord(data.GetRange(4, 2).ToArray()) / 10.0;
            this.RHValue2 = Devices.ByteConverter.BytesToWord(data.GetRange(8, 2).ToArray()) / 10.0;
            this.RHValue3 = Devices.ByteConverter.BytesToWord(data.GetRange(12, 2).ToArray()) / 10.0;
            this.RHCount1 = Convert.ToUInt16(Devices.ByteConverter.BytesToWord(data.GetRange(2, 2).ToArray()));
            this.RHCount2 = Convert.ToUInt16(Devices.ByteConverter.BytesToWord(data.GetRange(6, 2).ToArray()));
            this.RHCount3 = Convert.ToUInt16(Devices.ByteConverter.BytesToWord(data.GetRange(10, 2).ToArray()));
            this.HumidityA = 0;
            this.HumidityB = 0;
            this.HumidityC = 0;
        }
        /// <summary>
        /// Stores CalTemp after converting it from Celsius to Fahrenheit. The counts and RH values
        /// keep their initializer zeros.
        /// </summary>
        internal HumidityTable(double calTemp, double humidityA, double humidityB, double humidityC)
        {
            this.CalTemp = Devices.SensorMath.ConvertTemperature(calTemp, DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT, 3);
            this.HumidityA = humidityA;
            this.HumidityB = humidityB;
            this.HumidityC = humidityC;
        }
    }
}
namespace Devices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Sockets;
    internal class SocketSession
    {
        internal Socket Connection;
        /// <summary>
        /// Its length matches BufferSize, 256; PendingBytes is a separate growable list for bytes
        /// kept between reads.
        /// </summary>
        internal byte[] ReceiveBuffer = new byte[256];
        internal const int BufferSize = 256;
        internal List<byte> PendingBytes = new List<byte>();
    }
}
