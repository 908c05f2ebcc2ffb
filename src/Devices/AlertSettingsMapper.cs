/*
 * Checks and interprets a device memory image held in RawData or PendingData, which is split into
 * four checksummed sections: password, user info, channel info and config. Each Build*Command
 * method cuts one section's bytes out of the image. VerifyPassword, VerifyUserInfo, CanStop and
 * CanRead each recompute a checksum over one of those slices and compare it with the two bytes
 * stored at that section's checksum offset. CanStart combines these checks, and GetStatusCode
 * estimates remaining battery from the capacity, date and current values stored in the image.
 */
namespace Devices
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Xml.Schema;
  using DraveFen.SDK.DraveFenIO;

  internal partial class AlertSettingsMapper : CalibrationReaderBase
  {

    /// <summary>
    /// Set by CanStart from the password checksum; with more than one calibration set, the channel
    /// info checksum must also match.
    /// </summary>
    protected bool PasswordVerified;
    /// <summary>
    /// Set by CanStart from the user info checksum and, with more than one calibration set, the
    /// config checksum; for USRIC4P it is always false.
    /// </summary>
    protected bool UserInfoVerified;
    protected bool ChannelInfoVerified;
    protected uint ExpectedLength;
    protected uint MemorySize2;

    public AlertSettingsMapper()
      : base()
    {}

    internal static uint HeaderLength = 24;
    /// <summary>
    /// Sealed, so subclasses keep these limits and sizes unchanged.
    /// </summary>
    protected sealed override void InitializeDefaults()
    {
      MaxLogInterval = 65535000;
      MaxRecordDelay = 3888000000;
      PasswordBytes = 16;
      UserInfoBytes = 50;
      ChannelInfoBytes = 10;
      ChipType = FlowControl.Hardware;
      MemorySize2 = 1296;
      padRecords = false;
      ExpectedLength = 252;
    }

    protected override bool SupportsBulkRead()
    {
      return false;
    }

    /// <summary>
    /// Returns 0 here; it is virtual so a subclass can supply a different value.
    /// </summary>
    protected virtual uint GetCodePage(FirmwareProfile profile)
    {
      return 0;
    }

    protected override ushort GetStatusCode(FirmwareProfile profile, DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
    {
      // Stored capacities are scaled by ten; a zero initial capacity short-circuits to a fixed
      // result of 10.
      ushort initialCapacity = Convert.ToUInt16(RawData[Convert.ToInt32(profile.BatteryCapacityAddress[0])] * 10);
      if (initialCapacity == 0)
      {
        return 10;
      }
      ushort ratedCapacity = Convert.ToUInt16(RawData[Convert.ToInt32(profile.RatedCapacityAddress[0])] * 10);
      // A stored 255 (2550 after scaling) or 0 counts as unset, so the initial capacity becomes
      // the divisor instead.
      if (ratedCapacity == 0 || ratedCapacity == 2550)
      {
        ratedCapacity = initialCapacity;
      }

      // The date is first read with its bytes reversed; if that gives MinValue or lies more than a
      // day past now, the unreversed byte order is tried.
      DateTime batteryDate = DecodeDate(ByteConverter.ToUInt32(ByteConverter.ReverseBytes(GetByteRange(profile.BatteryDateRange[0], profile.BatteryDateRange[1], RawData))));
      if (batteryDate == DateTime.MinValue || batteryDate > DateTime.UtcNow + TimeSpan.FromDays(1))
      {
        batteryDate = DecodeDate(ByteConverter.ToUInt32(GetByteRange(profile.BatteryDateRange[0], profile.BatteryDateRange[1], RawData)));
      }
      // With no plausible battery date, a coarse value comes from voltage alone: above 300 gives
      // 800, above 290 gives 600, otherwise 400.
      if (batteryDate == DateTime.MinValue || batteryDate > DateTime.UtcNow + TimeSpan.FromDays(1))
      {
        if (productInfo.BatteryVoltage > 300)
        {
          return 800;
        }
        if (productInfo.BatteryVoltage > 290)
        {
          return 600;
        }
        return 400;
      }

      double sleepCurrent = ByteConverter.ToUInt32(ByteConverter.ReverseBytes(GetByteRange(profile.SleepCurrentRange[0], profile.SleepCurrentRange[1], RawData)));
      double activeCurrent = ByteConverter.ToUInt32(ByteConverter.ReverseBytes(GetByteRange(profile.ActiveCurrentRange[0], profile.ActiveCurrentRange[1], RawData)));

      // 0 and 65535 mark an unset current and are replaced by a fixed default, which is lower on
      // firmware version 4; any other stored value is divided by 1000.
      if (sleepCurrent == 0 || sleepCurrent == 65535)
      {
        sleepCurrent = 0.137;
        if (FirmwareVersion == 4)
        {
          sleepCurrent = 0.1;
        }
      }
      else { sleepCurrent = sleepCurrent / 1000.0; }

      if (activeCurrent == 0 || activeCurrent == 65535)
      {
        activeCurrent = 0.576;
        if (FirmwareVersion == 4)
        {
          activeCurrent = 0.42;
        }
      }
      else { activeCurrent = activeCurrent / 1000.0; }

      // Sleep drain covers the whole span from the battery date to the download.
      double sleepLoss = (productInfo.Downloaded - batteryDate).TotalDays * sleepCurrent;

      // Active drain starts at the base date. It falls back to the download time, which gives zero
      // active loss, and is never earlier than the battery date.
      DateTime baseDate = GetBaseDate(profile);
      if (baseDate == DateTime.MinValue)
      {
        baseDate = productInfo.Downloaded;
      }
      if (batteryDate != DateTime.MinValue && baseDate != DateTime.MinValue && baseDate < batteryDate)
      {
        baseDate = batteryDate;
      }
      double activeLoss = (productInfo.Downloaded - baseDate).TotalDays * activeCurrent;

      // The result is per mille of rated capacity, floored at 0. Example: initial and rated
      // capacity are both 100. 100 days at 0.137 gives 13.7, and 10 active days at 0.576 gives
      // 5.76. So 1000 * 80.54 / 100 rounds to 805.
      int remaining = Convert.ToInt32(1000.0 * (initialCapacity - sleepLoss - activeLoss) / ratedCapacity);
      if (remaining < 0)
      {
        remaining = 0;
      }
      BattCapLossCalculated = true;
      return Convert.ToUInt16(remaining);
    }

    protected override ushort CalculateBatteryCapacity(FirmwareProfile profile)
    {
      // Header bytes 13 and 14 form a big-endian value in tenths, rounded to a whole number; 0x04
      // 0xD2 is 1234, which gives 123.
      return (ushort)Math.Round(((HeaderBytes[13] << 8) + HeaderBytes[14]) / 10.0, 0);
    }

    /// <summary>
    /// Takes the password section as a slice starting at its start offset, with length equal to the
    /// distance to its checksum offset. The slice comes from PendingData when usePending is set.
    /// The next three methods do the same for the user info, channel info and config sections.
    /// </summary>
    internal override List<Byte> BuildStartCommand(FirmwareProfile profile, bool usePending = false)
    {
      var command = new List<Byte>();
      command.AddRange(GetByteRange(profile.PasswordStart[0], profile.PasswordChecksum[0] - profile.PasswordStart[0], usePending ? PendingData : RawData));
      return command;
    }
    internal override List<Byte> BuildStopCommand(FirmwareProfile profile, bool usePending = false)
    {
      var command = new List<Byte>();
      command.AddRange(GetByteRange(profile.UserInfoStart[0], profile.UserInfoChecksum[0] - profile.UserInfoStart[0], usePending ? PendingData : RawData));
      return command;
    }
    internal override List<Byte> BuildReadCommand(FirmwareProfile profile, bool usePending = false)
    {
      var command = new List<Byte>();
      command.AddRange(GetByteRange(profile.ChannelInfoStart[0], profile.ChannelInfoChecksum[0] - profile.ChannelInfoStart[0], usePending ? PendingData : RawData));
      return command;
    }
    internal override List<Byte> BuildWriteCommand(FirmwareProfile profile, bool usePending = false)
    {
      var command = new List<Byte>();
      command.AddRange(GetByteRange(profile.ConfigStart[0], profile.ConfigChecksum[0] - profile.ConfigStart[0], usePending ? PendingData : RawData));
      return command;
    }
    protected override bool CanStart(FirmwareProfile profile)
    {
      //Now we check the verification bytes.
      PasswordVerified = VerifyPassword(profile);
      // TryReadCalibration returns false in this class, so a failed checksum stays failed unless a
      // subclass overrides it.
      if (PasswordVerified == false)
      {
        PasswordVerified = TryReadCalibration(profile, 0);
      }
      if (CalibrationSets.Count > 1 && PasswordVerified)
      {
        PasswordVerified &= CanStop(profile);
      }
      // USRIC4P skips the user info check and counts it as unverified, without marking calibration
      // pending.
      if (DeviceID != DEVICE_TYPE.USRIC4P)
      {
        UserInfoVerified = VerifyUserInfo(profile);
        if (UserInfoVerified == false)
        {
          CalibrationPending = true;
        }
      }
      else
      {
        UserInfoVerified = false;
      }
      // The &= still calls CanRead when UserInfoVerified is already false. Any failure here marks
      // calibration pending, for USRIC4P as well.
      if (CalibrationSets.Count > 1)
      {
        UserInfoVerified &= CanRead(profile);
        if (UserInfoVerified == false)
        {
          CalibrationPending = true;
        }
      }
      // Either verified path is enough to allow the start.
      if (UserInfoVerified || PasswordVerified)
      {
        return true;
      }
      return false;
    }

    internal override List<Byte> GetDeviceData(FirmwareProfile profile)
    {
      // The list holds the stored password checksum bytes, then the checksum recomputed from
      // RawData, then the same pair for the user info section.
      var deviceData = new List<Byte>(8)
      {
        RawData[(Int32)profile.PasswordChecksum[0]],
        RawData[(Int32)profile.PasswordChecksum[0] + 1]
      };
      var checksum = ByteConverter.ComputeChecksum(BuildStartCommand(profile, false).ToArray());
      deviceData.AddRange(checksum);
      deviceData.Add(RawData[(Int32)profile.UserInfoChecksum[0]]);
      deviceData.Add(RawData[(Int32)profile.UserInfoChecksum[0] + 1]);
      checksum = ByteConverter.ComputeChecksum(BuildStopCommand(profile, false).ToArray());
      deviceData.AddRange(checksum);
      return deviceData;
    }

    protected override bool TryReadCalibration(FirmwareProfile profile, int index)
    {
      return false;
    }

    private bool VerifyPassword(FirmwareProfile profile)
    {
      var command = BuildStartCommand(profile);
      var checksum = ByteConverter.ComputeChecksum(command.ToArray());
      // Both stored bytes must equal the first two checksum bytes; VerifyUserInfo, CanStop and
      // CanRead repeat this for their own sections.
      if(RawData[(Int32)profile.PasswordChecksum[0]] == checksum[0])
      {
        if(RawData[(Int32)profile.PasswordChecksum[0] + 1] == checksum[1])
        {
          return true;
        }
      }
      return false;
    }

    private bool VerifyUserInfo(FirmwareProfile profile)
    {
      var command = BuildStopCommand(profile);
      var checksum = ByteConverter.ComputeChecksum(command.ToArray());
      if(RawData[(Int32)profile.UserInfoChecksum[0]] == checksum[0])
      {
        if(RawData[(Int32)profile.UserInfoChecksum[0] + 1] == checksum[1])
        {
          return true;
        }
      }
      return false;
    }
    protected override bool CanStop(FirmwareProfile profile)
    {
      // Checks the channel info section checksum, using the slice built by BuildReadCommand.
      var command = BuildReadCommand(profile);
      var checksum = ByteConverter.ComputeChecksum(command.ToArray());
      if(RawData[(Int32)profile.ChannelInfoChecksum[0]] == checksum[0])
      {
        if(RawData[(Int32)profile.ChannelInfoChecksum[0] + 1] == checksum[1])
        {
          return true;
        }
      }
      return false;
    }
    protected override bool CanRead(FirmwareProfile profile)
    {
      // Checks the config section checksum, using the slice built by BuildWriteCommand.
      var command = BuildWriteCommand(profile);
      var checksum = ByteConverter.ComputeChecksum(command.ToArray());
      if(RawData[(Int32)profile.ConfigChecksum[0]] == checksum[0])
      {
        if(RawData[(Int32)profile.ConfigChecksum[0] + 1] == checksum[1])
        {
          return true;
        }
      }
      return false;
    }

    internal override ERROR_CODES ValidateConfig(FirmwareProfile profile, ProductInfo productInfo, DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
    {
      // Only when SHOW_COUNT_SUMDAYS is set is a one-byte command written to the command address,
      // and the write's error code is returned as is; otherwise SUCCESS comes back without
      // touching the device.
      if (productInfo.DAControl.HasFlag(DACONTROL_FLAGS.SHOW_COUNT_SUMDAYS))
      {
          var command = new List<Byte>{ 0x36 } ;
          return handle.Channel.WriteCommand(profile.CommandAddress[0], command, ReadMode.Continuous, 2);
      }
      return ERROR_CODES.SUCCESS;
    }
  }
}
