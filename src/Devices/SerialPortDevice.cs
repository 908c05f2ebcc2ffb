/*
 * Wraps a serial port as a device link that exchanges command frames and records the outcome of
 * each step in LastCommError instead of throwing. Open claims the port name through ByteConverter,
 * opens the port and can probe it with two text commands; Close releases that claim. Connect,
 * ReadData, Verify, ExchangeFrame and SetSpeed all send their DeviceConnection frames through
 * Transfer, which clears the error state and passes the frame and the port to
 * DeviceConnection.SendCommand. SetSpeed can start a one-shot timer that calls RestoreSpeed later
 * to swap CurrentSpeed and PreviousSpeed back.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Timers;

namespace Devices
{
    internal class SerialPortDevice : SerialDeviceBase
    {
        private string portName;
        private uint replyDelay;
        /// <summary>
        /// Set to true by Connect only when byte 8 of the LED-mode reply equals 1.
        /// </summary>
        private bool voltsOK;
        protected internal SerialPort Port;

        /// <summary>
        /// Resets the inherited state first, then builds the port at 9600 baud, no parity, 8 data
        /// bits and two stop bits. The port is created here but not opened, so Open must run before
        /// any transfer.
        /// </summary>
        internal SerialPortDevice(string portName, ushort portIndex = 0)
        {
            ResetState();
            PortIndex = portIndex;
            PortName = portName;
            ReplyDelay = 0;
            VoltsOK = false;
            // 9600 is only the starting rate: Connect and Verify switch Port.BaudRate to
            // CurrentSpeed whenever the two differ.
            Port = new SerialPort(PortName, 9600, Parity.None, 8, StopBits.Two);
            Port.DtrEnable = true;
            Port.RtsEnable = true;
            Port.ReadTimeout = 4000;
            Port.WriteTimeout = 4000;
            Port.DiscardNull = false;
            Port.ReadBufferSize = 32768;
        }

        protected internal string PortName
        {
            get
            {
                return portName;
            }
            set
            {
                portName = value;
            }
        }

        protected internal uint ReplyDelay
        {
            get
            {
                return replyDelay;
            }
            set
            {
                replyDelay = value;
            }
        }

        protected internal bool VoltsOK
        {
            get
            {
                return voltsOK;
            }
            set
            {
                voltsOK = value;
            }
        }

        /// <summary>
        /// Results come back through LastCommError: Alarm0 on success, Alarm3 if the port was
        /// already open or an AccessViolationException occurred, Alarm2 if the port never reports
        /// open, Alarm4 if a probe reply contains the marker text, and Alarm1 for any other
        /// exception.
        /// </summary>
        internal override void Open(bool checkDevice = false)
        {
            try
            {
                ByteConverter.ClaimPort(PortName);
                ushort attempts = 0;
                LastCommError = AlarmCode.Alarm0;
                //check the com port is ok
                if (!Port.IsOpen)
                {
                    //give the com port some time to close (or clear) before we open it again
                    Thread.Sleep(10);
                    Port.Open();
                    //if we can't open it, wait for 500 ms and if that doesn't work, close the port and return failure
                    while (!Port.IsOpen)
                    {
                        Thread.Sleep(10);
                        attempts++;
                        // The loop polls every 10 ms and gives up on the 51st poll, about half a
                        // second, after closing and disposing Port.
                        if (attempts > 50)
                        {
                            Port.Close();
                            Port.Dispose();
                            LastCommError = AlarmCode.Alarm2;
                            return;
                        }
                    }
                    PortOpened = DateTime.Now;
                }
                else
                {
                    LastCommError = AlarmCode.Alarm3;
                    return;
                }
                // Pauses 40 ms after a successful open before any probe is written.
                Thread.Sleep(40);
                attempts = 0;
                try
                {
                    //check we are connected to a device
                    if (checkDevice)
                    {
                        // The two commands are sent in order, each followed by Port.NewLine. The
                        // reply buffer is cleared for each command and then filled for up to 50
                        // polls of 20 ms, about one second. If the marker text shows up, Open
                        // stops with Alarm4; otherwise LastCommError stays Alarm0.
                        string[] commands = { ResourceStrings.GetString(2768), ResourceStrings.GetString(2773) };
                        string str_data = "";
                        foreach (string command in commands)
                        {
                            Port.Write(command + Port.NewLine);
                            str_data = "";
                            for (int i = 0, loopTo = 50; i < loopTo; i++)
                            {
                                Thread.Sleep(20);
                                str_data += Port.ReadExisting();
                                if (str_data.IndexOf(ResourceStrings.GetString(2782)) >= 0)
                                {
                                    LastCommError = AlarmCode.Alarm4;
                                    return;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // An exception during the probe is recorded as Alarm2, and the port stays
                    // open.
                    LastCommError = AlarmCode.Alarm2;
                }
            }
            catch (AccessViolationException)
            {
                LastCommError = AlarmCode.Alarm3;
                Port.Dispose();
                return;
            }
            catch (Exception ex)
            {
                // Keeps the full exception text, then tries to flush and close the port. Any error
                // during this cleanup is swallowed, so Alarm1 stays the recorded outcome.
                ErrorDetails = ex.ToString();
                LastCommError = AlarmCode.Alarm1;
                try
                {
                    Thread.Sleep(20);
                    if (Port.IsOpen)
                    {
                        Port.DiscardInBuffer();
                        Port.DiscardOutBuffer();
                        Thread.Sleep(20);
                        Port.Close();
                    }
                    Thread.Sleep(20);
                    Port.Dispose();
                }
                catch
                {
                }
            }
        }

        internal override void Close()
        {
            // Releases the name claim first. The port is closed, checked again after 20 ms, and
            // closed a second time if it still reports open.
            ByteConverter.ReleasePort(PortName);
            //close the port
            if (Port.IsOpen)
            {
                Port.Close();
            }
            Thread.Sleep(20);
            if (Port.IsOpen)
            {
                Port.Close();
                Thread.Sleep(20);
            }
        }

        internal override void ForceClose()
        {
            // IsOpen checks Port for null, so after this call it reports false.
            Port.Dispose();
            Port = null;
        }

        /// <summary>
        /// Returns 0 on success and 1 on failure, with LastCommError holding the reason. It sends
        /// the LED-mode frame and expects a 15-byte reply, whose byte at index 8 must be 1; any
        /// other value gives Alarm9. On success, ParseInterfaceInfo fills info from the reply.
        /// </summary>
        internal override int Connect(DraveFen.SDK.DraveFenIO.InterfaceInfo info, ushort retries = 2)
        {
            DeviceConnection connection;
            connection = CommandBuilder.BuildSetLedMode(LEDMode);

            try
            {
                if (!Port.IsOpen)
                {
                    LastCommError = AlarmCode.Alarm5;
                    return 1;
                }
                if (Port.BaudRate != CurrentSpeed)
                    Port.BaudRate = Convert.ToInt32(CurrentSpeed);
                Transfer(connection, retries, 15);
                if (LastCommError != AlarmCode.Alarm0)
                {
                    connection.Dispose();
                    return 1;
                }
                responseData = connection.response;
                if (connection.response[8] == 1)
                    VoltsOK = true;
                else
                {
                    LastCommError = AlarmCode.Alarm9;
                    connection.Dispose();
                    return 1;
                }
                ParseInterfaceInfo(info, connection);
                connection.Dispose();
            }
            catch
            {
                LastCommError = AlarmCode.Alarm1;
                connection.Dispose();
                return 1;
            }
            return 0;
        }

        internal override void Transmit(DraveFen.SDK.DraveFenIO.RawItem item)
        {
            base.Transmit(item);
        }

        /// <summary>
        /// Sends a read-status frame carrying the alarm byte, expecting 23 reply bytes with flag
        /// 107. The reply is copied into a new array before the connection is disposed. It returns
        /// an empty array if the port is closed or an exception occurs. A failed transfer that does
        /// not throw still returns whatever response holds, so callers should check LastCommError.
        /// </summary>
        internal override byte[] ReadData(byte alarm = 0, ushort retries = 2)
        {
            DeviceConnection connection;
            connection = CommandBuilder.BuildReadStatus(alarm);
            try
            {
                if (!Port.IsOpen)
                {
                    LastCommError = AlarmCode.Alarm5;
                    return new byte[0];
                }
                Transfer(connection, retries, 23, Convert.ToByte(107));
                var output = new List<byte>(connection.response.Count);
                output.AddRange(connection.response);

                connection.Dispose();
                return output.ToArray();
            }
            catch
            {
                LastCommError = AlarmCode.Alarm1;
                connection.Dispose();
                return new byte[0];
            }
        }

        internal override bool IsConnectable()
        {
            //can test for response from a port, but not from a device
            return true;
        }

        internal override bool IsOpen()
        {
            return Port != null && Port.IsOpen;
        }

        /// <summary>
        /// The caller owns the connection, and it is not disposed here. Every path returns
        /// connection.response, so only LastCommError tells success from failure.
        /// </summary>
        internal override List<byte> ExchangeFrame(DeviceConnection connection, uint replyLength, ushort retries, byte flags = 0)
        {
            try
            {
                if (!Port.IsOpen)
                {
                    LastCommError = AlarmCode.Alarm5;
                    return connection.response;
                }
                Transfer(connection, retries, replyLength, flags);
                return connection.response;
            }
            catch
            {
                LastCommError = AlarmCode.Alarm1;
                return connection.response;
            }
        }

        /// <summary>
        /// Makes a single attempt and returns true only when Transfer leaves Alarm0.
        /// </summary>
        internal override bool Verify()
        {
            DeviceConnection connection;
            connection = CommandBuilder.BuildSetLedMode(LEDMode);
            try
            {
                //attempt communications
                if (Port.BaudRate != CurrentSpeed)
                    Port.BaudRate = Convert.ToInt32(CurrentSpeed);
                Transfer(connection, 1, 15);
                connection.Dispose();
                return LastCommError == AlarmCode.Alarm0;
            }
            catch
            {
                LastCommError = AlarmCode.Alarm1;
                connection.Dispose();
                return false;
            }
        }

        internal override void Transfer(DeviceConnection connection, ushort retries, uint replyLength = 0, byte flags = 0)
        {
            // Clearing the error state first stops an earlier failure from carrying over; the
            // result of SendCommand then becomes the new LastCommError.
            LastCommError = AlarmCode.Alarm0;
            ErrorDetails = string.Empty;
            LastCommError = connection.SendCommand(connection, retries, DraveFen.SDK.DraveFenIO.INTERFACE_TYPE.SERIALRS232, replyLength, null, Port,"",flags);
        }

        /// <summary>
        /// A baudCode of 0 means the code is derived from speed. The device is told the new rate
        /// first, and only if its 12-byte reply starts with FrameStart, 'w' and 7 does the host
        /// port switch. A wrong header returns Alarm14 with the port rate unchanged. This method
        /// returns its alarm rather than storing it.
        /// </summary>
        internal override AlarmCode SetSpeed(DraveFen.SDK.DraveFenIO.INTERFACE_SPEED speed, byte baudCode = 0, byte duration = 0)
        {
            if (baudCode == 0)
                baudCode = GetBaudCode(speed);
            DeviceConnection connection;
            connection = CommandBuilder.BuildSetSpeed(baudCode, duration);
            try
            {
                //first set the logger speed
                Transfer(connection, 2, 12);
                var output = new List<byte>(connection.response.Count);
                output.AddRange(connection.response);
                connection.Dispose();

                // A reply shorter than three bytes throws here, and the catch turns that into
                // Alarm13.
                if (output[0] != DeviceConnection.FrameStart || output[1] != 'w' || output[2] != 7)
                    return AlarmCode.Alarm14;
                Port.BaudRate = Convert.ToInt32(speed);
                PreviousSpeed = CurrentSpeed;
                CurrentSpeed = (int)speed;
                Thread.Sleep(20);
            }
            catch
            {
                connection.Dispose();
                return AlarmCode.Alarm13;
            }

            if (duration != 0)
            {
                // duration counts half-seconds, so a duration of 4 gives 2000 ms; the largest
                // byte, 255, gives 127500 ms. ResetSpeed records when the restore is due.
                ResetSpeed = DateTime.Now.AddMilliseconds((double)(duration * 500));
                //need to check what the current speed is as well so we can put it back to this after a while
                System.Timers.Timer resetTimer;
                resetTimer = new System.Timers.Timer(duration * 500);
                // With AutoReset off, the timer fires once, on a thread-pool thread.
                resetTimer.Elapsed += RestoreSpeed;
                resetTimer.AutoReset = false;
                resetTimer.Enabled = true;
            }
            else
            {
                // MinValue marks that no restore is pending.
                ResetSpeed = DateTime.MinValue;
            }
            return AlarmCode.Alarm0;
        }

        /// <summary>
        /// Swaps the two speeds on the host side only, and sends no frame to the device. For
        /// example, with CurrentSpeed 115200 and PreviousSpeed 9600, the port goes to 9600,
        /// CurrentSpeed becomes 9600 and PreviousSpeed becomes 115200. If setting the rate fails,
        /// the speeds stay as they were and Alarm13 is recorded.
        /// </summary>
        internal void RestoreSpeed(object sender, EventArgs e)
        {
            int currentSpeed = CurrentSpeed;
            int previousSpeed = PreviousSpeed;
            try
            {
                Port.BaudRate = Convert.ToInt32(previousSpeed);
                CurrentSpeed = previousSpeed;
                PreviousSpeed = currentSpeed;
            }
            catch
            {
                LastCommError = AlarmCode.Alarm13;
            }
            Thread.Sleep(20);
        }

        /// <summary>
        /// The Disposed flag makes repeat calls do nothing. Port is disposed and cleared only when
        /// disposing is true.
        /// </summary>
        protected override void DisposeCore(bool disposing)
        {
            if (!Disposed)
            {
                if (disposing)
                {
                    if (Port != null)
                    {
                        Port.Dispose();
                        Port = null;
                    }
                }
                this.Disposed = true;
            }
        }
    }
}
