/*
 * Builds a ProductInfo from a device's raw memory image while a response is parsed, and defines
 * two device models that reuse that parsing. ParseResponse reads bytes from RawData at addresses
 * given by the FirmwareProfile. From them it sets capability flags by device type and revision,
 * the battery level and remaining life, holdoff priority and lease-expiry flags. It then runs
 * calibration validation, alert-setting loading, sensor-table reading and sensor configuration, in
 * that order. Each device constructor sets its identity, memory sizes and temperature limits, and
 * its flag argument sets ChannelInfoVerified, which steers several of the parsing branches.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Text;
using System.Windows.Forms;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    internal partial class AlertSettingsMapper : CalibrationReaderBase
    {
        protected override ERROR_CODES ParseResponse(FirmwareProfile profile, ref ProductInfo PI, List<byte> data)
        {
            // The type branches assign ExtraFlags with = rather than |=, so any flags already on
            // PI are dropped here. Every later step only adds flags.
            if (this.DeviceID == DEVICE_TYPE.USRID16)
            {
                PI.ExtraFlags = EXTRA_FLAGS.FIXED_CELL;
                PI.ExtraFlags |= EXTRA_FLAGS.CAN_QUICKSTART;
            }
            else if (this.DeviceID == DEVICE_TYPE.UTRID16 || this.DeviceID == DEVICE_TYPE.UTRED16)
            {
                PI.ExtraFlags = EXTRA_FLAGS.REPLACEABLE_CELL;
                PI.ExtraFlags |= EXTRA_FLAGS.CAN_QUICKSTART;
            }
            else if (this.DeviceID == DEVICE_TYPE.UTRED30WIFI || this.DeviceID == DEVICE_TYPE.UTRED3016R || this.DeviceID == DEVICE_TYPE.UHADO16)
            {
                PI.ExtraFlags = EXTRA_FLAGS.REPLACEABLE_CELL;
                PI.ExtraFlags |= EXTRA_FLAGS.CAN_QUICKSTART;
                PI.ExtraFlags |= EXTRA_FLAGS.SUPPORTS_MINMAX_RESET;
            }
            else
            {
                PI.ExtraFlags = EXTRA_FLAGS.FIXED_CELL;
            }

            PI.ExtraFlags |= EXTRA_FLAGS.CAN_BUTTON_STOP;

            if (this.ChannelInfoVerified)
            {
                PI.ExtraFlags |= EXTRA_FLAGS.TRID_CAN_FORMAT_UPGRADE_2;
            }

            // On these models, unverified channel info marks the data as leased trips; the lease
            // check further down reads this flag.
            if (this.DeviceID == DEVICE_TYPE.USRIC4 || this.DeviceID == DEVICE_TYPE.USRIC8 || this.DeviceID == DEVICE_TYPE.USRIC8M || this.DeviceID == DEVICE_TYPE.USRIC16M || this.DeviceID == DEVICE_TYPE.USRID16)
            {
                if (!this.ChannelInfoVerified)
                {
                    this.DataFlags |= DATA_FLAGS.LEASED_TRIPS;
                }
            }

            // With the Execute access bit set, the battery is not read: fixed values and a battery
            // warning are reported instead.
            if (this.UStatus.HasFlag(AccessFlags.Execute))
            {
                PI.Battery = 1000;
                PI.BatteryVoltage = 999;
                PI.DaysRemainLife = 0;
                PI.ExtraFlags |= EXTRA_FLAGS.BATTERY_WARNING;
            }
            else
            {
                PI.BatteryVoltage = CalculateBatteryCapacity(profile);
                // The threshold byte is scaled by ten, and anything outside 250 to 360 falls back
                // to 260. For example, byte 30 gives 300 and is kept, but byte 40 gives 400 and
                // becomes 260.
                int lowVoltage = this.RawData[Convert.ToInt32(profile.BatteryThresholdAddress[0])] * 10;
                if (lowVoltage > 360 || lowVoltage < 250)
                {
                    lowVoltage = 260;
                }

                if (this.UStatus.HasFlag(AccessFlags.Read))
                {
                    bool isSric = this.DeviceID == DEVICE_TYPE.USRIC4 || this.DeviceID == DEVICE_TYPE.USRIC4P || this.DeviceID == DEVICE_TYPE.USRIC8 || this.DeviceID == DEVICE_TYPE.USRIC16M || this.DeviceID == DEVICE_TYPE.USRIC8M;
                    // When status bit 0 is clear on one of these models, the level comes from
                    // GetStatusCode and is capped at 200 once voltage reaches the threshold.
                    // Otherwise the level is simply 1000 or 0 by voltage, with remaining days set
                    // to -1.
                    if ((this.RawData[(int)profile.StatusAddress[0]] & 1) == 0 && isSric)
                    {
                        PI.Battery = GetStatusCode(profile, PI);
                        if (PI.Battery > 200 && PI.BatteryVoltage <= lowVoltage)
                        {
                            PI.Battery = 200;
                        }
                        PI.DaysRemainLife = EstimateBatteryLevel(profile, PI);
                    }
                    else
                    {
                        PI.Battery = 1000;
                        PI.DaysRemainLife = -1;
                        if (PI.BatteryVoltage <= lowVoltage)
                        {
                            PI.Battery = 0;
                            PI.DaysRemainLife = -1;
                        }
                    }

                    // Whichever branch ran, a voltage of 250 or below forces the level to zero.
                    if (PI.BatteryVoltage <= 250)
                    {
                        PI.Battery = 0;
                    }
                }
                else
                {
                    // Without Read access, the level is reported as empty and the remaining days
                    // as unknown.
                    PI.Battery = 0;
                    PI.DaysRemainLife = -1;
                }
            }

            // PDFInfo is created when null because the holdoff check below writes into its flags.
            if (this.DeviceID != DEVICE_TYPE.USRIC4)
            {
                if (PI.PDFInfo == null)
                {
                    PI.PDFInfo = new PDFInfo();
                }

                PI.ExtraFlags |= EXTRA_FLAGS.USBLT_CAN_GENERATE_FILES;

                // Each feature is granted if any one comparison passes. For example, RevisionMajor
                // 1, RevisionMinor 9 and FirmwareVersion 5 give ADV_OPTIONS_1 and 12HR but not
                // HOLDOFF, because 9 is not above 10.
                if (this.RevisionMajor > 0 || this.FirmwareVersion > 6)
                {
                    PI.ExtraFlags |= EXTRA_FLAGS.USBLT_ADV_OPTIONS_1;
                }
                if (this.RevisionMajor > 1 || this.RevisionMinor > 8 || this.FirmwareVersion > 6)
                {
                    PI.ExtraFlags |= EXTRA_FLAGS.USBLT_CAN_12HR_DISPLAY;
                }
                if (this.RevisionMajor > 1 || this.RevisionMinor > 10 || this.FirmwareVersion > 6)
                {
                    PI.ExtraFlags |= EXTRA_FLAGS.CAN_HOLDOFF;
                }

                if (this.DeviceID != DEVICE_TYPE.USRIC4 && this.DeviceID != DEVICE_TYPE.USRIC8 && this.DeviceID != DEVICE_TYPE.UTRIX16 && this.DeviceID != DEVICE_TYPE.USRIC4P)
                {
                    PI.ExtraFlags |= EXTRA_FLAGS.EXPANDED_DELAY_VALUES;
                }

                if (PI.ExtraFlags.HasFlag(EXTRA_FLAGS.CAN_HOLDOFF))
                {
                    // Only a holdoff byte from 1 to 15 prioritises communications; 0 or 16 and up
                    // leave the flag clear.
                    if (this.RawData[(int)profile.HoldoffAddress[0]] > 0 && this.RawData[(int)profile.HoldoffAddress[0]] < 16)
                    {
                        PI.PDFInfo.PDFExtraFlags |= PDF_EXTRA_FLAGS.PRIORITISE_COMS;
                    }
                }
            }

            if (this.DataFlags.HasFlag(DATA_FLAGS.LEASED_TRIPS) || !this.ChannelInfoVerified)
            {
                // The lease counts as expired once the start count reaches a positive configured
                // maximum. A zero lease value flags only the analyzer; any other value also flags
                // the preset.
                if (PI.NumberOfStarts != 0 && PI.MaxStartsConfig > 0 && PI.NumberOfStarts >= PI.MaxStartsConfig)
                {
                    if (ByteConverter.ToUInt32(GetByteRange(profile.LeaseRange[0], profile.LeaseRange[1], this.RawData)) == 0)
                    {
                        PI.ExtraFlags |= EXTRA_FLAGS.LEASE_EXPIRED_ANALYZER;
                    }
                    else
                    {
                        PI.ExtraFlags |= EXTRA_FLAGS.LEASE_EXPIRED_ANALYZER | EXTRA_FLAGS.LEASE_EXPIRED_PRESET;
                    }
                }
            }

            // The calibration result is what gets returned, but the three following calls run
            // whether or not it succeeded.
            ERROR_CODES result = ValidateCalibration(profile);
            LoadAlertSettings(profile, ref PI);
            ReadSensorTable(profile);
            ConfigureSensor(profile, ref PI, 0);
            return result;
        }
    }

    class Ric16MDevice : AlertSettingsMapper
    {
        /// <summary>
        /// Model-specific values are set after the two initialisation calls. is30V2 becomes
        /// ChannelInfoVerified, which turns on the format-upgrade flag and skips lease marking in
        /// ParseResponse.
        /// </summary>
        public Ric16MDevice(bool is30V2 = false)
            : base()
        {
            PreInitialize();
            InitializeDefaults();
            this.MinLogInterval = 60000;
            this.DeviceModel = DEVICE_TYPE.USRIC;
            this.DeviceID = DEVICE_TYPE.USRIC16M;
            this.ProductName = ResourceStrings.GetString(3542);
            this.MaxBuffer = 16256; // max data limit
            this.MemorySize = 32768;
            this.LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
            this.UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_SRIC;
            this.ChannelInfoVerified = is30V2;
        }

        protected override bool SupportsBulkRead()
        {
            return false;
        }

        /// <summary>
        /// Accepts register revisions 0, 1 and 2 only.
        /// </summary>
        internal override bool IsValidRegister(byte rev)
        {
            return (rev <= 2);
        }

        /// <summary>
        /// RevisionMajor 6 is above every threshold ParseResponse compares RevisionMajor with.
        /// </summary>
        protected override void ApplyProductInfo(ref ProductInfo PI)
        {
            this.RevisionMajor = 6;
            PI.Version = ResourceStrings.GetString(3533);
            PI.NumReadingsConfig = 16000; //16000 readings in memory

            PI.DeviceFlags |= DEVICE_FLAGS.LEASE_CONTROL;
            PI.ExtraFlags |= EXTRA_FLAGS.CAN_BUTTON_STOP | EXTRA_FLAGS.USBLT_CAN_GENERATE_FILES | EXTRA_FLAGS.USBLT_ADV_OPTIONS_1 | EXTRA_FLAGS.EXPANDED_DELAY_VALUES | EXTRA_FLAGS.CAN_HOLDOFF;
        }

        /// <summary>
        /// If the battery registration date can be read and falls before the cutoff, the lower
        /// temperature limit switches to the TICT value. In every case this returns SUCCESS.
        /// </summary>
        internal override ERROR_CODES Identify(ref ProductInfo PI)
        {
            bool bResult = false;
            DateTime dtBatRegDate = ByteConverter.GetBatteryRegDate(PI, ref bResult);
            DateTime dtBottomUpperTempLimit = new DateTime(2018, 12, 31);
            if (bResult)
            {
                if (dtBatRegDate < dtBottomUpperTempLimit)
                {
                    this.LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_TICT;
                }
            }

            return ERROR_CODES.SUCCESS;
        }


    }

    class Ric4Device : AlertSettingsMapper
    {
        /// <summary>
        /// Same construction pattern as the 16M model with a quarter of its buffer and memory;
        /// testGNBat becomes ChannelInfoVerified.
        /// </summary>
        public Ric4Device(bool testGNBat = false)
            : base()
        {
            PreInitialize();
            InitializeDefaults();
            this.MinLogInterval = 60000;
            this.DeviceModel = DEVICE_TYPE.USRIC;
            this.DeviceID = DEVICE_TYPE.USRIC4;
            this.ProductName = ResourceStrings.GetString(3568);
            this.MaxBuffer = 4064;
            this.MemorySize = 8192;
            this.LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
            this.UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_SRIC;
            this.ChannelInfoVerified = testGNBat;
        }

        protected override bool SupportsBulkRead()
        {
            return false;
        }

        /// <summary>
        /// Unlike the 16M model, this adds no ExtraFlags. As USRIC4, it also skips the
        /// file-generation and revision-feature block in ParseResponse.
        /// </summary>
        protected override void ApplyProductInfo(ref ProductInfo PI)
        {
            this.RevisionMajor = 1;
            PI.Version = ResourceStrings.GetString(3559);
            PI.NumReadingsConfig = 3500;

            PI.DeviceFlags |= DEVICE_FLAGS.LEASE_CONTROL;
        }
    }
}
