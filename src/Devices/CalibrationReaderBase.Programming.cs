/*
 * Turns a product's settings into a device memory image and then writes it to a calibration
 * reader. Connect checks the firmware type, calibration state, PC clock, lease and battery. It
 * then stages timers, the time zone, presets and a checksum into RawData through _UploadTimer and
 * _WriteEEPROM, writes the changed blocks and finally writes the start header.
 * GetAdjustedLogInterval fits the interval to the duration limit and also changes the product it
 * is given. EstimateBatteryLevel works out battery use from a counter byte and two stored
 * timestamps in RawData.
 */
using DraveFen.SDK.DraveFenIO;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Devices
{
  internal abstract partial class CalibrationReaderBase : DeviceBase
  {
    /// <summary>
    /// Works in whole seconds: LogInterval is divided by 1000. It also changes product: a duration
    /// limit clears LOGGING_CONTINUOUS and may lower NumReadingsConfig, and Connect reads both
    /// afterwards. For example, with 2000 readings, a 60 s interval and a limit worth 86400
    /// seconds, 60*2000 = 120000 is too long, so the interval becomes 86400/2000 = 43.
    /// </summary>
    protected UInt16 GetAdjustedLogInterval(ProductInfo product, DraveFenHandle handle)
    {
      uint interval = product.LogInterval / 1000;
      uint durationMax = 0;
      // Restricted users and super users get the limit from the supplied product; everyone else
      // gets the limit already on the handle's product.
      if (ReaderOptions.Instance.AllowRestricted || ReaderOptions.Instance.SuperUser)
      {
        durationMax = product.DurationLimit;
      }
      else
      {
        durationMax = handle.Product.DurationLimit;
      }
      if (durationMax > 0)
      {
        if (product.DeviceFlags.HasFlag(DEVICE_FLAGS.LOGGING_CONTINUOUS))
        {
          product.DeviceFlags &= ~DEVICE_FLAGS.LOGGING_CONTINUOUS;
        }
        if ((interval * product.NumReadingsConfig) > (durationMax * DeviceConstants.SecondsPerDay))
        {
          interval = (durationMax * DeviceConstants.SecondsPerDay) / product.NumReadingsConfig;
        }
      }
      // The clamp to the Min/Max bounds runs after the duration fit, so it can push the interval
      // back above the fitted value.
      if (interval < (MinLogInterval / 1000))
      {
        interval = (MinLogInterval / 1000);
      }
      if (interval > (MaxLogInterval / 1000))
      {
        interval = (MaxLogInterval / 1000);
      }
      // Checks again after clamping; if the clamp made the run too long, the reading count is cut
      // to fit the limit instead.
      if ((durationMax > 0) && ((interval * product.NumReadingsConfig) > (durationMax * DeviceConstants.SecondsPerDay)))
      {
        product.NumReadingsConfig = (durationMax * DeviceConstants.SecondsPerDay) / interval;
      }

      // On firmware 5, an interval equal to a reserved value is stepped down by one second.
      if (FirmwareVersion == 5)
      {
        if (ByteConverter.IsReservedValue((int)interval))
        {
          interval--;
        }
      }
      return (UInt16)interval;
    }

    /// <summary>
    /// The base versions of ValidateConfig, GetDefaultStatus and PrepareDevice do nothing special;
    /// derived classes can override them.
    /// </summary>
    internal virtual ERROR_CODES ValidateConfig(FirmwareProfile ch, ProductInfo product, DraveFenHandle handle)
    {
      return ERROR_CODES.SUCCESS;
    }

    internal virtual StatusFlags GetDefaultStatus()
    {
      return StatusFlags.Reserved;
    }

    internal override ERROR_CODES Connect(FirmwareProfile ch, ProductInfo product, DraveFenHandle handle, bool doReset = true)
    {
      // A firmware mismatch is accepted only for firmware 7 talking to a USRIC model.
      if (FirmwareVersion != ByteConverter.GetFirmwareVersion(product.DeviceModel))
      {
        if (FirmwareVersion != 7 || product.DeviceModel != DEVICE_TYPE.USRIC)
          return ERROR_CODES.DIFF_LOGGER_TYPES;
      }

      if (CalibrationPending)
      {
        ErrorCode = ERROR_CODES.CALIBRATION;
        return ErrorCode;
      }

      // check the system clock first...
      double diff = (DateTime.Now - DateTime.Parse(ResourceStrings.GetString(8130))).TotalSeconds;
      // A negative difference means the PC clock is earlier than the date read from the resource
      // string, so connecting is refused.
      if (diff < 0)
      {
        ErrorCode = ERROR_CODES.INVALID_PC_CLOCK;
        return ErrorCode;
      }

      ErrorCode = CheckLeaseExpired(ch, product, handle);
      if (ErrorCode != ERROR_CODES.SUCCESS)
      {
        return ErrorCode;
      }
      // Cuts RawData down to the device memory size, so any later index into the image stays
      // within the first MemorySize[0] bytes.
      if (RawData.Count > ch.MemorySize[0])
      {
        RawData.RemoveRange(System.Convert.ToInt32(ch.MemorySize[0]), System.Convert.ToInt32(RawData.Count - ch.MemorySize[0]));
      }
      if (FirmwareVersion == 5)
      {
        // On firmware 5 with product ID 2, users who are not super users get a disconnect, and its
        // result is returned.
        if (ProductID == 2)
        {
          if (!ReaderOptions.Instance.SuperUser)
          {
            ErrorCode = Disconnect(ch, product, handle);
            return ErrorCode;
          }
        }
      }

      if (doReset)
      {
        ErrorCode = ValidateConfiguration(ch, product, handle);
        if (ErrorCode != ERROR_CODES.SUCCESS)
        {
          return ErrorCode;
        }
      }

      if (FirmwareVersion == 3)
      {
        BindHandle(ch, product, handle);
        if (product.Battery == 0)
        {
          ErrorCode = ERROR_CODES.BATTERY_LOW_NO_UPLOAD;
          return ErrorCode;
        }
      }

      // The status is refreshed before the logging check, because the status byte written below
      // comes from LTStatus.
      UpdateStatus();

      // Stops a device that is logging: it clears the logging flag in the image and writes the
      // status with bit 0x80 cleared straight to the device. The 50 ms pause follows that write.
      if (product.DeviceFlags.HasFlag(DEVICE_FLAGS.LOGGING_CURRENTLY))
      {
        RawData[System.Convert.ToInt32(ch.LoggingFlagAddress[0])] = 0;
        byte newStatus = (byte)((int)this.LTStatus & ~0x80);
        ErrorCode = WriteByteAt(handle.Channel, newStatus, ch.StatusAddress[0]);
        Thread.Sleep(50);
      }

      if (ErrorCode != ERROR_CODES.SUCCESS)
      {
        handle.ErrorDetails = ResourceStrings.GetString(3088);
        return ErrorCode;
      }

      // Writes the stored calibration bytes to addresses 160 and 161, then sets the image copies
      // to 1 where a byte is zero and 0 otherwise. FixCalibration is cleared afterwards, so this
      // runs once.
      if (FixCalibration)
      {
        _WriteEEPROM(160, CalibrationBytes[0]);
        _WriteEEPROM(161, CalibrationBytes[1]);
        RawData[160] = (byte)((CalibrationBytes[0] != 0) ? 0 : 1);
        RawData[161] = (byte)((CalibrationBytes[1] != 0) ? 0 : 1);
        FixCalibration = false;
      }

      // An address of 0 means the profile has no such field, so the upload is skipped; the same
      // rule holds for each address check below.
      if (ch.ElapsedTimeAddress[0] != 0)
      {
        _UploadTimer(ch.ElapsedTimeAddress[0], 0, false);
      }
      if (ch.RecordCountAddress[0] != 0)
      {
        _UploadTimer(ch.RecordCountAddress[0], 0, false);
      }

      if (ch.LogIntervalAddress[0] != 0)
      {
        // Must run before the LOGGING_CONTINUOUS check below, because it can clear that flag and
        // change NumReadingsConfig.
        _UploadTimer(ch.LogIntervalAddress[0], (UInt16)GetAdjustedLogInterval(product, handle), false);
      }

      // Continuous logging writes 0 to the readings limit; otherwise the possibly adjusted reading
      // count is written.
      if (product.DeviceFlags.HasFlag(DEVICE_FLAGS.LOGGING_CONTINUOUS))
      {
        if (ch.ReadingsLimitAddress[0] != 0)
        {
          _UploadTimer(ch.ReadingsLimitAddress[0], 0, false);
        }
      }
      else
      {
        if (ch.ReadingsLimitAddress[0] != 0)
        {
          _UploadTimer(ch.ReadingsLimitAddress[0], (UInt16)product.NumReadingsConfig, false);
        }
      }
      if (ch.StartDelayAddress[0] != 0)
      {
        // StartDelay is in milliseconds and is stored as seconds.
        _UploadTimer(ch.StartDelayAddress[0], (UInt16)(product.StartDelay / 1000), false);
      }

      if (product.DeviceFlags.HasFlag(DEVICE_FLAGS.ENABLED_PRESTART))
      {
        if (ch.PreStartAddress[0] != 0)
        {
          uint indEvent = (uint)(DateTime.Now - ProductTimeStart).TotalSeconds;
          indEvent += product.LogInterval / 1000;
          if (ByteConverter.IsReservedValue(indEvent))
          {
            indEvent++;
          }
          _UploadTimer(ch.PreStartAddress[0], (uint)(DateTime.Now - ProductTimeStart).TotalSeconds + (product.LogInterval / 1000), false);
        }
      }

      // Uses the negated UTC offset in minutes, plus 60 during daylight saving time, and stores it
      // as a count of 15-minute steps. For example, an offset of +120 in summer gives -120 + 60 =
      // -60, which is stored as -4.
      int tzOffset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes * (-1);
      if (TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now))
      {
        tzOffset += 60;
      }

      _WriteEEPROM(ch.TimeZoneAddress[0], ByteConverter.ToSignedByte(tzOffset / 15));
      if (ReaderOptions.Instance.AllowRestricted || ReaderOptions.Instance.SuperUser)
      {
        if (ch.DurationLimitAddress[0] != 0)
        {
          // Only the byte at index 1 of the duration limit's byte form is stored.
          _WriteEEPROM(ch.DurationLimitAddress[0], ByteConverter.ToBytes(product.DurationLimit, false)[1]);
        }
      }
      WriteConfiguration(ch, product, handle);
      OnConfigure(ch, product, handle);
      StoreProductInfo(ch, product, false);
      if (FirmwareVersion != 2)
      {
        // A preset status above 128 has 128 taken off, and the preset checksum is rebuilt from
        // BuildStartCommand. A value of exactly 128 is left as it is.
        if (ch.PresetStatusAddress[0] > 0)
        {
          byte status = RawData[Convert.ToInt32(ch.PresetStatusAddress[0])];
          if (status > 128)
          {
            status -= 128;
            _WriteEEPROM(ch.PresetStatusAddress[0], status);

            List<byte> recs = BuildStartCommand(ch, true);

            byte[] ch16BitArray = ByteConverter.GetChecksumBytes(recs.ToArray());
            _WriteEEPROM(ch.PresetChecksumAddress[0], ch16BitArray[0]);
            _WriteEEPROM(ch.PresetChecksumAddress[0] + 1, ch16BitArray[1]);
          }
        }
      }
      else
      {
        if (ch.LegacyPresetStatusAddress[0] > 0)
        {
          byte status = RawData[Convert.ToInt32(ch.LegacyPresetStatusAddress[0])];
          // On firmware 2, a legacy preset status above 63 is masked down to its low six bits, and
          // the checksum is rebuilt from BuildStopCommand.
          if (status > 63)
          {
            status &= 0x3F;
            _WriteEEPROM(ch.LegacyPresetStatusAddress[0], status);

            List<byte> recs = BuildStopCommand(ch, true);

            byte[] ch16BitArray = ByteConverter.GetChecksumBytes(recs.ToArray());
            _WriteEEPROM(ch.LegacyPresetChecksumAddress[0], ch16BitArray[0]);
            _WriteEEPROM(ch.LegacyPresetChecksumAddress[0] + 1, ch16BitArray[1]);
          }
        }
      }

      ErrorCode = Disconnect(ch, product, handle);
      // The image checksum is computed after every staged write above, so it covers them; the
      // changed blocks are then sent to the device.
      _UploadTimer(ch.ChecksumAddress[0], ComputeChecksum(ch, true), false);
      ErrorCode = WriteChangedBlocks(handle.Channel, ch);
      if (ErrorCode != ERROR_CODES.SUCCESS)
      {
        handle.ErrorDetails = ResourceStrings.GetString(3151);
        return ErrorCode;
      }
      // The header is written last, once the configuration blocks have been stored.
      ErrorCode = WriteDeviceHeader(ch, product, handle);
      return ErrorCode;
    }

    internal virtual ERROR_CODES WriteDeviceHeader(FirmwareProfile ch, ProductInfo product, DraveFenHandle handle)
    {
      ErrorCode = PrepareDevice(ch, product, handle);
      if (ErrorCode != ERROR_CODES.SUCCESS)
      {
        return ErrorCode;
      }

      // Builds the indicator bytes: the seconds from ProductTimeStart to now, then the next-start
      // seconds or three zero bytes, then two zero bytes. Any seconds value equal to a reserved
      // value is moved up by one.
      List<byte> _indicatorArray = new List<byte>(10);
      FrameFlags status = FrameFlags.Start;
      uint indEvent = (uint)(DateTime.Now - ProductTimeStart).TotalSeconds;
      if (ByteConverter.IsReservedValue(indEvent))
      {
        indEvent++;
      }
      _indicatorArray.AddRange(ByteConverter.ToBytes(indEvent, false));

      if (product.StartMethod == START_METHOD.DATE_TIME || product.DeviceFlags.HasFlag(DEVICE_FLAGS.ENABLED_PRESTART))
      {
        // A scheduled start is always at least 10 seconds in the future, and product.NextStart is
        // updated to match.
        if (product.NextStart < DateTime.Now + new TimeSpan(0, 0, 10))
        {
          product.NextStart = DateTime.Now + new TimeSpan(0, 0, 10);
        }
        indEvent = (uint)(product.NextStart - ProductTimeStart).TotalSeconds;
        if (ByteConverter.IsReservedValue(indEvent))
        {
          indEvent++;
        }
        _indicatorArray.AddRange(ArrayExtensions.Slice<byte>(ByteConverter.ToBytes(indEvent, false), 1, 4));
      }
      else
      {
        _indicatorArray.Add(0);
        _indicatorArray.Add(0);
        _indicatorArray.Add(0);
      }

      _indicatorArray.Add(0);
      _indicatorArray.Add(0);

      // On these older firmware revisions, address 95 is set to zero before the indicator bytes
      // are written.
      if ((FirmwareVersion == 1 && RevisionMajor < 4 && RevisionMinor < 1) ||
          (FirmwareVersion == 2 && RevisionMajor < 1 && RevisionMinor < 4))
      {
        ErrorCode = WriteByteAt(handle.Channel, 0, 95);
        if (ErrorCode != ERROR_CODES.SUCCESS)
        {
          return ErrorCode;
        }
      }

      ErrorCode = WriteBytesAt(handle.Channel, _indicatorArray, ch.IndicatorAddress[0]);
      if (ErrorCode != ERROR_CODES.SUCCESS)
      {
        return ErrorCode;
      }

      ErrorCode = WriteByteAt(handle.Channel, (byte)status, ch.StartStatusAddress[0]);

      if (ErrorCode != ERROR_CODES.SUCCESS)
      {
        return ErrorCode;
      }

      // On firmware 3 with button-sleep start, the Start status that was just written is
      // overwritten with Retry|Broadcast.
      if (FirmwareVersion == 3)
      {
        if (product.StartMethod == START_METHOD.BUTTON_SLEEP)
        {
          status = FrameFlags.Retry | FrameFlags.Broadcast;
          ErrorCode = WriteByteAt(handle.Channel, (byte)status, ch.StartStatusAddress[0]);
          if (ErrorCode != ERROR_CODES.SUCCESS)
          {
            return ErrorCode;
          }
        }
      }

      // When logging is disabled, the device status is read back, and that read's result becomes
      // the return value.
      if (product.DeviceFlags.HasFlag(DEVICE_FLAGS.DISABLE_LOGGING))
      {
        ErrorCode = ReadDeviceStatus(handle.Channel, ch);
      }
      return ErrorCode;
    }

    internal virtual ERROR_CODES PrepareDevice(FirmwareProfile ch, ProductInfo product, DraveFenHandle handle)
    {
      return ERROR_CODES.SUCCESS;
    }

    internal void RefreshProductInfo(ref ProductInfo product)
    {
      LoadProductInfo(ref product);
    }

    /// <summary>
    /// A zero length gives a one-byte zero array instead of an empty one; otherwise it copies
    /// length bytes starting at start.
    /// </summary>
    internal byte[] GetByteRange(uint start, uint length, List<byte> data)
    {
      if (length == 0)
        return new byte[1];
      else
      return data.GetRange(Convert.ToInt32(start), Convert.ToInt32(length)).ToArray();
    }

    protected virtual int EstimateBatteryLevel(FirmwareProfile ch, ProductInfo product)
    {
      const double tau = 0.713;
      // The counter byte is scaled by 10, so a stored 5 becomes 50.
      int cou = System.Convert.ToInt32(RawData[System.Convert.ToInt32(ch.BatteryCounterAddress[0])] * 10);
      double minLost = 0, maxLost = 0, battLost = 0;
      DateTime minTime = DecodeDate(ByteConverter.ToUInt32(GetByteRange(ch.MinTimeRange[0], ch.MinTimeRange[1], RawData)));
      // For SRIC4 and SRIL8, a zero counter is replaced with 15 or 60. This needs the current date
      // to be before one resource date, a voltage above 270 and a min timestamp between two other
      // resource dates.
      if ((DeviceID == DEVICE_TYPE.SRIC4) || (DeviceID == DEVICE_TYPE.SRIL8))
      {
        if (DateTime.Now < DateTime.Parse(ResourceStrings.GetString(8151)))
        {
          if (cou == 0)
          {
            if (product.BatteryVoltage > 270)
            {
              if (minTime > DateTime.Parse(ResourceStrings.GetString(8190)))
              {
                if (minTime < DateTime.Parse(ResourceStrings.GetString(8229)))
                {
                  cou = (DeviceID == DEVICE_TYPE.SRIC4) ? 15 : 60;
                }
              }
            }
          }
        }
      }
      // A timestamp that is MinValue, more than a day ahead or earlier than ProductTimeStart is
      // decoded again with its bytes swapped. The same is done for maxTime below.
      if ((minTime == DateTime.MinValue) || (minTime > DateTime.UtcNow + TimeSpan.FromDays(1) || (minTime < ProductTimeStart)))
      {
        minTime = DecodeDate(ByteConverter.ToUInt32(ByteConverter.SwapBytes(GetByteRange(ch.MinTimeRange[0], ch.MinTimeRange[1], RawData))));
      }
      if (minTime != DateTime.MinValue && minTime < DateTime.UtcNow)
      {
        minLost = (DateTime.UtcNow - minTime).TotalDays * 0.137;
      }

      DateTime maxTime = DecodeDate(ByteConverter.ToUInt32(GetByteRange(ch.MaxTimeRange[0], ch.MaxTimeRange[1], RawData)));
      if ((maxTime == DateTime.MinValue) || (maxTime > DateTime.UtcNow + TimeSpan.FromDays(1) || (maxTime < ProductTimeStart)))
      {
        maxTime = DecodeDate(ByteConverter.ToUInt32(ByteConverter.SwapBytes(GetByteRange(ch.MaxTimeRange[0], ch.MaxTimeRange[1], RawData))));
      }
      if (maxTime != DateTime.MinValue)
      {
        if (maxTime < DateTime.UtcNow)
        {
          maxLost = (DateTime.UtcNow - maxTime).TotalDays * 0.576;
        }
      }
      // If minTime is still invalid, the loss comes from the counter times Battery instead, and is
      // capped at 255.
      if ((minTime == DateTime.MinValue) || (minTime > DateTime.UtcNow + TimeSpan.FromDays(1) || (minTime < ProductTimeStart)))
      {
        battLost = (System.Convert.ToDouble(cou * product.Battery) / 1000.0) / tau;

        if (battLost > 255)
        {
          battLost = 255;
        }
      }
      else
      {
        // For example, cou 50 with minTime 10 days ago (1.37) and maxTime 5 days ago (2.88) gives
        // (50 - 1.37 - 2.88) / 0.713 ≈ 64.17, which is returned as 64. Negative results are raised
        // to 0.
        battLost = (cou - minLost - maxLost) / tau;
      }
      if (battLost < 0)
      {
        battLost = 0;
      }
      return Convert.ToInt32(battLost);
    }
  }
}
