/*
 * Reads logger data into a ProductInfo and fetches raw memory blocks and version strings, either
 * live over Channel or from bytes already held when Device.FromFile is set. Initialize reloads
 * product info when needed, may stop logging first, then calls Device.ReadLogData, repeating it
 * once after a reconnect when Device.ReadRepeat is set. On their live path, ReadBlock,
 * ReadBlockOrEmpty and GetVersionString read a status header over Channel, build a FirmwareProfile
 * to learn whether the firmware is supported, choose a RegisterIndex by firmware number and call
 * Channel.ReadMemory. All of them write their outcome to the shared ErrorCode field.
 */
using System;
using System.Runtime.InteropServices;
using Devices;

using DraveFen.SDK.DraveFenIO;
namespace DraveFen.SDK.DraveFenIO
{
  public partial class DraveFenHandle : BaseObject, IDisposable
  {

    #region Methods
    /// <summary>
    /// Fills FinalInfo and returns ErrorCode; Stopped is forced true whenever product info is
    /// reloaded, and that value is passed on to ReadLogData.
    /// </summary>
    internal ERROR_CODES Initialize(ref ProductInfo FinalInfo, bool readtest, bool VerifyWrite, SENSOR_SCALE s, bool Stopped = false, bool ClearStopOnly = false)
    {
      // Set when VerifyWrite is forced on for TRIL8, so that a NO_READINGS result from that forced
      // verify becomes SUCCESS after the read.
      bool OnceOnly = false;
      SensorScale = s;
      if (DeviceConstants.IsInitialized)
      {
        ByteConverter.ShowForm();
      }
      // Product info is reloaded when the type is still UNDEFINED, when the caller asks for a
      // stopped read, or for a USRIC8 read live rather than from file; otherwise only the version
      // is copied.
      if (Product.DeviceType == DEVICE_TYPE.UNDEFINED || Stopped || (Product.DeviceType == DEVICE_TYPE.USRIC8 && (!Device.FromFile)))
      {
        ErrorCode = LoadProductInfo(ref FinalInfo, false, VerifyWrite);
        Stopped = true;
        if (ErrorCode != ERROR_CODES.SUCCESS)
        {
          RecordCommError();
          return ErrorCode;
        }
      }
      else
        FinalInfo.Version = Product.Version;

      if (Device.DeviceModel == DEVICE_TYPE.TRIL8 && VerifyWrite == false)
      {
        VerifyWrite = true;
        OnceOnly = true;
      }

      //Single reading for tilt v18 and above
      if ((Device.DeviceModel == DEVICE_TYPE.TICT || Device.DeviceModel == DEVICE_TYPE.TIC20 || Device.DeviceModel == DEVICE_TYPE.IS0TAG) && VerifyWrite == true)
      {
        // For these models with VerifyWrite, a header byte at index 3 of 0 or 3 returns
        // NO_READINGS before any stop or read; only 1 or 2 pass.
        if ((HeaderBytes[3] < 1) || (HeaderBytes[3] > 2))
        {
          ErrorCode = ERROR_CODES.NO_READINGS;
          return ErrorCode;
        }
      }

      bool StopFirst;
      // Only these three models stop logging first, and only when readtest is false.
      if (Device.DeviceModel == DEVICE_TYPE.TICT || Device.DeviceModel == DEVICE_TYPE.TIC20 || Device.DeviceModel == DEVICE_TYPE.IS0TAG)
        StopFirst = !readtest;
      else
        StopFirst = false;

      // After StopLogging, LoadProductInfo runs again with verify off; its result goes into
      // ErrorCode, which ReadLogData then overwrites.
      if (StopFirst && VerifyWrite == true)
      {
        ERROR_CODES ret;
        ret = Device.StopLogging(Channel, FirmwareInfo, false);
        ErrorCode = LoadProductInfo(ref FinalInfo, false, false);
      }

      //Rev 5
      if (Channel.FirmwareVersion == 5)
      {
        // The status change is raised only for firmware 5 devices read live that are neither
        // USRIC4 nor USRIC4P.
        if (!Device.FromFile)
        {
          if (Device.DeviceID != DEVICE_TYPE.USRIC4)
          {
            if (Device.DeviceID != DEVICE_TYPE.USRIC4P)
            {
              Channel.OnStatusChanged(false);
            }
          }
        }
      }

      ErrorCode = Device.ReadLogData(FirmwareInfo, ref FinalInfo, Channel, this, VerifyWrite, readtest, Stopped, ClearStopOnly);
      if ((ErrorCode == ERROR_CODES.NO_READINGS) && OnceOnly)
        ErrorCode = ERROR_CODES.SUCCESS;

      // The channel is reconnected and the read repeated with the same arguments; if the interface
      // is no longer present, ResetState's result is returned. Clearing ReadRepeat limits this to
      // one repeat per flag.
      if (Device.ReadRepeat == true)
      {
        int RetVal = Channel.Connect(Interface, 2);
        if (!Interface.StatusFlags.HasFlag(INTERFACE_STATUS.PRESENT))
          return ResetState();
        ErrorCode = Device.ReadLogData(FirmwareInfo, ref FinalInfo, Channel, this, VerifyWrite, readtest, Stopped, ClearStopOnly);
        Device.ReadRepeat = false;
      }

      // Product is replaced by calibrations derived from the filled FinalInfo, and deviceTypeCode
      // below comes from this new Product.
      Product = ByteConverter.LoadPossibleCalibrations(FinalInfo);
      _ = Device.FixCalibration;
      // A pending channel comm error turns SUCCESS into COMMS_ERROR unless HasFile is set.
      if ((Channel.LastCommError != COMMS_ERROR_CODES.OK) && (ErrorCode == ERROR_CODES.SUCCESS))
      {
        if (!HasFile)
        {
          RecordCommError();
          ErrorCode = ERROR_CODES.COMMS_ERROR;
        }
      }

      deviceTypeCode = (uint)Product.DeviceType;
      return ErrorCode;
    }

    /// <summary>
    /// Returns Size bytes from Address, or null on failed access, short status reads, unsupported
    /// firmware or any exception.
    /// </summary>
    internal byte[] ReadBlock(uint Address, ushort Size)
    {
      ErrorCode = CheckAccess(false);
      if (ErrorCode != ERROR_CODES.SUCCESS)
        return null;

      try
      {
        if (Device != null)
        {
          //Get data from the file
          if (Device.FromFile)
          {
            // If the file data does not reach Address + Size, the code falls through to a live
            // read over the channel.
            if (Device.RawData.Count >= (Address + Size))
            {
              return (Device.RawData.GetRange((int)Address, Size).ToArray());
            }
          }
        }

        // Records that no Device existed on entry, so a temporary Device can be created for this
        // read and dropped again if the firmware is unsupported.
        bool ZeroSDK = false;
        if (Device == null)
          ZeroSDK = true;

        byte[] CheckBuf = Channel.ReadData(0, 2);
        // With ParityMark the read must hold at least 58 bytes and is used whole; otherwise it
        // needs at least 21 bytes, gets one retry, and is sliced from offset 4 before parsing.
        if (Channel.ChipID == ParityMode.ParityMark)
        {
          if (CheckBuf.Length < 58)
            return null;
        }
        else
        {
          if (CheckBuf.Length < 21)
          {
            CheckBuf = Channel.ReadData(0, 2);
            if (CheckBuf.Length < 21)
              return null;
          }
          CheckBuf = ArrayExtensions.Slice(CheckBuf, 4, 21);
        }

        DeviceStatus INew = new DeviceStatus(CheckBuf);
        bool supported = false;
        new FirmwareProfile(INew.Firmware, INew.MajorRev, ref supported, 255);

        RegisterIndex ProfileBuf = RegisterIndex.Register0;
        // supported is set by the FirmwareProfile constructor; only a recognised profile
        // allows the memory read.
        if (supported == true)
        {
          // Firmware 9 to 11 selects Register1; 4, 6 to 8 and 12 select Register5; every other
          // supported value keeps Register0.
          if ((INew.Firmware > 8) && (INew.Firmware < 12))
            ProfileBuf = RegisterIndex.Register1;

          if (INew.Firmware > 5)
          {
            if (INew.Firmware < 9)
              ProfileBuf = RegisterIndex.Register5;
          }

          //Rev 12 shares the same model as Rev 4 -
          if (INew.Firmware == 12)
            ProfileBuf = RegisterIndex.Register5;

          if (INew.Firmware == 4)
            ProfileBuf = RegisterIndex.Register5;

          if (ZeroSDK == true)
            Device = CreateDevice(INew.Firmware, INew.MajorRev, INew.LogBufSize);

          DateTime StartTimer = DateTime.Now;
          // Any exception from this read is logged by the catch below and the method then returns
          // null.
          byte[] RetVal = Channel.ReadMemory(Address, Size, ProfileBuf, Convert.ToByte(Device.MaxReceive), 2).ToArray();

          if (ReaderOptions.Instance.LogSyncRead == true)
          {
            TimeSpan ts = DateTime.Now.Subtract(StartTimer);
            double td = ts.TotalMilliseconds;
            // The elapsed time is rounded to whole milliseconds, so 12.6 ms is logged as "13mS".
            string TimeStr = Convert.ToString(td.ToString("0")) + "mS";
            ByteConverter.SyncReadToLog(ByteConverter.GetTime() + " Dev ID " +
            Device.DeviceID.ToString() + " FW " + Device.FirmwareVersion.ToString() + " " +
            Device.RevisionMajor.ToString() + Device.RevisionMinor.ToString() + " Time " + TimeStr + " Bytes " +
            RetVal.Length.ToString());
          }
          return RetVal;
        }
        else
        {
          if (ZeroSDK == true)
            Device = null;
        }
      }
      catch (Exception Ex)
      {
        ByteConverter.SyncReadToLog(Ex.ToString());
      }
      return null;
    }

    /// <summary>
    /// Queries the device only when Device is null or the product type is undefined; otherwise the
    /// version bytes come from Device.RawData at FirmwareInfo.AddressSize.
    /// </summary>
    internal ERROR_CODES GetVersionString(ref string buildStr)
    {
      ErrorCode = CheckAccess(false);
      if (ErrorCode != ERROR_CODES.SUCCESS)
        return ErrorCode;

      if ((Device == null) || (Product.DeviceType == DEVICE_TYPE.UNDEFINED))
      {
        byte[] CheckBuf = Channel.ReadData(0, 2);
        if (Channel.ChipID == ParityMode.ParityMark)
        {
          if (CheckBuf.Length < 58)
            return ERROR_CODES.COMMS_ERROR;
        }
        else
        {
          if (CheckBuf.Length < 21)
          {
            CheckBuf = Channel.ReadData(0, 2);
            if (CheckBuf.Length < 21)
              return ERROR_CODES.COMMS_ERROR;
          }
          CheckBuf = ArrayExtensions.Slice(CheckBuf, 4, 21);
        }

        DeviceStatus INew = new DeviceStatus(CheckBuf);
        bool supported = false;
        FirmwareProfile MemorySpace = new FirmwareProfile(INew.Firmware, INew.MajorRev, ref supported, 255);
        RegisterIndex ProfileBuf = RegisterIndex.Register0;

        // With unsupported firmware buildStr is left unchanged and the SUCCESS from CheckAccess is
        // returned.
        if (supported == true)
        {
          //Rev 9 to 11 shared the same model as Rev 12
          if (INew.Firmware > 8)
            ProfileBuf = RegisterIndex.Register1;

          if (INew.Firmware > 5)
          {
            if (INew.Firmware < 9)
              ProfileBuf = RegisterIndex.Register5;
          }

          if (INew.Firmware == 4)
            ProfileBuf = RegisterIndex.Register5;

          // AddressSize[0] supplies the address and AddressSize[1] the byte count, with the
          // receive limit fixed at 17.
          byte[] RetVal = Channel.ReadMemory(MemorySpace.AddressSize[0], (byte)MemorySpace.AddressSize[1], ProfileBuf, Convert.ToByte(17), 2).ToArray();
          // A five-byte result is the hex of the first four bytes followed by the fifth in
          // decimal, padded to two digits, so a fifth byte of 7 appends "07".
          if ((MemorySpace.AddressSize[1] == 5) & (RetVal.Length == 5))
          {
            buildStr = ByteConverter.ByteToHexStr(ArrayExtensions.Slice(RetVal, 0, 4), false);
            string strMinRev = Convert.ToInt32(RetVal[4]).ToString();
            if (strMinRev.Length == 1)
              strMinRev = "0" + strMinRev;
            buildStr = buildStr + strMinRev;
          }
          else
            buildStr = ByteConverter.ByteToHexStr(RetVal, false);
        }
      }
      else
      {
        // The test is strictly greater, so for address 10 and size 5 RawData needs at least 16
        // bytes; an exact fit gives PRODUCT_NOT_DOWNLOADED.
        if (Device.RawData.Count > (FirmwareInfo.AddressSize[0] + FirmwareInfo.AddressSize[1]))
        {
          byte[] SubByte = Device.RawData.GetRange(Convert.ToInt32(FirmwareInfo.AddressSize[0]), Convert.ToInt32(FirmwareInfo.AddressSize[1])).ToArray();
          if (FirmwareInfo.AddressSize[1] == 5)
          {
            buildStr = ByteConverter.ByteToHexStr(ArrayExtensions.Slice(SubByte, 0, 4), false);
            string strMinRev = Convert.ToInt32(SubByte[4]).ToString();
            if (strMinRev.Length == 1)
              strMinRev = "0" + strMinRev;
            buildStr = buildStr + strMinRev;
          }
          else
            buildStr = ByteConverter.ByteToHexStr(SubByte, false);
        }
        else
          ErrorCode = ERROR_CODES.PRODUCT_NOT_DOWNLOADED;
      }
      return ErrorCode;
    }
    #endregion

    /// <summary>
    /// Works like ReadBlock, but file data comes from DataBuffer and short status reads return an
    /// empty array; unsupported firmware or exceptions still return null.
    /// </summary>
    internal byte[] ReadBlockOrEmpty(uint Address, byte Size)
    {
      ErrorCode = CheckAccess(false);
      if (ErrorCode != ERROR_CODES.SUCCESS)
        return null;

      try
      {
        if (Device != null)
        {
          //Get data from the file
          if (Device.FromFile)
          {
            if (Device.DataBuffer.Count >= (Address + Size))
            {
              return (Device.DataBuffer.GetRange((int)Address, Size).ToArray());
            }
          }
        }

        bool ZeroSDK = false;
        if (Device == null)
          ZeroSDK = true;

        byte[] CheckBuf = Channel.ReadData(0, 2);
        if (Channel.ChipID == ParityMode.ParityMark)
        {
          if (CheckBuf.Length < 58)
            return new byte[0];
        }
        else
        {
          if (CheckBuf.Length < 21)
          {
            CheckBuf = Channel.ReadData(0, 2);
            if (CheckBuf.Length < 21)
              return new byte[0];
          }
          CheckBuf = ArrayExtensions.Slice(CheckBuf, 4, 21);
        }

        DeviceStatus INew = new DeviceStatus(CheckBuf);
        bool supported = false;
        new FirmwareProfile(INew.Firmware, INew.MajorRev, ref supported, 255);

        // Firmware 4 and 6 to 8 select Register3; every other supported value keeps Register2.
        RegisterIndex ProfileBuf = RegisterIndex.Register2;
        if (supported == true)
        {
          if (INew.Firmware > 5)
          {
            if (INew.Firmware < 9)
              ProfileBuf = RegisterIndex.Register3;
          }

          if (INew.Firmware == 4)
            ProfileBuf = RegisterIndex.Register3;

          if (ZeroSDK == true)
            Device = CreateDevice(INew.Firmware, INew.MajorRev, INew.LogBufSize);


          DateTime StartTimer = DateTime.Now;
          // As in ReadBlock, any exception from this read is logged by the catch below and null is
          // returned.
          byte[] RetVal = Channel.ReadMemory(Address, Size, ProfileBuf, Convert.ToByte(Device.MaxReceive), 2).ToArray();

          if (ReaderOptions.Instance.LogSyncRead == true)
          {
            TimeSpan ts = DateTime.Now.Subtract(StartTimer);
            double td = ts.TotalMilliseconds;
            string TimeStr = Convert.ToString(td.ToString("0")) + "mS";
            ByteConverter.SyncReadToLog(ByteConverter.GetTime() + " Dev ID " +
            Device.DeviceID.ToString() + " FW " + Device.FirmwareVersion.ToString() + " " +
            Device.RevisionMajor.ToString() + Device.RevisionMinor.ToString() + " Time " + TimeStr + " Bytes " +
            RetVal.Length.ToString());
          }
          return RetVal;
        }
        else
        {
          if (ZeroSDK == true)
            Device = null;
        }
      }
      catch (Exception Ex)
      {
        ByteConverter.SyncReadToLog(Ex.ToString());
      }
      return null;
    }
  }
}
