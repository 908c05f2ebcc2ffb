/*
 * Drives one FTDI USB serial adapter through the FTD2XX_NET library as a SerialDeviceBase driver.
 * The constructor only records the port location and serial number. Open attaches to the chip and
 * sets its line parameters, and Connect or Verify then set the baud rate and exchange a command.
 * Every exchange goes through Transfer, which sends a DeviceConnection frame, retries or resets
 * the port when the first result is Alarm6, and leaves its outcome in LastCommError. ReportError
 * turns that code, LastStatus and any reply bytes into ErrorDetails. SetSpeed changes both the
 * device and the host baud rate, and it can start a one-shot timer that swaps the stored speeds
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Devices
{
    using DraveFen.SDK.DraveFenIO;
    using System.Threading;
    using FTD2XX_NET;
    internal class FtdiInterface : SerialDeviceBase
    {
        /// <summary>
        /// The FTDI handle that every call uses; Close keeps it, ForceClose and DisposeCore set it
        /// to null, and after that any method that uses it throws or is caught as Alarm1.
        /// </summary>
        protected internal FTDI Device;
        /// <summary>
        /// Status of the most recent FTDI call, overwritten by each step; ReportError formats it
        /// into ErrorDetails when the alarm is Alarm10.
        /// </summary>
        protected internal FTDI.FT_STATUS LastStatus;
        /// <summary>
        /// Used as the fallback key in Open, passed to every SendCommand, and returned as the
        /// device name.
        /// </summary>
        private string serialNumberValue;
        private uint portIndexValue;
        private ushort indexValue;
        /// <summary>
        /// Nothing is opened here; Open must run before Connect, Verify or any transfer, because
        /// those use Device directly.
        /// </summary>
        internal FtdiInterface(PortInfo portInfo, ushort portNumber = 0)
            : base()
        {
            // Runs before the FTDI object is created, so any reset in the base class cannot
            // overwrite Device or the fields set below.
            this.ResetState();
            this.Device = new FTDI();
            this.LastStatus = FTDI.FT_STATUS.FT_OK;
            this.serialnumber = portInfo.SerialNumber;
            this.portindex = portInfo.PortIndex;
            this.index = portNumber;
            this.ChipID = ParityMode.ParityOdd;
        }
        private string serialnumber
        {
            get { return this.serialNumberValue; }
            set { this.serialNumberValue = value; }
        }
        private uint portindex
        {
            get { return this.portIndexValue; }
            set { this.portIndexValue = value; }
        }
        private ushort index
        {
            get { return this.indexValue; }
            set { this.indexValue = value; }
        }
        /// <summary>
        /// Errors never throw from here. A failed step stores its FTDI status in LastStatus and
        /// returns early without stamping PortOpened, and an exception sets Alarm1 and still falls
        /// through to the stamp.
        /// </summary>
        internal override void Open(bool force = false)
        {
            this.LastCommError = AlarmCode.Alarm0;
            #region USB

            try
            {
                // Opening by location is tried first, and the serial number is used only when that
                // fails, so a device moved to another port can still be found.
                this.LastStatus = this.Device.OpenByLocation(this.portindex);
                if ((this.LastStatus != FTDI.FT_STATUS.FT_OK))
                {
                    if (((this.LastStatus = this.Device.OpenBySerialNumber(this.serialnumber)) != FTDI.FT_STATUS.FT_OK))
                    {
                        this.ReportError(null);
                        return;
                    }
                }

                // Every open starts at 9600 baud, whatever CurrentSpeed holds, and Connect or
                // Verify later switch to CurrentSpeed.
                if (((this.LastStatus = this.Device.SetBaudRate(9600)) != FTDI.FT_STATUS.FT_OK))
                {
                    this.ReportError(null);
                    return;
                }

                // Arguments are word length, stop bits and parity in that order, so this sets 8
                // data bits with 0 for the other two.
                if (((this.LastStatus = this.Device.SetDataCharacteristics(8, 0, 0)) != FTDI.FT_STATUS.FT_OK))
                {
                    this.ReportError(null);
                    return;
                }

                // The last two arguments are the XON and XOFF characters, 17 and 19, used with
                // flow-control mode 256.
                if (((this.LastStatus = this.Device.SetFlowControl(256, 17, 19)) != FTDI.FT_STATUS.FT_OK))
                {
                    this.ReportError(null);
                    return;
                }

                // Read timeout of 5000 ms and write timeout of 0, both in milliseconds.
                if (((this.LastStatus = this.Device.SetTimeouts(5000, 0)) != FTDI.FT_STATUS.FT_OK))
                {
                    this.ReportError(null);
                    return;
                }
            }
            catch
            {
                this.LastCommError = AlarmCode.Alarm1;
            }

            #endregion
            this.PortOpened = DateTime.Now;
        }
        /// <summary>
        /// Does nothing when Device is null or not open. An exception during purge or close drops
        /// the handle, so a later Open throws and is caught as Alarm1.
        /// </summary>
        internal override void Close()
        {
            if ((this.Device != null))
            {
                try
                {
                    if (this.Device.IsOpen)
                    {
                        // Purge runs before Close so the buffers are flushed while the handle is
                        // still valid.
                        this.LastStatus = this.Device.Purge(3);
                        this.LastCommError = AlarmCode.Alarm0;
                        FTDI.FT_STATUS e = this.Device.Close();
                    }
                }
                catch
                {
                    this.Device = null;
                }
            }
        }
        /// <summary>
        /// Unlike Close, this always drops the handle, and it cycles the USB port when a normal
        /// close throws.
        /// </summary>
        internal override void ForceClose()
        {
            if ((this.Device != null))
            {
                if (this.Device.IsOpen)
                {
                    try
                    {
                        FTDI.FT_STATUS c = this.Device.Close();
                    }
                    catch
                    {
                        FTDI.FT_STATUS e = this.Device.CyclePort();
                    }
                }
                this.Device = null;
            }
        }
        /// <summary>
        /// Returns 0 on success and 1 on any failure, with the cause in LastCommError. A reply of
        /// 0x0f (15) bytes is expected, and on success the raw reply is kept in responseData and
        /// decoded into info.
        /// </summary>
        internal override int Connect(InterfaceInfo info, ushort retries = 2)
        {
            DeviceConnection connection = CommandBuilder.BuildSetLedMode(this.LEDMode);
            try
            {
                if (((this.LastStatus = this.Device.SetBaudRate(Convert.ToUInt32(this.CurrentSpeed))) != FTDI.FT_STATUS.FT_OK))
                {
                    this.ReportError(null);
                    return 1;
                }

                this.Transfer(connection, retries, 0x0f, 0);
                if ((this.LastCommError != AlarmCode.Alarm0))
                {
                    this.ReportError(null);
                    return 1;
                }

                this.responseData = connection.response;
                this.ParseInterfaceInfo(info, connection);
                connection.Dispose();
            }
            catch
            {
                this.LastCommError = AlarmCode.Alarm1;
                connection.Dispose();
                return 1;
            }

            return 0;
        }
        internal override void Transmit(RawItem item)
        {
            base.Transmit(item);
        }
        internal override string GetDeviceName()
        {
            return this.serialnumber;
        }
        /// <summary>
        /// On a transfer error the reply bytes gathered so far are still returned after
        /// ReportError. Only an exception yields an empty array, with Alarm1 set.
        /// </summary>
        internal override byte[] ReadData(byte value = 0, ushort retries = 2)
        {
            DeviceConnection connection = CommandBuilder.BuildReadStatus(value);
            try
            {
                this.Transfer(connection, retries, 0x17, Convert.ToByte(0x6b));
                if ((this.LastCommError != AlarmCode.Alarm0))
                {
                    this.ReportError(connection);
                }

                // The reply is copied into a new array before the connection is disposed.
                List<byte> list = new List<byte>(connection.response.Count);
                list.AddRange(connection.response);
                connection.Dispose();
                return list.ToArray();
            }
            catch
            {
                this.LastCommError = AlarmCode.Alarm1;
                connection.Dispose();
                return new byte[]
				{							
				};
            }
        }
        internal override bool IsConnectable()
        {
            return true;
        }
        internal override bool IsOpen()
        {
            return this.Device != null && this.Device.IsOpen;
        }
        /// <summary>
        /// The caller owns the connection and must dispose it. The reply list is returned even
        /// after an exception, so callers check LastCommError to tell a partial reply from a good
        /// one.
        /// </summary>
        internal override List<byte> ExchangeFrame(DeviceConnection connection, uint responseLength, ushort retries, byte option = 0)
        {
            try
            {
                this.LastCommError = AlarmCode.Alarm0;
                this.Transfer(connection, retries, responseLength, option);
                return connection.response;
            }
            catch
            {
                this.LastCommError = AlarmCode.Alarm1;
                return connection.response;
            }
        }
        /// <summary>
        /// A single try with one retry; it returns true only when Transfer leaves no error in
        /// LastCommError.
        /// </summary>
        internal override bool Verify()
        {
            DeviceConnection connection = CommandBuilder.BuildSetLedMode(this.LEDMode);
            try
            {
                if (((this.LastStatus = this.Device.SetBaudRate(Convert.ToUInt32(this.CurrentSpeed))) != FTDI.FT_STATUS.FT_OK))
                {
                    this.ReportError(null);
                    return false;
                }

                this.Transfer(connection, 1, 0x0f, 0);
                connection.Dispose();
                return this.LastCommError == AlarmCode.Alarm0;
            }
            catch
            {
                this.LastCommError = AlarmCode.Alarm1;
                connection.Dispose();
                return false;
            }
        }
        /// <summary>
        /// With the default of 2 retries, SendCommand can run twice. A second Alarm6 puts the host
        /// side back to 9600 baud and cycles the port, but CurrentSpeed keeps its old value until a
        /// later Connect, Verify or SetSpeed applies it again.
        /// </summary>
        internal override void Transfer(DeviceConnection connection, ushort retries, uint responseLength = 0, byte option = 0)
        {
            // ErrorDetails is cleared first so that ReportError's "only when empty" rules see only
            // text from this transfer.
            this.LastCommError = AlarmCode.Alarm0;
            this.ErrorDetails = string.Empty;
            this.LastCommError = connection.SendCommand(connection, retries, INTERFACE_TYPE.USB, responseLength, this.Device, null, this.serialnumber, option);
            if ((this.LastCommError == AlarmCode.Alarm6))
            {
                // Waits 0x64, which is 100 ms, before the single repeat attempt.
                System.Threading.Thread.Sleep(0x64);
                this.LastCommError = connection.SendCommand(connection, retries, INTERFACE_TYPE.USB, responseLength, this.Device, null, this.serialnumber, option);
                if ((this.LastCommError == AlarmCode.Alarm6))
                {
                    this.LastStatus = this.Device.SetBaudRate(Convert.ToUInt32(DraveFen.SDK.DraveFenIO.INTERFACE_SPEED.BAUD_9600));
                    this.LastStatus = this.Device.CyclePort();
                    this.LastCommError = AlarmCode.Alarm21;
                    // The 500 ms pause gives the cycled port time to come back before the caller
                    // tries again.
                    System.Threading.Thread.Sleep(500);
                }
            }

            if ((this.LastCommError != AlarmCode.Alarm0))
            {
                this.ReportError(connection);
            }
        }
        /// <summary>
        /// Each branch tests LastCommError. Alarm10 wraps the formatted LastStatus and the existing
        /// ErrorDetails in resource strings, and Alarm21 always gets one fixed message. Other codes
        /// fill ErrorDetails only when it is empty, so earlier text is kept.
        /// </summary>
        internal override void ReportError(DeviceConnection connection)
        {
            if ((this.LastCommError == AlarmCode.Alarm10))
            {
                this.ErrorDetails = this.LastStatus.ToString(ResourceStrings.GetString(2787)) + ResourceStrings.GetString(2750) + this.ErrorDetails + ResourceStrings.GetString(2753);
            }
            else
            {
                if ((this.LastCommError == AlarmCode.Alarm21))
                {
                    this.ErrorDetails = ResourceStrings.GetString(2790);
                }
                else
                {
                    if ((this.LastCommError == AlarmCode.Alarm17))
                    {
                        if ((this.ErrorDetails == ""))
                        {
                            if ((connection != null))
                            {
                                // Byte 3 is read only when the reply has at least 4 bytes. For
                                // example, a 3-byte reply, or a null connection as in Open, falls
                                // through to the alarm's name.
                                if ((connection.response.Count > 3))
                                {
                                    this.ErrorDetails = ResourceStrings.GetString(2750) + connection.response[3].ToString(ResourceStrings.GetString(2496)) + ResourceStrings.GetString(2753);
                                    return;
                                }
                            }

                            this.ErrorDetails = this.LastCommError.ToString();
                            return;
                        }
                    }
                    else
                    {
                        if ((this.ErrorDetails == ""))
                        {
                            this.ErrorDetails = this.LastCommError.ToString();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only mode 4 changes anything, capping MaxDataBytes at 40; every other mode leaves the
        /// current limit as it is.
        /// </summary>
        internal override void OnPortIndexChanged(ushort mode)
        {
            if ((mode == 4))
            {
                this.MaxDataBytes = 40;
            }
        }
        /// <summary>
        /// A baudCode of 0 means "derive it from speed". The device is told first with no reply
        /// expected, and then the host side is changed whatever the transfer result was. A host
        /// failure returns Alarm10, a transfer error returns its own code, and only full success
        /// updates the stored speeds. Every return path disposes the connection.
        /// </summary>
        internal override AlarmCode SetSpeed(DraveFen.SDK.DraveFenIO.INTERFACE_SPEED speed, byte baudCode = 0, byte resetDelay = 0)
        {
            if ((baudCode == 0))
            {
                baudCode = this.GetBaudCode(speed);
            }

            DeviceConnection connection = CommandBuilder.BuildSetSpeed(baudCode, 4);
            this.Transfer(connection, 2, 0, 0);
            if (((this.LastStatus = this.Device.SetBaudRate(Convert.ToUInt32(speed))) != FTDI.FT_STATUS.FT_OK))
            {
                this.ReportError(connection);
                connection.Dispose();
                return AlarmCode.Alarm10;
            }

            if ((this.LastCommError != AlarmCode.Alarm0))
            {
                this.ReportError(connection);
                connection.Dispose();
                return this.LastCommError;
            }

            this.PreviousSpeed = this.CurrentSpeed;
            this.CurrentSpeed = ((int)(speed));
            if ((resetDelay != 0))
            {
                // resetDelay counts 500 ms units. For example, 3 gives 1500 ms, so ResetSpeed is
                // now plus 1.5 s and the one-shot timer fires RestoreSpeed then. The largest
                // value, 255, gives 127500 ms.
                this.ResetSpeed = DateTime.Now.AddMilliseconds(500L * resetDelay);
                System.Timers.Timer e = new System.Timers.Timer(500L * resetDelay);
                e.Elapsed += new System.Timers.ElapsedEventHandler(this.RestoreSpeed);
                e.AutoReset = false;
                e.Enabled = true;
            }
            else
            {
                // DateTime.MinValue marks that no restore is pending.
                this.ResetSpeed = DateTime.MinValue;
            }

            connection.Dispose();
            return AlarmCode.Alarm0;
        }
        /// <summary>
        /// Swaps only the CurrentSpeed and PreviousSpeed fields. No baud rate is sent to the chip
        /// or the device here, so the swapped value takes effect at the next Connect, Verify or
        /// SetSpeed.
        /// </summary>
        internal void RestoreSpeed(object sender, System.EventArgs e)
        {
            int num = this.CurrentSpeed;
            int num2 = this.PreviousSpeed;
            try
            {
                this.CurrentSpeed = num2;
                this.PreviousSpeed = num;
            }
            catch
            {
                this.LastCommError = AlarmCode.Alarm13;
            }
        }
        /// <summary>
        /// Runs its body at most once. When disposing, the handle is dropped without closing it, so
        /// callers close first; a call from the finalizer leaves Device alone.
        /// </summary>
        protected override void DisposeCore(bool disposing)
        {
            if ((this.Disposed == false))
            {
                if ((disposing && (this.Device != null)))
                {
                    this.Device = null;
                }
                this.Disposed = true;
            }
        }
        ~FtdiInterface()
        {
            this.DisposeCore(false);
        }
    }
}
