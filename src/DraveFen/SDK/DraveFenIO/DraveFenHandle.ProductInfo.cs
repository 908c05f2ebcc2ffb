/*
 * Reads a recorder's identity, serial text, raw memory, SDK memory blocks and password for a
 * DraveFenHandle, either over its Channel or from data already held for a file-backed device.
 * LoadProductInfo is the hub: it reads or reuses the status header, builds FirmwareInfo from the
 * firmware and major revision, refines the product id from firmware-specific memory, and creates
 * Device. FillRawProduct, GetSdkMemory and GetPassword call it whenever Device or Product is not
 * yet usable. The other methods then take layout offsets from FirmwareInfo. Most methods report
 * failure through the shared ErrorCode and ErrorDetails fields as well as their return value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using DraveFen.SDK;
using Devices;

namespace DraveFen.SDK.DraveFenIO
{
    /// <summary>
    /// Stores all variables used by the SDK for communicating and controlling the DraveFen recorders. This class is for use by the SDK only
    /// </summary>
    public partial class DraveFenHandle : BaseObject, IDisposable
    {
        /// <summary>
        /// Fills a_ProdInfo.Version and replaces FirmwareInfo and Device from the status header.
        /// With fastRead set it skips every extra memory read and builds Device from header fields
        /// alone. With suppressNoReadingsErrors false it returns SUCCESS once Device is built; only
        /// when it is true can NO_READINGS come back. Failures before the factory call return early
        /// and leave Device as it was, but UNSUPPORTED_DEVICE is returned after Device has already
        /// been set to null.
        /// </summary>
        internal ERROR_CODES LoadProductInfo(
            ref ProductInfo a_ProdInfo,
            bool fastRead = false,
            bool suppressNoReadingsErrors = false)
        {
            byte[] responseData;
            // The cached HeaderBytes are reused only when dataLoaded is set and at least 17 bytes
            // are held; otherwise the header is read fresh from the channel.
            if (!dataLoaded || HeaderBytes.Count < 17)
            {
                responseData = Channel.ReadData(0, 2);
                // A comm error or null response gets one retry after 500 ms; a second failure
                // records the error and maps the channel's code into ErrorCode.
                if (Channel.LastCommError != 0 || responseData == null)
                {
                    //retry one time
                    Thread.Sleep(500);
                    responseData = Channel.ReadData(0, 2);
                    if (Channel.LastCommError != 0 || responseData == null)
                    {
                        RecordCommError();
                        ErrorCode = MapCommError(Channel.LastCommError);
                        return ErrorCode;
                    }
                }
                // Responses shorter than 21 bytes are rejected even without a channel error, so
                // ErrorCode is mapped from LastCommError as it stands.
                if (responseData.Length < 21)
                {
                    RecordCommError();
                    ErrorCode = MapCommError(Channel.LastCommError);
                    return ErrorCode;
                }
                // Channels whose ChipID is not ParityMark keep only a slice of the response
                // starting at offset 4; ParityMark channels keep the whole response but need at
                // least 58 bytes, else COMMS_ERROR with Alarm7's name as the details.
                if (Channel.ChipID != ParityMode.ParityMark)
                {
                    responseData = ArrayExtensions.Slice<byte>(responseData, 4, 21);
                }
                else if (responseData.Length < 58)
                {
                    ErrorCode = ERROR_CODES.COMMS_ERROR;
                    AlarmCode pkt = AlarmCode.Alarm7;
                    ErrorDetails = pkt.ToString();
                    return ErrorCode;
                }

                // The header cache is replaced only after the response passed these checks, so a
                // failed read leaves the previous bytes in place.
                HeaderBytes.Clear();
                HeaderBytes.AddRange(responseData);
            }
            else
            {
                responseData = HeaderBytes.ToArray();
            }

            bool success = false;
            DeviceStatus ciInfo = new DeviceStatus(responseData);

            // FirmwareInfo is built with 255 as its last argument here; firmware 1 may rebuild it
            // further down with the channel-1 offset instead.
            FirmwareInfo = new FirmwareProfile(ciInfo.Firmware, ciInfo.MajorRev, ref success, 255);

            if (!success)
            {
                ErrorCode = ERROR_CODES.UNSUPPORTED_FIRMWARE;
                return ErrorCode;
            }
            firmwareParsed = true;

            // Version is the firmware, major and minor numbers joined by dots and formatted with
            // the invariant culture, e.g. firmware 9, major 2, minor 15 gives "9.2.15".
            a_ProdInfo.Version = ciInfo.Firmware.ToString(System.Globalization.CultureInfo.InvariantCulture) + ".";
            a_ProdInfo.Version += ciInfo.MajorRev.ToString(System.Globalization.CultureInfo.InvariantCulture) + ".";
            a_ProdInfo.Version += ciInfo.MinorRev.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // Starts from the header's product id; the branches below may overwrite it from device
            // memory.
            ushort productID = ciInfo.ProductID;

            // These stay at zero and false unless the generic information-section branch below
            // sets them, so every fastRead call leaves them at zero and false.
            byte ch1Offset = 0;
            byte ch2Offset = 0;
            bool pisChannelSelected = false;
            List<byte> chInfo = new List<byte>();

            if (!fastRead)
            {
                // The channel's own FirmwareVersion selects the branch first; only channels not at
                // version 5 look at the device firmware numbers.
                if (Channel.FirmwareVersion == 5)
                {
                    // On hosts whose OS major version is below 6 the code waits 1200 ms and then
                    // polls the header up to six times, 300 ms apart, stopping at the first read
                    // without a comm error; the data read is not used and a final failure does not
                    // stop the method.
                    if (Environment.OSVersion.Version.Major < 6)
                    {
                        int retries = 6;
                        Thread.Sleep(1200);
                        while (retries > 0)
                        {
                            byte[] retData = Channel.ReadData(0, 2);
                            if (Channel.LastCommError == 0)
                            {
                                retries = 0;
                            }
                            else
                            {
                                retries--;
                                Thread.Sleep(300);
                            }
                        }
                    }
                    // Device firmware 4 on this channel keeps the header product id; every other
                    // firmware reads the channel information section.
                    if (ciInfo.Firmware != 4)
                    {

                    chInfo = Channel
                            .ReadMemory(
                            FirmwareInfo.ChannelInfoSection[0],
                            15,
                            RegisterIndex.Register5,
                            17,
                            2);
                        if (ByteConverter.GetErrorCode(this) != 0)
                        {
                            return ErrorCode;
                        }
                        // Bytes 12 and 11 form a big-endian word, and the mask clears bit 15
                        // because + binds tighter than &; e.g. 0x81 and 0x23 give 0x8123, masked
                        // to 0x0123, so product id 291.
                        productID = Convert.ToUInt16((chInfo[12] << 8) + chInfo[11] & 0xffff7fff);
                    }
                }
                else
                {
                    // Firmware 9 to 11 read six bytes at LPAddr and use the first byte as the
                    // product id.
                    if (ciInfo.Firmware > 8 && ciInfo.Firmware < 12)
                    {
                        chInfo = Channel
                        .ReadMemory(
                        FirmwareInfo.LPAddr[0],
                        6,
                        RegisterIndex.Register1,
                        17,
                        2);
                        if (ByteConverter.GetErrorCode(this) != 0)
                        {
                            return ErrorCode;
                        }
                        productID = chInfo[0];
                    }
                    else if (ciInfo.Firmware == 12)
                    {
                        uint addr = FirmwareInfo.ExtendedInfoSection[0];
                        chInfo = Channel
                        .ReadMemory(
                        addr,
                        5,
                        RegisterIndex.Register0,
                        17,
                        2);

                        if (ByteConverter.GetErrorCode(this) != 0)
                        {
                            return ErrorCode;
                        }

                        // Same bit-15 clearing as for the version 5 channel, using bytes 1 and 2.
                        productID = Convert.ToUInt16((chInfo[2] << 8) + chInfo[1] & 0xffff7fff);

                    }
                    else
                    {
                        // A prior load that set dataLoaded supplies DataBlock in place of a memory
                        // read; otherwise the information section is read, falling back to the
                        // second information section when the first address is zero.
                        if (!dataLoaded)
                        {
                            uint addr = FirmwareInfo.InformationSection[0];

                            if (addr == 0)
                            {
                                addr = FirmwareInfo.InformationSecondSection[0];
                            }

                            chInfo = Channel
                            .ReadMemory(
                            addr,
                            6,
                            RegisterIndex.Register0,
                            17,
                            2);
                        }
                        else
                        {
                            chInfo.Clear();
                            chInfo.AddRange(DataBlock);
                        }

                        if (ByteConverter.GetErrorCode(this) != 0)
                        {
                            return ErrorCode;
                        }

                        // The product id is replaced only when the first information section
                        // exists, using element 1 of the array ByteConverter.ToByteArray returns
                        // for byte 0; reads through the second section keep the header id.
                        if (FirmwareInfo.InformationSection[0] != 0)
                        {
                            productID = ByteConverter.ToByteArray(chInfo[0])[1];
                        }

                        // Firmware 2 takes the channel-1 offset from byte 0 and every other
                        // firmware here from byte 2; the channel-2 offset and the selection flag
                        // are set only for firmware 2 and 3, at different byte positions.
                        ch1Offset = ciInfo.Firmware == 2 ? chInfo[0] : chInfo[2];

                        if (ciInfo.Firmware == 3)
                        {
                            ch2Offset = chInfo[5];
                            // The selection flag is bit 4 (value 16) of the status byte; e.g. 0x14
                            // has that bit set, 0x0F does not.
                            pisChannelSelected = (chInfo[3] & 16) > 0;
                        }
                        else if (ciInfo.Firmware == 2)
                        {
                            ch2Offset = chInfo[3];
                            pisChannelSelected = (chInfo[4] & 16) > 0;
                        }
                    }
                }
            }
            // Clearing dataLoaded makes the next call read the header and information section from
            // the device again instead of using the caches.
            dataLoaded = false;
            if (!fastRead)
            {

                // The full factory call gets the refined product id and channel details; the
                // fastRead path passes only firmware, major revision and log buffer size.
                Device = CreateDeviceWithOptions(
                    ciInfo.Firmware,
                    ciInfo.MajorRev,
                    productID,
                    ch2Offset,
                    ciInfo.LogBufSize,
                    ch1Offset,
                    pisChannelSelected);
            }
            else
            {
                Device = CreateDevice(ciInfo.Firmware, ciInfo.MajorRev, ciInfo.LogBufSize);
            }

            if (Device == null)
            {
                return ERROR_CODES.UNSUPPORTED_DEVICE;
            }

            // The header's version fields and the refined product id are written onto whichever
            // device object the factory returned.
            Device.FirmwareVersion = ciInfo.Firmware;
            Device.RevisionMajor = ciInfo.MajorRev;
            Device.RevisionMinor = ciInfo.MinorRev;
            Device.ProductID = productID;

            // Firmware 6 devices get extra setup through ByteConverter before ApplyFirmwareLimits
            // runs.
            if (Device.FirmwareVersion == 6)
            {
                ByteConverter.InitializeVersion6(ref Device);
            }

            Device.ApplyFirmwareLimits();
            Device.LogBufferSize = ciInfo.LogBufSize;

            // Device keeps the same header array this call parsed, whether it came from the cache,
            // a slice or the whole response.
            Device.HeaderBytes = responseData;

            // The three status bytes are cast straight to their flag enums, so bits with no named
            // member are kept as they are.
            Device.LTStatus = (StatusFlags)ciInfo.LStatus;
            Device.AlertStatus = (DeviceFlags2)ciInfo.AStatus;
            Device.UStatus = (AccessFlags)ciInfo.UStatus;

            if (!fastRead)
            {
                // Only firmware 1 rebuilds FirmwareInfo, and only when the channel-1 offset is 0
                // or 1; ch1Offset stays 0 unless the information-section branch ran.
                if (ciInfo.Firmware == 1)
                {
                    if (ch1Offset < 2)
                    {
                        FirmwareInfo = new FirmwareProfile(ciInfo.Firmware, ciInfo.MajorRev, ref success, ch1Offset);
                    }

                }
            }

            // With the flag false no reading check is made, and success is returned as soon as
            // Device is ready.
            if (!suppressNoReadingsErrors)
            {
                return ERROR_CODES.SUCCESS;
            }

            //check for downloadable data
            if (ciInfo.Firmware == 4)
            {
                if (ciInfo.SStatus == 1 || ciInfo.SStatus == 2 || ciInfo.SStatus == 7 || ciInfo.SStatus == 8)
                {
                    return ERROR_CODES.SUCCESS;
                }
            }
            else if (ciInfo.Firmware >= 9 && ciInfo.Firmware <= 11)
            {
                if (ciInfo.SStatus == 1 || ciInfo.SStatus == 2)
                {
                    return ERROR_CODES.SUCCESS;
                }
            }
            else if (Device.LTStatus.HasFlag(StatusFlags.Connected)
                || Device.LTStatus.HasFlag(StatusFlags.Busy)
                || Device.LTStatus.HasFlag(StatusFlags.Error)
                || Device.LTStatus.HasFlag(StatusFlags.Locked)
                || ciInfo.LogBufPtr > 0)
            {
                return ERROR_CODES.SUCCESS;
            }

            // Other firmware reaches here only when none of Connected, Busy, Error or Locked is
            // set and the log buffer pointer is zero.
            return ERROR_CODES.NO_READINGS;
        }

        /// <summary>
        /// Connects as the given device type with null options and 255 for both trailing arguments,
        /// then hands a fresh ProductInfo to Device.RefreshProductInfo; on a connect failure
        /// a_ProdInfo is left untouched and the connect code is returned.
        /// </summary>
        internal ERROR_CODES ProbeDeviceType(ref ProductInfo a_ProdInfo, DEVICE_TYPE a_eDevice)
        {
            ERROR_CODES errCode = Connect(
                a_eDevice,
                null,
                null,
                255,
                255);

            if (errCode != 0)
                return errCode;

            a_ProdInfo = new ProductInfo();

            Device.RefreshProductInfo(ref a_ProdInfo);

            return errCode;
        }

        /// <summary>
        /// Returns the channel information text, or an empty string on access failure, short reads,
        /// an unrecognised firmware profile, too little cached data or any exception. Without a
        /// Device it parses a freshly read header; with one it cuts the section out of
        /// Device.RawData using FirmwareInfo's offset and length.
        /// </summary>
        internal string GetSerialNumber()
        {
            string strReturn = string.Empty;

            try
            {
                ErrorCode = CheckAccess(false);
                if (ErrorCode != 0)
                {
                    return string.Empty;
                }

                if (Device == null)
                {
                    byte[] responseData = Channel.ReadData(0, 2);
                    // A short header gets one immediate retry, with no delay, unlike the retry in
                    // LoadProductInfo.
                    if (responseData.Length < 21)
                    {
                        responseData = Channel.ReadData(0, 2);
                        if (responseData.Length < 21)
                        {
                            return string.Empty;
                        }
                    }

                    if (Channel.ChipID == ParityMode.ParityMark)
                    {
                        if (responseData.Length < 58)
                        {
                            return string.Empty;
                        }
                        // ParityMark chips carry the text in the header itself, in the slice
                        // starting at offset 42.
                        return ByteConverter.GetV6ChannelInfo(Encoding.ASCII.GetString(ArrayExtensions.Slice<byte>(responseData, 42, 52)));
                    }
                    // Header byte 5 is used as the firmware number and element 0 of the converted
                    // byte 6 as the major revision to pick a profile.
                    byte[] minor = ByteConverter.ToByteArray(responseData[6]);

                    bool bCoded = false;

                    var mTempLoggerInfo = new FirmwareProfile(responseData[5], minor[0], ref bCoded, 255);
                    RegisterIndex memType = RegisterIndex.Register0;

                    // Memory type: above 8 uses Register1, 6 to 8 use Register5, and 12 is moved
                    // to Register5 when the channel is at version 5; e.g. firmware 12 on a version
                    // 5 channel first gets Register1, then Register5. An unrecognised profile
                    // leaves the result empty.
                    if (bCoded)
                    {
                        if (responseData[5] > 8)
                        {
                            memType = RegisterIndex.Register1;
                        }
                        if (responseData[5] > 5 && responseData[5] < 9)
                        {
                            memType = RegisterIndex.Register5;
                        }
                        if (responseData[5] == 12)
                        {
                            if (Channel.FirmwareVersion == 5)
                            {
                                memType = RegisterIndex.Register5;
                            }
                        }

                        List<byte> chInfo = Channel.ReadMemory(
                        mTempLoggerInfo.ChannelInfoSection[0],
                        (byte)mTempLoggerInfo.ChannelInfoSection[1],
                        memType,
                        17,
                        2);
                        strReturn = ByteConverter.ParseChannelInfo(chInfo.ToArray());
                    }
                }
                else
                {
                    // Requires RawData to be strictly longer than offset plus length; e.g. offset
                    // 100 and length 16 need at least 117 bytes.
                    if (Device.RawData.Count > (long)(FirmwareInfo.ChannelInfoSection[0] + FirmwareInfo.ChannelInfoSection[1]))
                    {
                        strReturn = ByteConverter.ParseChannelInfo(Device
                            .RawData
                            .GetRange(
                            Convert.ToInt32(FirmwareInfo.ChannelInfoSection[0]),
                            Convert.ToInt32(FirmwareInfo.ChannelInfoSection[1])).ToArray());
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }
            catch
            {
                return string.Empty;
            }

            return strReturn;
        }

        /// <summary>
        /// Fills the caller's transfer object from Device's raw memory, register buffer and header
        /// bytes. For a live device with no raw data yet it first loads product info, reads the
        /// usable memory and updates Product; file-backed handles skip straight to the copy. Any
        /// exception becomes COMMS_ERROR.
        /// </summary>
        internal ERROR_CODES FillRawProduct(ref RawProduct a_DraveFenTransfer)
        {
            try
            {
                if (!HasFile)
                {
                    if (Device.RawData.Count == 0)
                    {
                        ErrorCode = CheckAccess(false);
                        if (ErrorCode != 0)
                        {
                            return ErrorCode;
                        }

                        // CommErrorPending is raised before the read; only the firmware 9 to 11
                        // path lowers it here.
                        CommErrorPending = true;
                        LastReadTime = DateTime.Now;
                        ProductInfo actualLoggerInfo = new ProductInfo();

                        // When loading fails the read is skipped, but the copy below still runs,
                        // and the load's error code is what gets returned.
                        ErrorCode = LoadProductInfo(ref actualLoggerInfo, false, false);

                        if (ErrorCode == ERROR_CODES.SUCCESS)
                        {
                            uint count = Device.GetUsableMemory(FirmwareInfo, ref actualLoggerInfo);

                            if (Device.FirmwareVersion > 8 && Device.FirmwareVersion < 12)
                            {
                                Device.RawData = Device.EncodeRequest(Channel, Convert.ToInt32(count), FirmwareInfo);
                                CommErrorPending = false;
                            }
                            else
                            {
                                // Other firmware reads records through the channel;
                                // Convert.ToUInt16 throws for a count above 65535, which the catch
                                // turns into COMMS_ERROR.
                                Device.RawData = Channel
                                .ReadRecords(
                                 0,
                                 Convert.ToUInt16(count),
                                 this,
                                 2,
                                 0,
                                 0,
                                 false);
                            }
                            if (Channel.LastCommError != 0)
                            {
                                RecordCommError();
                                return ERROR_CODES.COMMS_ERROR;
                            }
                            // ChannelInfo is decoded as ASCII from raw memory at FirmwareInfo's
                            // channel information offset and length, then the filled info becomes
                            // Product before the output buffer is built.
                            actualLoggerInfo.ChannelInfo = Encoding.ASCII.GetString(Device.RawData.GetRange(Convert.ToInt32(FirmwareInfo.ChannelInfoSection[0]), Convert.ToInt32(FirmwareInfo.ChannelInfoSection[1])).ToArray());
                            Product = actualLoggerInfo;
                            Device.BuildOutputBuffer(Channel, FirmwareInfo, false);
                        }
                    }
                }

                // Memory and Registers take Device's lists and recount them, while Status appends
                // the header bytes to whatever the caller's list already holds.
                a_DraveFenTransfer.Memory.Data = Device.RawData;
                a_DraveFenTransfer.Memory.Count = Convert.ToUInt32(a_DraveFenTransfer.Memory.Data.Count);
                a_DraveFenTransfer.Registers.Data = Device.DataBuffer;
                a_DraveFenTransfer.Registers.Count = Convert.ToUInt32(a_DraveFenTransfer.Registers.Data.Count);
                a_DraveFenTransfer.Status.Data.AddRange(Device.HeaderBytes);
                a_DraveFenTransfer.Status.Count = Convert.ToUInt32(a_DraveFenTransfer.Status.Data.Count);
            }
            catch
            {
                ErrorCode = ERROR_CODES.COMMS_ERROR;
            }

            return ErrorCode;
        }

        /// <summary>
        /// Returns Device's primary or secondary SDK memory block, chosen by ProdId, after making
        /// sure product info is loaded and raw memory is complete. Firmware 9 to 11 have no SDK
        /// memory and return NO_SDK_MEMORY_ALLOCATED; a block that is not allocated leaves
        /// memoryPartial unchanged and returns the same code.
        /// </summary>
        internal ERROR_CODES GetSdkMemory(ushort ProdId, ref SDKMemory memoryPartial)
        {
            ErrorCode = CheckAccess(false);
            if (ErrorCode != 0)
            {
                return ErrorCode;
            }

            ProductInfo backupInfo = new ProductInfo();

            // Product info is loaded when there is no Device, and again whenever Product still has
            // a DeviceType of 0.
            if (Device == null)
            {
                ErrorCode = LoadProductInfo(ref backupInfo, false, false);
                if (ErrorCode != 0)
                {
                    return ErrorCode;
                }
            }

            if (Product.DeviceType == 0)
            {
                ErrorCode = LoadProductInfo(ref backupInfo, false, false);
                if (ErrorCode != 0)
                {
                    return ErrorCode;
                }
            }

            if (Device.FirmwareVersion > 8)
            {
                if (Device.FirmwareVersion < 12)
                {
                    ErrorCode = ERROR_CODES.NO_SDK_MEMORY_ALLOCATED;
                    return ErrorCode;
                }
            }

            // When RawData is not exactly MemorySize long, Initialize runs to read the device
            // again before a block is chosen.
            if (Device.RawData.Count != (long)Device.MemorySize)
            {
                ErrorCode = Initialize(ref backupInfo, false, false, CurrentScale, true, true);
                if (ErrorCode != 0)
                {
                    return ErrorCode;
                }
            }

            // A ProdId of 48883 selects SecondaryMemory; every other value selects PrimaryMemory.
            if (ProdId == 48883)
            {
                if (Device.SecondaryMemory.MemoryAllocated)
                {
                    memoryPartial = ByteConverter.DeepClone<SDKMemory>(Device.SecondaryMemory);
                    return ERROR_CODES.SUCCESS;
                }
                else
                {
                    ErrorCode = ERROR_CODES.NO_SDK_MEMORY_ALLOCATED;
                }
            }
            else
            {
                if (Device.PrimaryMemory.MemoryAllocated)
                {
                    memoryPartial = ByteConverter.DeepClone<SDKMemory>(Device.PrimaryMemory);
                    return ERROR_CODES.SUCCESS;
                }
                else
                {
                    ErrorCode = ERROR_CODES.NO_SDK_MEMORY_ALLOCATED;
                }
            }

            return ErrorCode;
        }
        /// <summary>
        /// Only handles opened from a file are served; live handles get ACCESS_FILE with a details
        /// message. A null or empty Signatures list leaves a_Signatures as the caller passed it and
        /// still returns SUCCESS.
        /// </summary>
        internal ERROR_CODES GetSignatures(ref List<DigitalSignature> a_Signatures)
        {
            if (!HasFile)
            {
                ErrorCode = ERROR_CODES.ACCESS_FILE;
                ErrorDetails = "Method not yet supported by File Access";
                return ErrorCode;
            }

            if (Signatures != null)
            {
                if (Signatures.Count != 0)
                {
                    a_Signatures = ByteConverter.DeepClone<List<DigitalSignature>>(Signatures);//make a copy so the user can't dodge
                }
            }

            return ERROR_CODES.SUCCESS;
        }

        /// <summary>
        /// Returns the cached header for a device loaded from a file; otherwise connects the
        /// channel and reads the header, returning null when the interface is not present.
        /// </summary>
        internal byte[] ReadRawBytes()
        {
            byte[] resp = null;

            if (this.Device != null)
            {
                if (Device.FromFile)
                {
                    return HeaderBytes.ToArray();
                }
            }

            int temperFlags = Channel.Connect(Interface, 2);
            if (!Interface.StatusFlags.HasFlag(INTERFACE_STATUS.PRESENT))
            {
                return resp;
            }
            // A comm error from connecting is recorded but does not stop the read, whose own
            // details then replace ErrorDetails.
            if (Channel.LastCommError != 0)
            {
                RecordCommError();
            }

            resp = Channel.ReadData(0, 2);
            ErrorDetails = Channel.ErrorDetails;

            return resp;
        }

        /// <summary>
        /// Live handles read the password from device memory and decode it; file-backed handles
        /// return Product.Password after loading product info when needed. Both paths return the
        /// ErrorCode field, which on the live success path holds the CheckAccess result.
        /// </summary>
        internal ERROR_CODES GetPassword(ref string a_Password)
        {
            if (!HasFile)
            {
                ErrorCode = CheckAccess(false);
                if (ErrorCode != 0)
                {
                    return ErrorCode;
                }
                try
                {
                    DeviceStatus ciInfo = new DeviceStatus(Channel.ReadData(0, 2));
                    bool success = false;
                    FirmwareProfile mTempLoggerInfo = new FirmwareProfile(ciInfo.Firmware, ciInfo.MajorRev, ref success, 255);

                    // If the firmware profile is not recognised no memory is read, and six zero
                    // bytes are decoded as the password.
                    Byte[] password = new Byte[6];
                    byte passwordCodePage = 0;

                    RegisterIndex memType = RegisterIndex.Register0;

                    if (success)
                    {

                        // Memory type by firmware: above 8 uses Register1, 6 to 8 and 4 use
                        // Register5, and the remaining versions up to 5 stay on Register0.
                        if (ciInfo.Firmware > 8)
                        {
                            memType = RegisterIndex.Register1;
                        }
                        if (ciInfo.Firmware > 5 && ciInfo.Firmware < 9)
                        {
                            memType = RegisterIndex.Register5;
                        }
                        if (ciInfo.Firmware == 4)
                        {
                            memType = RegisterIndex.Register5;
                        }
                        // For firmware 5 without super-user access the information section is read
                        // first, and NOT_IMPLEMENTED is returned when element 1 of the converted
                        // first byte equals 2.
                        if (ciInfo.Firmware == 5)
                        {
                            if (!ReaderOptions.Instance.SuperUser)
                            {
                                byte[] tempArray = ByteConverter.ToByteArray(Channel.ReadMemory(mTempLoggerInfo.InformationSection[0], (byte)mTempLoggerInfo.PasswordLocation[1], memType, 17, 2)[0]);
                                if (tempArray[1] == 2)
                                {
                                    ErrorDetails = "Resource Library required to process digitally signed reports";
                                    return ERROR_CODES.NOT_IMPLEMENTED;
                                }
                            }
                        }
                        password = Channel.ReadMemory(mTempLoggerInfo.PasswordLocation[0], (byte)mTempLoggerInfo.PasswordLocation[1], memType, 17, 2).ToArray();
                        // The code page byte is read only when the profile gives a nonzero
                        // address; a zero byte keeps code page 1252.
                        if (mTempLoggerInfo.PasswordCodePageLocation[0] != 0)
                        {
                            passwordCodePage = Channel.ReadMemory(mTempLoggerInfo.PasswordCodePageLocation[0], (byte)mTempLoggerInfo.PasswordCodePageLocation[1], memType, 17, 2)[0];
                        }
                    }

                    if (passwordCodePage == 0)
                    {
                        a_Password = Encoding.GetEncoding(1252).GetString(password);
                    }
                    else
                    {
                        // If the code page byte maps to an encoding that cannot be created,
                        // decoding falls back to 1252.
                        try
                        {
                            a_Password = Encoding.GetEncoding(ByteConverter.GetCodePage(passwordCodePage)).GetString(password);
                        }
                        catch
                        {
                            a_Password = Encoding.GetEncoding(1252).GetString(password);
                        }
                    }
                }
                catch
                {
                    // Any failure while reading sets COMMS_ERROR, with the channel's last error
                    // code as the details text.
                    ErrorDetails = Channel.LastCommError.ToString();
                    ErrorCode = ERROR_CODES.COMMS_ERROR;
                }
            }
            else
            {
                ProductInfo pin = new ProductInfo();
                if (Device == null)
                {
                    ErrorCode = LoadProductInfo(ref pin, false, false);
                    if (ErrorCode != 0)
                    {
                        return ErrorCode;
                    }
                }

                if (Product.DeviceType == 0)
                {
                    ErrorCode = LoadProductInfo(ref pin, false, false);
                    if (ErrorCode != 0)
                    {
                        return ErrorCode;
                    }
                }

                // TRID307FW devices are refused with the same message the live path uses for
                // signed reports.
                if (Device.DeviceID == DEVICE_TYPE.TRID307FW)
                {
                    ErrorDetails = "Resource Library required to process digitally signed reports";
                    return ERROR_CODES.NOT_IMPLEMENTED;
                }
                a_Password = Product.Password;
            }

            return ErrorCode;
        }
    }
}
