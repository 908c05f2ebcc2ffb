/*
 * Reads and writes device memory over the open channel, and runs the product-level operations
 * built on those transfers: file export, user registration, calibration, channel-mode changes,
 * reconnection and interface settings. TransferData picks a read call from the register code and
 * firmware version, and splits writes into blocks sent one frame at a time. It creates Device on
 * first use if no earlier step has. Most methods store their outcome in ErrorCode, and sometimes
 * ErrorDetails, and return that same code. Product.DeviceType UNDEFINED marks that no product is
 * loaded: ClearProductType sets it, and the export, calibration and sync paths test it before they
 * proceed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DraveFen.SDK;
using System.Threading;
using System.Security.Permissions;
using Devices;


namespace DraveFen.SDK.DraveFenIO
{
    partial class DraveFenHandle
    {
        /// <summary>
        /// Reads iLength bytes at iAddr when iLength is non-zero, then writes lWriteBuf from the
        /// same iAddr when it is non-null. It returns the read bytes followed by every write reply,
        /// or null when a check fails or an exception occurs.
        /// </summary>
        internal byte[] TransferData(byte bReg, Int32 iAddr, List<Byte> lWriteBuf, Int32 iLength, bool bNoChecks = false)
        {
            // With bNoChecks true, ErrorCode keeps whatever an earlier call left, and the tests
            // below act on that stale value.
            if(!bNoChecks)
                ErrorCode = CheckAccess(false);
            // This block is skipped when the device is not found or the channel is disposed, and
            // firmware 6 and 7 go on even after a failed access check. In each of those cases the
            // transfer continues.
            if (ErrorCode != ERROR_CODES.DEVICE_NOT_FOUND && !Channel.Disposed)
            {
                if (Channel.FirmwareVersion != 6 && Channel.FirmwareVersion != 7)
                    if (ErrorCode != ERROR_CODES.SUCCESS)
                        return null;
            }
            // Other interface types return null and leave ErrorCode unchanged.
            if (Interface.DeviceType != INTERFACE_TYPE.HID && Interface.DeviceType != INTERFACE_TYPE.LTIHID)
                return null;

            if (Device == null)
            {
                // MaxReceive is later passed through Convert.ToByte, so it must fit in a byte. An
                // overflow there lands in the catch below and yields FAILURE.
                Device = new LoggerProfileUsric8(false, false);
                if (Channel.FirmwareVersion == 7)
                    Device.MaxReceive = 32;
            }


            byte[] bData;
            // Collects the read data first and then the reply bytes of each written block, in call
            // order.
            List<byte> bErr = new List<byte>();
            try
            {
                // A zero length skips the read, which makes the call a pure write.
                if (iLength != 0)
                {
                    // Register 7 on firmware 6 or 7 is read as records rather than raw memory. On
                    // any other firmware it falls through to the final branch and maps to
                    // Register5.
                    if (bReg == 0x7 && (Channel.FirmwareVersion == 6 || Channel.FirmwareVersion == 7))
                    {
                        bData = Channel.ReadRecords((UInt32)iAddr, (ushort)iLength, this, 2, 0, default(INTERFACE_SPEED), false).ToArray();
                        bErr.AddRange(bData);
                    }
                    else if (bReg == 0x8 && Channel.FirmwareVersion == 7)
                    {
                        RegisterIndex bCmdType = RegisterIndex.Register9;
                        bData = Channel.ReadMemory((UInt32)iAddr, (UInt16)iLength, bCmdType, System.Convert.ToByte(Device.MaxReceive), 2).ToArray();
                        bErr.AddRange(bData);
                    }
                    else if (bReg == 0x9 && (Channel.FirmwareVersion == 7 || Device.FirmwareVersion == 8))
                    {
                        RegisterIndex bCmdType = RegisterIndex.Register10;
                        bData = Channel.ReadMemory((UInt32)iAddr, (UInt16)iLength, bCmdType, System.Convert.ToByte(Device.MaxReceive), 2).ToArray();
                        bErr.AddRange(bData);
                    }
                    else if (bReg == 0)
                    {
                        RegisterIndex bCmdType = RegisterIndex.Register12;
                        bData = Channel.ReadMemory((UInt32)iAddr, (UInt16)iLength, bCmdType, System.Convert.ToByte(Device.MaxReceive), 2).ToArray();
                        bErr.AddRange(bData);
                    }
                    else
                    {
                        // Mapping: 1→Register3, 2→Register4, 4→Register6, 5→Register8,
                        // 10→Register11. Every other code, such as 3, 6, or 8 on firmware other
                        // than 7, reads Register5.
                        RegisterIndex bCmdType;
                        bCmdType = RegisterIndex.Register5;
                        if (bReg == 1) bCmdType = RegisterIndex.Register3;
                        if (bReg == 2) bCmdType = RegisterIndex.Register4;
                        if (bReg == 4) bCmdType = RegisterIndex.Register6;
                        if (bReg == 5) bCmdType = RegisterIndex.Register8;
                        if (bReg == 10) bCmdType = RegisterIndex.Register11;
                        bData = Channel.ReadMemory((UInt32)iAddr, (UInt16)iLength, bCmdType, System.Convert.ToByte(Device.MaxReceive), 2).ToArray();
                        bErr.AddRange(bData);
                    }
                }
                // The write follows the read and starts at the same iAddr, so a call that does
                // both reads a range and then overwrites it.
                if (lWriteBuf != null)
                {
                    byte bRetryCount = 0;
                    UInt32 iRetryMilliSecs = 0;
                    List<byte> lData = new List<byte>();
                    // This retry count is passed unchanged to every ExchangeFrame call below.
                    bRetryCount = System.Convert.ToByte(0xE1);

                    // iChunkAddress walks absolute addresses, and iChunkAddress - iAddr gives the
                    // offset into lWriteBuf.
                    int iChunkAddress = iAddr;
                    int iChunkLength = lWriteBuf.Count;
                    int iBlockLength = 0;

                    while (iChunkLength > 0)
                    {
                        byte[] bAddr = ByteConverter.ToBytes((UInt32)iChunkAddress, true);
                        if (bReg == 5)
                        {
                            // For register 5 on this chip mode, the first address byte is replaced
                            // by a fixed value before the frame is built.
                            if (Channel.ChipID == ParityMode.ParityMark)
                            {
                                bAddr[0] = 161;
                            }
                        }
                        if (Channel.FirmwareVersion != 7)
                        {
                            // Blocks stop at the next 256-byte boundary. Example: at address 496,
                            // (496+512)%256 = 240, so the block is 16 bytes (496–511), and the
                            // next block starts aligned at 512.
                            iBlockLength = 256 - ((iChunkAddress + (2 * 256)) % 256);
                        }
                        else
                        {
                            // Firmware 7 sends the whole remaining buffer as one block.
                            iBlockLength = iChunkLength;
                        }
                        // Clamps the block to the bytes still left. Example: 10 bytes at 496 give
                        // 10, not 16.
                        if (iBlockLength > iChunkLength)
                            iBlockLength = iChunkLength;
                        byte[] bData1 = lWriteBuf.GetRange(iChunkAddress - iAddr, iBlockLength).ToArray();

                        DeviceConnection dDataRequest;
                        // Codes 2, 3, 4, 5, 8 and 10 have their own builders, and every other
                        // code, including 0 and 1, uses BuildSendDataBlock1. All branches use a 10
                        // ms retry delay.
                        if (bReg == 2)
                        {
                            dDataRequest = CommandBuilder.BuildSendDataBlock2(bAddr, bData1);
                            iRetryMilliSecs = 10;
                        }
                        else if (bReg == 3)
                        {
                            dDataRequest = CommandBuilder.BuildSendDataBlock3(bAddr, bData1);
                            iRetryMilliSecs = 10;
                        }
                        else if (bReg == 4)
                        {
                            dDataRequest = CommandBuilder.BuildSendDataBlock4(bAddr, bData1);
                            iRetryMilliSecs = 10;
                        }
                        else if (bReg == 5)
                        {
                            dDataRequest = CommandBuilder.BuildSendDataBlock5(bAddr, bData1);
                            iRetryMilliSecs = 10;
                        }
                        else if (bReg == 8)
                        {
                            dDataRequest = CommandBuilder.BuildSendDataBlock8(bAddr, bData1);
                            iRetryMilliSecs = 10;
                        }
                        else if (bReg == 10)
                        {
                            dDataRequest = CommandBuilder.BuildSendDataBlock10(bAddr, bData1);
                            iRetryMilliSecs = 10;
                        }
                        else
                        {
                            dDataRequest = CommandBuilder.BuildSendDataBlock1(bAddr, bData1);
                            iRetryMilliSecs = 10;
                        }
                        // Position and remaining count advance before the exchange, and the loop
                        // ends when iChunkLength reaches zero.
                        iChunkAddress += iBlockLength;
                        iChunkLength -= iBlockLength;
                        lData = Channel.ExchangeFrame(dDataRequest, iRetryMilliSecs, 2,bRetryCount);
                        bErr.AddRange(lData);
                        // The request is disposed once its reply has been appended.
                        dDataRequest.Dispose();
                        // On a communication error, the remaining blocks are not sent. The bytes
                        // gathered so far are returned without the SUCCESS assignment at the end.
                        if (ByteConverter.MapCommError(this) != ERROR_CODES.SUCCESS)
                        {
                            return bErr.ToArray();
                        }

                    }
                }
            }
            catch
            {
                // Any exception discards the partial data and returns null.
                ErrorCode = ERROR_CODES.FAILURE;
                return null;
            }
            // Also reached on firmware 6 or 7 when the initial access check had failed.
            ErrorCode = ERROR_CODES.SUCCESS;
            return bErr.ToArray();
        }

        internal ERROR_CODES ReportNotImplemented()
        {
            // Stores and returns NOT_IMPLEMENTED, so callers see the same code both ways.
            ErrorCode = ERROR_CODES.NOT_IMPLEMENTED;
            return ErrorCode;
        }

        internal ERROR_CODES ClearProductType()
        {
            // After this, ActivateProduct and ConnectWithSelection refuse with
            // PRODUCT_NOT_DOWNLOADED, and CalibrateDevice re-reads product info.
            Product.DeviceType = DEVICE_TYPE.UNDEFINED;
            ErrorCode = ERROR_CODES.SUCCESS;
            return ErrorCode;
        }

        /// <summary>
        /// Saves the loaded product to sFilename, then validates the configuration and registers
        /// the user. It returns the export or registration code, or ACCESS_FILE when an exception
        /// occurs.
        /// </summary>
        internal ERROR_CODES ActivateProduct(string sFilename)
        {
            try 
	        {	        
		        // These guard returns set only ErrorDetails, so ErrorCode keeps its previous
		        // value.
		        if (Product.DeviceType == DEVICE_TYPE.UNDEFINED) 
		        {
			        ErrorDetails = ResourceStrings.GetString(6134);
                    return ERROR_CODES.PRODUCT_NOT_DOWNLOADED;
		        }
		        // Readings are expected (NumOfReadings > 0) but none are held, so there is nothing
		        // complete to save.
		        if (this.Product.NumOfReadings > 0 && this.Product.Readings.Count == 0)
		        {
			        ErrorDetails = ResourceStrings.GetString(6251);
                    return ERROR_CODES.PRODUCT_NOT_DOWNLOADED;
		        }

                // A cached payload longer than 50 bytes is written to the file as is. Otherwise
                // the product is exported with no data selection.
                if (this.CachedPayload != null && this.CachedPayload.Length > 50)
                {
                    ErrorCode = ByteConverter.WriteFileData(sFilename, this.CachedPayload);
                }
                else
                {
                    var SaveProcess = new DeviceFileFormat();
                    ErrorCode = SaveProcess.ExportFile(this, sFilename, null, false);
                }

                if (ErrorCode == ERROR_CODES.SUCCESS)
                {
                    // Validation is tried a second time after 50 ms if the first try does not
                    // succeed. The outcome of either call does not change ErrorCode or the return
                    // value.
                    if (Device.ValidateConfig(FirmwareInfo, Product, this) != ERROR_CODES.SUCCESS)
                    {
                        System.Threading.Thread.Sleep(50);
                        ERROR_CODES iStatus = Device.ValidateConfig(FirmwareInfo, Product, this);
                    }
                    // The key is recorded before registration, so it stays set even if
                    // RegisterUser fails.
                    this.connectedProductKey = sFilename;
                    ErrorCode = UserServer.RegisterUser(Product.ChannelInfo, Product.UserInfo);
                }
                return ErrorCode;
	        }
	        catch 
	        {
                ErrorDetails = ResourceStrings.GetString(6290);
		        return ERROR_CODES.ACCESS_FILE;
	        }
            
        }

        /// <summary>
        /// Reads product data from the device into a fresh ProductInfo and exports it to sFilename.
        /// The codes from the overload and from ReadDeviceData are each overwritten by the next
        /// step, so the export result is what returns.
        /// </summary>
        internal ERROR_CODES LoadProductInfo(string sFilename)
        {
            try
            {
                ErrorCode = CheckAccess(false);
                if (ErrorCode != ERROR_CODES.SUCCESS)
                    return ErrorCode;

                ProductInfo sinfo = new ProductInfo();
                ErrorCode = LoadProductInfo(ref sinfo, true, false);
                ErrorCode = Device.ReadDeviceData(FirmwareInfo, ref sinfo, Channel, this);
                // A second read runs only when Device asks for it, and the flag is cleared
                // afterwards.
                if (Device.ReadRepeat)
                {
                    ErrorCode = Device.ReadDeviceData(FirmwareInfo, ref sinfo, Channel, this);
                    Device.ReadRepeat = false;
                }

                DeviceFileFormat lFile = new DeviceFileFormat();
                ErrorCode = lFile.ExportFile(this, sFilename, null, true);
                // Resets the device ID whether or not the export succeeded.
                Device.DeviceID = DEVICE_TYPE.UNDEFINED;
            }
            catch
            {
                ErrorDetails = ResourceStrings.GetString(6365);
                ErrorCode = ERROR_CODES.FAILURE;
            }
            return ErrorCode;
        }

        /// <summary>
        /// Exports only the data chosen by tDataSel. Unlike ActivateProduct, it requires Device,
        /// never writes the cached payload, skips validation and registration, and sets ErrorCode
        /// on every guard return.
        /// </summary>
        internal ERROR_CODES ConnectWithSelection(string sFilename, DataSelection tDataSel)
        {
            try
            {
                if (Device == null)
                {
                    ErrorDetails = ResourceStrings.GetString(6462);
                    ErrorCode = ERROR_CODES.PRODUCT_NOT_DOWNLOADED;
                    return ErrorCode;
                }
                if (Product.DeviceType == DEVICE_TYPE.UNDEFINED)
                {
                    ErrorDetails = ResourceStrings.GetString(6134);
                    ErrorCode = ERROR_CODES.PRODUCT_NOT_DOWNLOADED;
                    return ErrorCode;
                }
                if (Product.NumOfReadings > 0)
                {
                    if (Product.Readings.Count == 0)
                    {
                        ErrorDetails = ResourceStrings.GetString(6553);
                        ErrorCode = ERROR_CODES.PRODUCT_NOT_DOWNLOADED;
                        return ErrorCode;
                    }

                }
                DeviceFileFormat lFile = new DeviceFileFormat();
                ErrorCode = lFile.ExportFile(this, sFilename, tDataSel, false);
                // The key is updated only on a successful export, so a failure keeps the previous
                // one.
                if (ErrorCode == ERROR_CODES.SUCCESS)
                    connectedProductKey = sFilename;
            }
            catch
            {
                ErrorDetails = ResourceStrings.GetString(6612);
                ErrorCode = ERROR_CODES.FAILURE;
            }
            return ErrorCode;
        }

        internal ERROR_CODES ValidateUser()
        {
            // Same registration as the last step of ActivateProduct, with no file written.
            ErrorCode = UserServer.RegisterUser(Product.ChannelInfo, Product.UserInfo);
            return ErrorCode;
        }

        /// <summary>
        /// Checks run in this order: access, super-user option, and not loaded from a file. Product
        /// info is read when Device or the product type is missing, and a CALIBRATION result is
        /// tolerated because writing calibration is the goal.
        /// </summary>
        internal ERROR_CODES CalibrateDevice(ProductCalibration ProductCal)
        {
            ErrorCode = CheckAccess(false);
            if (ErrorCode != ERROR_CODES.SUCCESS)
                return ErrorCode;
            if (!ReaderOptions.Instance.SuperUser)
            {
                ErrorCode = ERROR_CODES.AUTHORISATION_FAILED;
                return ErrorCode;
            }
            if (Device != null && Device.FromFile)
            {
                ErrorCode = ERROR_CODES.DEVICE_NOT_FOUND;
                return ErrorCode;
            }
            if (Device == null)
            {
                var sinfo = new ProductInfo();
                ErrorCode = ReadProductInfoLogged(ref sinfo, this.CurrentScale, false);
                if (ErrorCode != ERROR_CODES.SUCCESS && ErrorCode != ERROR_CODES.CALIBRATION)
                    return ErrorCode;
            }
            // This runs even if the block above already read, so the product info may be read
            // twice.
            if (Product.DeviceType == DEVICE_TYPE.UNDEFINED)
            {
                var sinfo = new ProductInfo();
                ErrorCode = ReadProductInfoLogged(ref sinfo, this.CurrentScale, false);
                if (ErrorCode != ERROR_CODES.SUCCESS)
                    if (ErrorCode != ERROR_CODES.CALIBRATION)
                        return ErrorCode;
            }

            // Calibration is written only when the device reports at least one calibration set.
            // Otherwise it returns CALIBRATION.
            if (Device.CalibrationSets.Count > 0)
            {
                ErrorCode = Device.WriteCalibration(FirmwareInfo, ProductCal, this);
            }
            else
            {
                ErrorCode = ERROR_CODES.CALIBRATION;
                return ErrorCode;

            }
            return ErrorCode;         

        }

        /// <summary>
        /// Clears the pending flag and composes ErrorDetails from the channel's last alarm code
        /// (formatted with a resource string) and the channel's own details. Alarm10 gets a
        /// resource prefix, while other codes get a resource separator between code and details.
        /// </summary>
        internal void RecordCommError()
        {
            CommErrorPending = false;
            if (Channel.LastCommError == AlarmCode.Alarm10)
            {
                ErrorDetails = ResourceStrings.GetString(6703) + Channel.LastCommError.ToString(ResourceStrings.GetString(2787)) + Channel.ErrorDetails;
            }
            else
            {
                ErrorDetails = Channel.LastCommError.ToString(ResourceStrings.GetString(2787)) + ResourceStrings.GetString(473) + Channel.ErrorDetails;
            }
        }

        /// <summary>
        /// Sets the channel mode cMemory and writes the changed blocks back, only for firmware 1, 2
        /// or 5. A device loaded from a file or a missing device gives DEVICE_NOT_FOUND.
        /// </summary>
        internal ERROR_CODES ApplyFormatVersion(byte cMemory)
        {
            ErrorCode = CheckAccess(false);
            if (ErrorCode != ERROR_CODES.SUCCESS)
                return ErrorCode;
            if (Device == null || Device.FromFile)
            {
                ErrorCode = ERROR_CODES.DEVICE_NOT_FOUND;
                return ErrorCode;
            }
            if (Device == null)
            {
                if (ErrorCode != ERROR_CODES.SUCCESS)
                    if (ErrorCode != ERROR_CODES.MEMORY_CHECKSUM_ERROR)
                        return ErrorCode;
            }
            if (Product.DeviceType == DEVICE_TYPE.UNDEFINED)
            {
                if (ErrorCode != ERROR_CODES.SUCCESS)
                    if (ErrorCode != ERROR_CODES.MEMORY_CHECKSUM_ERROR)
                        return ErrorCode;
            }
            if (Device.FirmwareVersion != 1 && Device.FirmwareVersion != 5 && Device.FirmwareVersion != 2)
            {
                ErrorCode = ERROR_CODES.UNSUPPORTED_DEVICE;
                return ErrorCode;
            }
            // Firmware 1 and 5 accept modes 0–6 and firmware 2 accepts 0–3. Example: firmware 2
            // with cMemory 4 returns FORMAT_VERSION and writes nothing.
            if (Device.FirmwareVersion == 1)
            {
                if (cMemory > 6)
                    ErrorCode = ERROR_CODES.FORMAT_VERSION;
                else
                {
                    // Blocks are written only after SetChannelMode succeeds. On failure, the
                    // device's error text is copied instead.
                    ErrorCode = Device.SetChannelMode(cMemory, FirmwareInfo, Product);
                    if (ErrorCode != ERROR_CODES.SUCCESS)
                        ErrorDetails = Device.ErrorDetails;
                    else
                    {
                        ErrorCode = Device.WriteChangedBlocks(Channel, FirmwareInfo);
                    }
                }
            }
            if (Device.FirmwareVersion == 2)
            {
                if (cMemory > 3)
                    ErrorCode = ERROR_CODES.FORMAT_VERSION;
                else
                {
                    ErrorCode = Device.SetChannelMode(cMemory, FirmwareInfo, Product);
                    if (ErrorCode != ERROR_CODES.SUCCESS)
                        ErrorDetails = Device.ErrorDetails;
                    else
                    {
                        ErrorCode = Device.WriteChangedBlocks(Channel, FirmwareInfo);
                    }
                }
            }
            if (Device.FirmwareVersion == 5)
            {
                if (cMemory > 6)
                    ErrorCode = ERROR_CODES.FORMAT_VERSION;
                else
                {
                    ErrorCode = Device.SetChannelMode(cMemory, FirmwareInfo, Product);
                    if (ErrorCode != ERROR_CODES.SUCCESS)
                        ErrorDetails = Device.ErrorDetails;
                    else
                    {
                        ErrorCode = Device.WriteChangedBlocks(Channel, FirmwareInfo);
                    }
                }
            }
            return ErrorCode;
        }
        /// <summary>
        /// Reconnects Device using pInfoStart and updates the user record. It first confirms the
        /// hardware is unchanged when the interface reports a change, and waits out any lock.
        /// </summary>
        internal ERROR_CODES SyncProductInfo(ProductInfo pInfoStart)
        {
            bool bDeviceNotDetected = false;

            if (DeviceConstants.IsInitialized)
                ByteConverter.FindCheckDate();
            ErrorCode = CheckAccess(false);
            if (ErrorCode != ERROR_CODES.SUCCESS)
                return ErrorCode;
            if (Device != null && Device.FromFile)
            {
                ErrorCode = ERROR_CODES.DEVICE_NOT_FOUND;
                return ErrorCode;
            }

            // ErrorCode is SUCCESS after the access check, so a missing device or product only
            // marks the device as not detected and does not return.
            if (Device == null)
            {
                if (ErrorCode != ERROR_CODES.SUCCESS)
                    if (ErrorCode != ERROR_CODES.MEMORY_CHECKSUM_ERROR)
                        return ErrorCode;
                bDeviceNotDetected = true;
            }
            if (Product.DeviceType == DEVICE_TYPE.UNDEFINED)
            {
                if (ErrorCode != ERROR_CODES.SUCCESS)
                    if (ErrorCode != ERROR_CODES.MEMORY_CHECKSUM_ERROR)
                        return ErrorCode;
                bDeviceNotDetected = true;
            }

            // Hardware is re-checked only for a known device on an interface flagged CHANGED.
            // Super users compare device IDs, while others compare serial numbers except on
            // firmware 6 to 8.
            if (!bDeviceNotDetected && (Interface.StatusFlags.HasFlag(INTERFACE_STATUS.CHANGED)))
            {
                CalibrationReaderBase requestStatus = null;
                ErrorCode = ReadDevice(ref requestStatus);

                if (ErrorCode != ERROR_CODES.SUCCESS)
                    return ErrorCode;
                if (ReaderOptions.Instance.SuperUser)
                {
                    if (requestStatus.DeviceID != Device.DeviceID)
                    {
                        ErrorCode = ERROR_CODES.HARDWARE_CHANGED;
                        ErrorDetails = ResourceStrings.GetString(6730);
                        return ErrorCode;
                    }
                }
                else
                {
                    if (!((requestStatus.FirmwareVersion >= 6) && (requestStatus.FirmwareVersion <= 8)))
                    {
                        if (Device.SerialNumber != requestStatus.SerialNumber)
                        {
                            ErrorCode = ERROR_CODES.HARDWARE_CHANGED;
                            ErrorDetails = ResourceStrings.GetString(6833);
                            return ErrorCode;
                        }
                    }
                }

            }
            else
            {
                // A 6-byte read at address 0 whose result is not kept.
                Channel.ReadMemory(0, 6, RegisterIndex.Register0, 17, 2);
            }

            // Sleeps 100 ms per pass while Locked, for at most 50 passes (5 s). The loop does not
            // exit early, and passes after the unlock simply skip the sleep.
            for (int iLoop = 0; iLoop < 50; iLoop++)
            {
                if (Locked)
                    System.Threading.Thread.Sleep(100);
            }

                    
            try
            {
                // This device type gets an extra 500 ms before Connect.
                if (pInfoStart.DeviceType == DEVICE_TYPE.UTRED30WIFI)
                {
                    Thread.Sleep(500);
                }
                ErrorCode = Device.Connect(FirmwareInfo, pInfoStart, this, true);
            }
            catch (Exception WriteError)
            {
                System.Diagnostics.Trace.WriteLine(WriteError.ToString());
                ErrorCode = ERROR_CODES.FAILURE;
                return ErrorCode;
            }
            if (ErrorCode == ERROR_CODES.SUCCESS)
            {
                // The user update runs only after a successful connect, and its result replaces
                // ErrorCode.
                ErrorCode = UserServer.UpdateUser(pInfoStart.ChannelInfo, pInfoStart.UserInfo);
            }
            // These two types pause 2 s after the connect, whatever its outcome.
            if (pInfoStart.DeviceType == DEVICE_TYPE.UTRED30WIFI || pInfoStart.DeviceType == DEVICE_TYPE.UTRED3016R)
            {
                Thread.Sleep(2000);
            }
            return ErrorCode;
        }

        /// <summary>
        /// Sets the channel speed, with retryDownload passed as the retry count. A missing or
        /// disposed channel returns ResetState's result instead.
        /// </summary>
        internal ERROR_CODES SetInterfaceSpeed(INTERFACE_SPEED GetTagSpeed, byte retryDownload = 0)
        {
            if (Channel == null || Channel.Disposed)
                return ResetState();
            if (Channel.SetSpeed(GetTagSpeed, retryDownload, 0) != AlarmCode.NONE)
            {

                // A failed speed change records the channel's alarm text before reporting
                // COMMS_ERROR. Success returns SUCCESS without touching ErrorCode.
                RecordCommError();
                ErrorCode = ERROR_CODES.COMMS_ERROR;
                return ErrorCode;
            }
            return ERROR_CODES.SUCCESS;
        }

        internal ERROR_CODES SetLedMode(LED_MODE cLED)
        {
            // The LED mode is applied only for firmware 4 or above 5, and other firmware ignores
            // it. Either way SUCCESS is returned and ErrorCode is left unchanged.
            if (Channel.FirmwareVersion > 5 || Channel.FirmwareVersion == 4)
            {
                Channel.LEDMode = cLED;
            }
            return ERROR_CODES.SUCCESS;
        }
    }
}
