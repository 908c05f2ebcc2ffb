/*
 * Holds the state of one handle to a logger device or a loaded file. It opens a comms port, checks
 * access and reconnects before operations, reads device internals and queues or submits digital
 * signatures. OpenPort picks a channel class by port type, opens and connects it, and stores it in
 * Channel. CheckAccess and ReadDevice then work through that same Channel and the shared Interface
 * record. Signatures are submitted through UserServer against FilePath, or only kept in Signatures
 * when just a pending path is set. Most methods write ErrorCode on the base object as well as
 * returning it, so callers can read the last result from either place.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;
using System.Threading;

using System.Timers;
using Devices;
using System.IO;
using Microsoft.Win32;

namespace DraveFen.SDK.DraveFenIO
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class DraveFenHandle : BaseObject, IDisposable
    {
        #region Fields

        /// <summary>
        /// InitializeState sets this to zero; the constructor then assigns it from the shared
        /// counter, so the constructor must keep that order.
        /// </summary>
        private int handleId;
        private bool hasFile;
        private DateTime lastSelectionTime;
        private string connectedProductKey;
        /// <summary>
        /// Set by SetPendingFilePath; while FilePath is empty, a non-empty value lets AddSignature
        /// accept a signature into Signatures without submitting it.
        /// </summary>
        private string pendingFilePath;
        private ushort selectionFlags;
        private uint deviceTypeCode;
        private bool firmwareParsed;
        private bool dataLoaded;
        /// <summary>
        /// Starts as Celsius in InitializeState and is read through CurrentScale, for example by
        /// ReadProductInfo.
        /// </summary>
        private SENSOR_SCALE SensorScale;
        internal DateTime SelectionStartTime;
        internal DateTime SelectionEndTime;
        public bool Disposed;
        /// <summary>
        /// Exposed as Locked. OpenPort sets it on entry and clears it on success or on an
        /// unsupported port type; its comm-error returns do not clear it here.
        /// </summary>
        internal bool CommErrorPending;
        internal ProductInfo Product;
        internal InterfaceInfo Interface;
        internal FirmwareProfile FirmwareInfo;
        internal List<DigitalSignature> Signatures;
        internal List<ProductSensor> Sensors;
        internal StatisticsCalculator Protocol;
        internal SerialDeviceBase Channel;
        internal PortInfo PortDetails;
        internal CalibrationReaderBase Device;
        internal List<byte> HeaderBytes;
        internal RawItem RawItemData;
        internal byte[] DataBlock;
        /// <summary>
        /// AddSignature sets this to null after adding a signature and before calling
        /// ActivateProduct.
        /// </summary>
        internal byte[] CachedPayload;
        /// <summary>
        /// Static, so one counter is shared by every handle in the process.
        /// </summary>
        private static int instanceCount;
        /// <summary>
        /// Created with the object; InitializeState wires its Elapsed event and leaves it disabled.
        /// </summary>
        internal System.Timers.Timer PollTimer = new System.Timers.Timer();

        #endregion

        #region Public Constructors

        /// <summary>Public DraveFenHandle constructor.</summary>
        public DraveFenHandle()
        {
            InitializeState();
            // The culture change applies to the whole calling thread, not only this object, so
            // later number and date formatting on that thread ignores the user's locale.
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            // The atomic increment keeps IDs distinct when handles are built on several threads:
            // the first handle gets 1, the second 2, and so on.
            this.handleId = Interlocked.Increment(ref instanceCount);
        }

        #endregion

        #region Public Properties

        /// <summary>Identifier of this handle.</summary>
        public int HandleID
        {
            get { return handleId; }
            private set { handleId = value; }
        }

        /// <summary>True if the handle holds data loaded from a file.</summary>
        public bool HasFile
        {
            get { return hasFile; }
        }

        /// <summary>True while the port is being opened.</summary>
        public bool Locked
        {
            // Reports CommErrorPending, which is true while OpenPort is running.
            get { return CommErrorPending; }
        }

        /// <summary>Path of the current file.</summary>
        public string FilePath
        {
            // Returns connectedProductKey, which AddSignature treats as the path of the current
            // file.
            get { return connectedProductKey; }
        }

        /// <summary>Start of the current selection.</summary>
        public DateTime SelectionStart
        {
            get { return SelectionStartTime; }
        }

        /// <summary>End of the current selection.</summary>
        public DateTime SelectionEnd
        {
            get { return SelectionEndTime; }
        }

        /// <summary>Flags of the current selection.</summary>
        public ushort SelectionFlags
        {
            get { return selectionFlags; }
        }

        /// <summary>Flags of the current file.</summary>
        public uint FileFlags
        {
            get { return deviceTypeCode; }
        }

        /// <summary>True if the firmware is valid.</summary>
        public bool ValidFirmware
        {
            get { return firmwareParsed; }
        }

        /// <summary>Current sensor scale.</summary>
        public SENSOR_SCALE CurrentScale
        {
            get { return SensorScale; }
        }

        /// <summary>
        /// OpenPort stamps this with DateTime.Now each time it starts opening a port.
        /// </summary>
        internal DateTime LastReadTime
        {
            get { return lastSelectionTime; }
            set { lastSelectionTime = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>Initializes the internal properties and variables of the object.</summary>
        private void InitializeState()
        {
            this.ErrorCode = ERROR_CODES.SUCCESS;
            this.ErrorDetails = string.Empty;
            this.IgnoreUserExit = false;
            this.IsFeedback = false;
            this.Feedback = new FeedBack();
            this.hasFile = false;
            this.CommErrorPending = false;
            this.connectedProductKey = string.Empty;
            this.pendingFilePath = string.Empty;
            // DateTime.MinValue stands for "no selection"; AddSignature uses the same value to
            // mean an unset signature timestamp.
            this.SelectionStartTime = DateTime.MinValue;
            this.SelectionEndTime = DateTime.MinValue;
            this.selectionFlags = 0;
            this.deviceTypeCode = 0;
            this.Disposed = false;
            this.firmwareParsed = false;
            this.dataLoaded = false;
            this.SensorScale = SENSOR_SCALE.CELSIUS;
            this.Product = new ProductInfo();
            this.Interface = new InterfaceInfo();
            // Stays null until set elsewhere; ReadDevice reads FirmwareInfo on its older-firmware
            // branch, so it is expected to be filled by then.
            this.FirmwareInfo = null;
            this.Signatures = new List<DigitalSignature>();
            this.Sensors = new List<ProductSensor>();
            this.HeaderBytes = new List<byte>();
            this.RawItemData = new RawItem();
            // AutoReset false makes the timer fire OnDeviceReadComplete once per start rather than
            // repeatedly.
            this.PollTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnDeviceReadComplete);
            this.PollTimer.AutoReset = false;
            this.PollTimer.Enabled = false;
            handleId = 0;
            // SystemEvents.TimeChanged is a static event, so it keeps a reference to this handle
            // for as long as the subscription stays.
            SystemEvents.TimeChanged += new EventHandler(timeChange_EventHandler);
        }

        /// <summary>Reads the product information using the current scale.</summary>
        /// <returns>
        /// ERROR_CODES.SUCCESS if successful
        /// any other code if unsuccessful (see ERROR_CODES.*)
        /// </returns>
        private ERROR_CODES ReadProductInfo()
        {
            ProductInfo pi = new ProductInfo();
            // A fresh ProductInfo is passed by ref with the current scale; only the resulting code
            // is kept and returned.
            ErrorCode = ReadProductInfoLogged(ref pi, this.CurrentScale, false);
            return ErrorCode;
        }

        /// <summary>Adds a digital signature to the current file.</summary>
        /// <param name="signature">Digital signature to add</param>
        /// <returns></returns>
        internal ERROR_CODES AddSignature(DigitalSignature signature)
        {
            // The logon check applies only when the session requires logon; otherwise a signature
            // is accepted without a logged-on user.
            if (UserSession.Instance.RequiredLogOn)
            {
                if (!UserSession.Instance.LoggedOn)
                {
                    ErrorCode = ERROR_CODES.USER_NOT_LOGGEDON;
                    return ErrorCode;
                }
            }
            // Each nested test must pass to reach the file checks. Any failure, such as a UserID
            // of 0 or an empty Issuer, falls through to INVALID_SIGNATURE at the end.
            if (signature.SignatureFlags > 0)
            {
                if (signature.UserID > 0)
                {
                    if (signature.UserName.Length > 0)
                    {
                        if (signature.Issuer.Length > 0 && signature.Signature.Length > 0)
                        {
                            if (signature.TimeStamp != DateTime.MinValue)
                            {
                                // With a current file, the signature is added and the cache is
                                // cleared. The product is then activated, and the signature is
                                // submitted under ChannelInfo, or SerialNumber when ChannelInfo is
                                // empty, with the activation result passed as the last argument.
                                if (FilePath != string.Empty)
                                {
                                    Signatures.Add(signature);
                                    this.CachedPayload = null;
                                    ErrorCode = ActivateProduct(FilePath);
                                    ERROR_CODES wsec = UserServer.SubmitSignature(signature, FilePath, (this.Product.ChannelInfo != string.Empty) ? this.Product.ChannelInfo : this.Product.SerialNumber, this.Product.UserInfo, (ErrorCode == ERROR_CODES.SUCCESS));
                                    // An activation failure wins over the submission result. The
                                    // server's code is returned only when activation succeeded.
                                    if (ErrorCode == ERROR_CODES.SUCCESS)
                                    {
                                        ErrorCode = wsec;
                                    }
                                    return ErrorCode;
                                }
                                else if (pendingFilePath != string.Empty)
                                {
                                    // With only a pending path, the signature is just held in the
                                    // list and nothing is submitted.
                                    Signatures.Add(signature);
                                    ErrorCode = ERROR_CODES.SUCCESS;
                                    return ErrorCode;
                                }
                                else
                                {
                                    // With neither a current nor a pending path, the signature is
                                    // not added at all.
                                    ErrorCode = ERROR_CODES.ACCESS_FILE;
                                    ErrorDetails = "VerifyFile (No file available)";
                                    return ErrorCode;
                                }
                            }
                        }
                    }
                }
            }
            ErrorCode = ERROR_CODES.INVALID_SIGNATURE;
            return ErrorCode;
        }

        /// <summary>Submits a digital signature for the given file.</summary>
        /// <param name="filename">Name of the file</param>
        /// <param name="signature">Digital signature to submit</param>
        /// <param name="useAuthentication"></param>
        /// <returns></returns>
        internal ERROR_CODES AddSignatureFromPath(string filename, DigitalSignature signature, bool useAuthentication)
        {
            // Names shorter than four characters, such as "a.b", are rejected without touching
            // ErrorCode.
            if (filename.Length < 4)
            {

                return ERROR_CODES.ACCESS_FILE;
            }
            // Uses the same identifier fallback as AddSignature. Here the caller's
            // useAuthentication flag takes the place of the activation result.
            ErrorCode = UserServer.SubmitSignature(signature, filename, (this.Product.ChannelInfo != string.Empty) ? this.Product.ChannelInfo : this.Product.SerialNumber, this.Product.UserInfo, useAuthentication);
            return ErrorCode;
        }


        internal ERROR_CODES SetPendingFilePath(string identifier)
        {
            // Applies the same four-character minimum as AddSignatureFromPath; a rejected
            // identifier leaves any earlier pending path in place.
            if (identifier.Length < 4)
            {

                return ERROR_CODES.ACCESS_FILE;
            }
            pendingFilePath = identifier;
            return ERROR_CODES.SUCCESS;
        }

        /// <summary>Opens a comms port.</summary>
        /// <param name="pi">Port to open.</param>
        /// <returns></returns>
        internal ERROR_CODES OpenPort(PortInfo pi)
        {
            CommErrorPending = true;
            LastReadTime = DateTime.Now;
            PortDetails = pi;
            // Serial and Bluetooth ports both use SerialPortDevice and differ only in the recorded
            // interface type. USB uses FtdiInterface and records its device name as the interface
            // serial number.
            if (pi.PortType == COMMPORT_TYPE.SERIAL)
            {
                SerialPortDevice sp = new SerialPortDevice(pi.Description, Convert.ToUInt16(pi.PortIndex));
                Channel = sp;
                Interface.DeviceType = INTERFACE_TYPE.SERIALRS232;
            }
            else if (pi.PortType == COMMPORT_TYPE.USB)
            {
                FtdiInterface uiUsb = new FtdiInterface(pi, 0);
                Channel = uiUsb;
                Interface.DeviceType = INTERFACE_TYPE.USB;
                Interface.SerialNumber = uiUsb.GetDeviceName();
            }
            else if (pi.PortType == COMMPORT_TYPE.BLUETOOTH)
            {
                SerialPortDevice csb = new SerialPortDevice(pi.Description, Convert.ToUInt16(pi.PortIndex));
                Channel = csb;
                Interface.DeviceType = INTERFACE_TYPE.BLUETOOTH;
            }
            else if (pi.PortType == COMMPORT_TYPE.HID)
            {
                UsbLoggerDevice hid = new UsbLoggerDevice(pi, false);
                Channel = hid;
                Interface.DeviceType = INTERFACE_TYPE.HID;
            }
            else
            {
                // On an unsupported port type Channel keeps whatever it held before, and nothing
                // is opened.
                Interface.DeviceType = INTERFACE_TYPE.UNDEFINED;
                CommErrorPending = false;
                ErrorCode = ERROR_CODES.UNSUPPORTED_COMMS;
                return ErrorCode;
            }
            // Alarm0 means no error. The open is checked before Connect, so a port that fails to
            // open is never connected.
            Channel.Open(false);
            if (Channel.LastCommError != AlarmCode.Alarm0)
            {
                RecordCommError();
                ErrorCode = MapCommError(Channel.LastCommError);
                return ErrorCode;
            }
            // Connect fills the shared Interface record, whose status flags CheckAccess later
            // tests.
            int bs = Channel.Connect(Interface, 2);
            if (Channel.LastCommError != AlarmCode.Alarm0)
            {
                RecordCommError();
                ErrorCode = MapCommError(Channel.LastCommError);
                return ErrorCode;
            }
            CommErrorPending = false;
            return ERROR_CODES.SUCCESS;
        }

        /// <summary>Returns an error for insufficienct authority to perform an operation.</summary>
        /// <param name="authority"></param>
        /// <returns></returns>
        private ERROR_CODES AuthorityDenied(AUTHORITY_FLAGS authority)
        {
            ErrorCode = ERROR_CODES.AUTHORISATION_FAILED;
            ErrorDetails = "You do not have authority to " + authority;
            return ErrorCode;
        }


        /// <summary>Translates communications API errors to SDK errors.</summary>
        /// <param name="commStatus"></param>
        /// <returns></returns>
        internal ERROR_CODES MapCommError(AlarmCode commStatus)
        {
            // Only two alarms have dedicated SDK codes. Every other value, Alarm0 included, maps
            // to COMMS_ERROR, so this is meant for use after an error has been seen.
            if (commStatus == AlarmCode.Alarm20)
            {
                return ERROR_CODES.HID_BOOTLOADER_MODE;
            }
            if (commStatus == AlarmCode.Alarm21)
            {
                return ERROR_CODES.NONRESPONSIVE_USB_RECYCLE;
            }

            return ERROR_CODES.COMMS_ERROR;
        }

        /// <summary>Checks the user's authority and the comms status.</summary>
        /// <param name="isWizard"></param>
        /// <returns></returns>
        private ERROR_CODES CheckAccess(bool isWizard = false)
        {
            // The single & evaluates both operands but gives the same result as &&. A logged-on
            // user with no file needs DOWNLOAD authority, and a user who is not logged on skips
            // both authority checks.
            if (UserSession.Instance.LoggedOn & HasFile == false)
            {
                if (!UserSession.Instance.Authority.HasFlag(AUTHORITY_FLAGS.DOWNLOAD))
                {
                    return AuthorityDenied(AUTHORITY_FLAGS.DOWNLOAD);
                }
            }
            // DOWNLOAD is checked first, so a user lacking both rights for a wizard is told about
            // DOWNLOAD.
            if (UserSession.Instance.LoggedOn && !HasFile && isWizard)
            {
                if (!UserSession.Instance.Authority.HasFlag(AUTHORITY_FLAGS.CONFIGURE))
                {
                    return AuthorityDenied(AUTHORITY_FLAGS.CONFIGURE);
                }
            }
            if (Channel != null && !Channel.Disposed)
            {
                // Clearing the channel's last error first means the checks below see only the
                // result of this reconnect.
                Channel.LastCommError = AlarmCode.Alarm0;
                Channel.ErrorDetails = string.Empty;

                // With no device object yet, the loaded-data flag is dropped and a full reconnect
                // is checked for comm errors and for the PRESENT status.
                if (this.Device == null)
                {
                    dataLoaded = false;
                    Channel.Connect(Interface, 2);
                    if (Channel.LastCommError != AlarmCode.Alarm0)
                    {
                        RecordCommError();
                        ErrorCode = MapCommError(Channel.LastCommError);
                        return ErrorCode;
                    }
                    if (!Interface.StatusFlags.HasFlag(INTERFACE_STATUS.PRESENT))
                    {
                        return ResetState();
                    }
                }
                else if (!this.Device.FromFile)
                {
                    // For a live device only the PRESENT flag is tested after reconnecting; a
                    // device read from a file is not reconnected at all.
                    int bs = Channel.Connect(Interface, 2);
                    if (!Interface.StatusFlags.HasFlag(INTERFACE_STATUS.PRESENT))
                    {
                        return ResetState();
                    }
                }
            }
            else
            {
                // A missing or disposed channel is handled the same way as an absent interface.
                return ResetState();
            }
            return ERROR_CODES.SUCCESS;
        }

        /// <summary>Gets unit internals.</summary>
        /// <param name="pInfo"></param>
        /// <returns></returns>
        internal ERROR_CODES ReadDevice(ref CalibrationReaderBase pInfo)
        {
            // The status block is read first because the firmware number and revision in it choose
            // every later read.
            byte[] r176 = Channel.ReadData(0, 2);
            if (Channel.LastCommError != AlarmCode.Alarm0 || r176 == null)
            {
                RecordCommError();
                ErrorCode = MapCommError(Channel.LastCommError);
                return ErrorCode;
            }
            // Chips other than ParityMark return a longer block, of which only a slice is passed
            // to DeviceStatus.
            if (Channel.ChipID != ParityMode.ParityMark)
            {

                r176 = ArrayExtensions.Slice<byte>(r176, 4, 21);
            }
            else
            {
                if (r176.Length < 58)
                {
                    ErrorCode = ERROR_CODES.COMMS_ERROR;
                    ErrorDetails = AlarmCode.Alarm7.ToString();
                }
            }
            DeviceStatus pd = new DeviceStatus(r176);
            bool supported = false;
            // FirmwareProfile clears supported when it does not recognise the firmware and revision
            // pair. The flag starts false, so any firmware the profile does not match is rejected.
            FirmwareProfile fv = new FirmwareProfile(pd.Firmware, pd.MajorRev, ref supported, 255);
            if (supported == false)
            {
                ErrorCode = ERROR_CODES.UNSUPPORTED_FIRMWARE;
                return ErrorCode;
            }
            UInt16 pid = pd.ProductID;
            bool rh = false;
            byte ta = 0x00;
            byte sc = 0x00;
            List<byte> tempBytes = new List<byte>();
            // The product ID, scale byte and other options come from a different memory report per
            // firmware range: above 8, from 6 to 8, or older.
            if (pd.Firmware > 8)
            {
                tempBytes = Channel.ReadMemory(fv.ProductReport[0], 6, RegisterIndex.Register1, 17, 2);
                if (ERROR_CODES.SUCCESS != ByteConverter.CheckError(this))
                {
                    return ErrorCode;
                }
                // For firmware above 8 the product ID is byte 0 of the product report and the
                // scale byte is byte 2.
                pid = tempBytes[0];
                sc = tempBytes[2];
            }
            else
            {
                if (pd.Firmware > 5 && pd.Firmware < 9)
                {
                    tempBytes = Channel.ReadMemory(fv.ConfigReport[0], 15, RegisterIndex.Register5, 17, 2);
                    if (ERROR_CODES.SUCCESS != ByteConverter.CheckError(this))
                    {
                        return ErrorCode;
                    }
                    // Addition binds tighter than &, so bytes 12 and 11 form a little-endian word
                    // with its top bit cleared. For example, 0x81 and 0x23 give 0x8123, masked to
                    // 0x0123, which is 291.
                    pid = Convert.ToUInt16((tempBytes[12] << 8) + tempBytes[11] & ~0x8000);
                    sc = tempBytes[2];
                }
                else
                {
                    // Firmware 4 skips the memory read and keeps the status product ID, with ta
                    // and sc at zero and rh false.
                    if (pd.Firmware != 4)
                    {

                        // This address comes from the handle's FirmwareInfo field, not from the
                        // profile fv built above; the alternate report is used when the first
                        // entry is zero.
                        uint code = FirmwareInfo.IdentityReport[0];
                        if (code == 0x0)
                        {
                            code = FirmwareInfo.AltIdentityReport[0];
                        }
                        tempBytes = Channel.ReadMemory(code, 6, RegisterIndex.Register0, 17, 2);

                        if (ERROR_CODES.SUCCESS != ByteConverter.CheckError(this))
                        {
                            return ErrorCode;
                        }

                        // The product ID is replaced only when the new profile lists an identity
                        // report.
                        if (fv.IdentityReport[0] != 0)
                        {
                            pid = ByteConverter.FlipArray(tempBytes[0])[1];
                        }
                        // Firmware 3 and 2 keep the same two values in different bytes; rh is bit
                        // 0x10 of its byte. Other older firmware takes ta from byte 5 and leaves
                        // rh false.
                        if (pd.Firmware == 3)
                        {
                            rh = (tempBytes[3] & 0x10) > 0;
                            ta = tempBytes[5];
                        }
                        else if (pd.Firmware == 2)
                        {
                            ta = tempBytes[3];
                            rh = (tempBytes[4] & 0x10) > 0;
                        }
                        else
                        {
                            ta = tempBytes[5];
                        }
                        sc = tempBytes[2];
                    }
                }
            }

            UInt32 logBufSize = 0;
            logBufSize = pd.LogBufSize;
            // A null result means no device class matches these options; ErrorCode is not set on
            // that path.
            pInfo = CreateDeviceWithOptions(pd.Firmware, pd.MajorRev, pid, ta, logBufSize, sc, rh);
            if (pInfo == null)
            {
                return ERROR_CODES.UNSUPPORTED_DEVICE;
            }
            pInfo.FirmwareVersion = pd.Firmware;
            pInfo.RevisionMajor = pd.MajorRev;
            pInfo.RevisionMinor = pd.MinorRev;
            pInfo.ProductID = pid;
            if (pd.Firmware == 6)
            {
                ByteConverter.DecodeLegacySamplePeriod(ref pInfo);
            }
            // The serial number is read here only for firmware outside 6 to 8.
            if (pd.Firmware < 6 || pd.Firmware > 8)
            {
                // For a five-byte serial report, the first eight characters of the converted
                // serial are kept and byte 4 is appended in decimal. A one-digit value such as 7
                // gets a resource-string prefix, while 42 is appended as "42".
                if (fv.SerialReport[1] == 5)
                {
                    byte[] temp = new byte[5];
                    if (pd.Firmware == 4)
                    {
                        temp = pd.PCBASerial;
                    }
                    else
                    {
                        temp = ReadBlock(fv.SerialReport[0], (byte)fv.SerialReport[1]);
                    }
                    pInfo.SerialNumber = ByteConverter.ConvertSerial(temp, false);
                    string od = Convert.ToInt32(temp[4]).ToString();
                    if (od.Length == 1)
                    {
                        od = ResourceStrings.GetString(3298) + od;
                    }
                    // Substring(0, 8) needs ConvertSerial to return at least eight characters.
                    pInfo.SerialNumber = pInfo.SerialNumber.Substring(0, 8) + od;
                }
                else
                {
                    pInfo.SerialNumber = ByteConverter.ConvertSerial(ReadBlock(fv.SerialReport[0], (byte)fv.SerialReport[1]), false);
                }
            }
            return ERROR_CODES.SUCCESS;
        }

        /// <summary>Cleanups the comms port, regardless of whether it was Serial or USB.</summary>
        internal void RefreshCommPort()
        {
            // The null check lets this run even when no port was ever opened.
            if (Channel != null)
            {
                Channel.ForceClose();
            }
        }

        /// <summary>Port close.</summary>
        internal void StopCommPort()
        {
            // There is no null check here, so a port must have been opened through OpenPort first.
            Channel.Close();
        }

        /// <summary>Inits the DraveFen unit and loads a file.</summary>
        /// <returns></returns>
        internal ERROR_CODES ExecuteCommand(DEVICE_TYPE deviceType, byte[] fileBytes, byte[] reportBytes, byte classification, byte configFlags)
        {
            // The result is stored in ErrorCode as well as returned, in line with the other
            // operations.
            ErrorCode = Connect(deviceType, fileBytes, reportBytes, classification, configFlags);
            return ErrorCode;
        }
        #endregion
    }
}
