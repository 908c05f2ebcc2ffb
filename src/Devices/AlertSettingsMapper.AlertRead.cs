/*
 * Reads the alert settings for one or two sensors from the memory image RawData, at addresses
 * given by a FirmwareProfile, and writes them into productInfo. The profile decides between a
 * six-alert layout with multi-byte delays and a two-alert layout with one-byte delays. Each
 * threshold is decoded from a stored word, divided by 80, treated as Celsius and converted to
 * SelectedScale. Delays and thresholds are then clamped to the reading count and the temperature
 * limits. When more than one calibration set exists, the second sensor's alerts are read the same
 * way, and a humidity sensor gets its own scale and limits.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Devices
{
    internal partial class AlertSettingsMapper : CalibrationReaderBase
    {
        /// <summary>
        /// Loads alert settings from the device memory image.
        /// </summary>
        /// <param name="profile">Firmware profile holding the memory addresses of the alert settings.</param>
        /// <param name="productInfo">Product info class to load settings into.</param>
        protected virtual void LoadAlertSettings(FirmwareProfile profile, ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo )
        {
            // A zero first entry in the sixth control address selects the two-alert layout in the
            // else branch, so zero is treated as "address not present" rather than as memory
            // offset 0.
            if (profile.AlertControlAddress5[0] != 0)
            {
                // Each control is a single byte at the first entry of its address array, cast
                // straight to ALERT_CONTROL; a C# enum cast does not check that the byte matches a
                // defined member.
                productInfo.AlertControl[0] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(profile.AlertControlAddress0[0])];
                productInfo.AlertControl[1] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(profile.AlertControlAddress1[0])];
                productInfo.AlertControl[2] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(profile.AlertControlAddress2[0])];
                productInfo.AlertControl[3] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(profile.AlertControlAddress3[0])];
                productInfo.AlertControl[4] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(profile.AlertControlAddress4[0])];
                productInfo.AlertControl[5] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(profile.AlertControlAddress5[0])];
                // In this layout each delay spans the range bounded by the two entries of its
                // address pair, assembled by ByteConverter and then narrowed with a (UInt16) cast.
                productInfo.AlertDelay[0] = (UInt16)ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertDelayAddress0[0], profile.AlertDelayAddress0[1], RawData ) ) );
                productInfo.AlertDelay[1] = (UInt16)ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertDelayAddress1[0], profile.AlertDelayAddress1[1], RawData ) ) );
                productInfo.AlertDelay[2] = (UInt16)ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertDelayAddress2[0], profile.AlertDelayAddress2[1], RawData ) ) );
                productInfo.AlertDelay[3] = (UInt16)ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertDelayAddress3[0], profile.AlertDelayAddress3[1], RawData ) ) );
                productInfo.AlertDelay[4] = (UInt16)ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertDelayAddress4[0], profile.AlertDelayAddress4[1], RawData ) ) );
                productInfo.AlertDelay[5] = (UInt16)ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertDelayAddress5[0], profile.AlertDelayAddress5[1], RawData ) ) );
                // The assembled word goes through Convert.ToUInt16, which throws OverflowException
                // if the value falls outside 0 to 65535, and then through DecodeTwosComplement;
                // the result is divided by 80, so a decoded value of 2000 gives 25.0 and -400
                // gives -5.0.
                productInfo.AlertThreshold[0] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertThresholdAddress0[0], profile.AlertThresholdAddress0[1], RawData ) ) ) ))/80d;
                productInfo.AlertThreshold[1] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertThresholdAddress1[0], profile.AlertThresholdAddress1[1], RawData ) ) ) ))/80d;
                productInfo.AlertThreshold[2] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertThresholdAddress2[0], profile.AlertThresholdAddress2[1], RawData ) ) ) ))/80d;
                productInfo.AlertThreshold[3] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertThresholdAddress3[0], profile.AlertThresholdAddress3[1], RawData ) ) ) ))/80d;
                productInfo.AlertThreshold[4] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertThresholdAddress4[0], profile.AlertThresholdAddress4[1], RawData ) ) ) ))/80d;
                productInfo.AlertThreshold[5] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertThresholdAddress5[0], profile.AlertThresholdAddress5[1], RawData ) ) ) ))/80d;
                // The thresholds above are in Celsius, so they are converted only when another
                // scale is selected; with Celsius selected they stay as decoded.
                if( ( SelectedScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS ) )
                {
                    productInfo.AlertThreshold[0] = SensorMath.ConvertTemperature( productInfo.AlertThreshold[0], DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3 );
                    productInfo.AlertThreshold[1] = SensorMath.ConvertTemperature( productInfo.AlertThreshold[1], DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3 );
                    productInfo.AlertThreshold[2] = SensorMath.ConvertTemperature( productInfo.AlertThreshold[2], DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3 );
                    productInfo.AlertThreshold[3] = SensorMath.ConvertTemperature( productInfo.AlertThreshold[3], DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3 );
                    productInfo.AlertThreshold[4] = SensorMath.ConvertTemperature( productInfo.AlertThreshold[4], DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3 );
                    productInfo.AlertThreshold[5] = SensorMath.ConvertTemperature( productInfo.AlertThreshold[5], DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3 );
                }
            }
            else
            {
                // In the two-alert layout only slots 0 and 1 are read; slots 2 to 5 of each array
                // keep whatever productInfo already held.
                productInfo.AlertControl[0] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(profile.AlertControlAddress0[0])];
                productInfo.AlertControl[1] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(profile.AlertControlAddress1[0])];
                // Delays here are a single byte at the first address entry, so they range from 0
                // to 255 before clamping.
                productInfo.AlertDelay[0] = RawData[Convert.ToInt32(profile.AlertDelayAddress0[0])];
                productInfo.AlertDelay[1] = RawData[Convert.ToInt32(profile.AlertDelayAddress1[0])];
                // Thresholds use the same word decoding and division by 80 as the six-alert
                // branch.
                productInfo.AlertThreshold[0] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertThresholdAddress0[0], profile.AlertThresholdAddress0[1], RawData ) ) ) ))/80d;
                productInfo.AlertThreshold[1] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertThresholdAddress1[0], profile.AlertThresholdAddress1[1], RawData ) ) ) ))/80d;
                if( ( SelectedScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS ) )
                {
                    productInfo.AlertThreshold[0] = SensorMath.ConvertTemperature( productInfo.AlertThreshold[0], DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3 );
                    productInfo.AlertThreshold[1] = SensorMath.ConvertTemperature( productInfo.AlertThreshold[1], DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3 );
                }
            }
            // The clamp loop covers every AlertControl slot, whichever branch ran. It also indexes
            // AlertDelay and AlertThreshold, so those arrays must be at least as long as
            // AlertControl.
            for( int i = 0;(i < productInfo.AlertControl.Length);i++ )
            {
                // A delay cannot exceed the last reading index; for example, with MaxReadings 1000
                // a stored delay of 1500 becomes 999.
                if( ( productInfo.AlertDelay[i] > ( productInfo.MaxReadings - 1 ) ) )
                {
                    productInfo.AlertDelay[i] = (UInt16)( productInfo.MaxReadings - 1 );
                }
                // The limit is cast to int and then converted from Celsius to SelectedScale, so
                // the comparison is made in the same scale as the threshold. The upper check runs
                // first, and the lower check can still raise the value afterwards.
                if( ( productInfo.AlertThreshold[i] > SensorMath.ConvertTemperature((int)UpperTempLimit, DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3 ) ) )
                {
                    // When a threshold is out of range, the stored value is the limit converted to
                    // the selected scale.
                    productInfo.AlertThreshold[i] = SensorMath.ConvertTemperature((int)UpperTempLimit, DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3 );
                }
                // A threshold below the converted lower limit is raised to it, mirroring the upper
                // clamp.
                if( ( productInfo.AlertThreshold[i] < SensorMath.ConvertTemperature((int)LowerTempLimit, DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3 ) ) )
                {
                    productInfo.AlertThreshold[i] = SensorMath.ConvertTemperature((int)LowerTempLimit, DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3 );
                }
            }
            // A second sensor is assumed only when there are at least two calibration sets.
            // EnableDualSensors is called before any of the second-sensor arrays are written.
            if( ( CalibrationSets.Count > 1 ) )
            {
                productInfo.EnableDualSensors();
                // The second sensor always uses the six-alert layout, with no zero-address check
                // like the one made for the first sensor.
                productInfo.AlertControl2[0] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(profile.AlertControl2Address0[0])];
                productInfo.AlertControl2[1] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(profile.AlertControl2Address1[0])];
                productInfo.AlertControl2[2] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(profile.AlertControl2Address2[0])];
                productInfo.AlertControl2[3] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(profile.AlertControl2Address3[0])];
                productInfo.AlertControl2[4] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(profile.AlertControl2Address4[0])];
                productInfo.AlertControl2[5] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(profile.AlertControl2Address5[0])];
                productInfo.AlertDelay2[0] = (UInt16)ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertDelay2Address0[0], profile.AlertDelay2Address0[1], RawData ) ) );
                productInfo.AlertDelay2[1] = (UInt16)ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertDelay2Address1[0], profile.AlertDelay2Address1[1], RawData ) ) );
                productInfo.AlertDelay2[2] = (UInt16)ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertDelay2Address2[0], profile.AlertDelay2Address2[1], RawData ) ) );
                productInfo.AlertDelay2[3] = (UInt16)ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertDelay2Address3[0], profile.AlertDelay2Address3[1], RawData ) ) );
                productInfo.AlertDelay2[4] = (UInt16)ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertDelay2Address4[0], profile.AlertDelay2Address4[1], RawData ) ) );
                productInfo.AlertDelay2[5] = (UInt16)ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertDelay2Address5[0], profile.AlertDelay2Address5[1], RawData ) ) );
                // Second-sensor thresholds use the same decoding and division by 80 as the first
                // sensor.
                productInfo.AlertThreshold2[0] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertThreshold2Address0[0], profile.AlertThreshold2Address0[1], RawData ) ) ) ))/80d;
                productInfo.AlertThreshold2[1] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertThreshold2Address1[0], profile.AlertThreshold2Address1[1], RawData ) ) ) ))/80d;
                productInfo.AlertThreshold2[2] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertThreshold2Address2[0], profile.AlertThreshold2Address2[1], RawData ) ) ) ))/80d;
                productInfo.AlertThreshold2[3] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertThreshold2Address3[0], profile.AlertThreshold2Address3[1], RawData ) ) ) ))/80d;
                productInfo.AlertThreshold2[4] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertThreshold2Address4[0], profile.AlertThreshold2Address4[1], RawData ) ) ) ))/80d;
                productInfo.AlertThreshold2[5] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToValue( ByteConverter.ToByteArray( GetByteRange( profile.AlertThreshold2Address5[0], profile.AlertThreshold2Address5[1], RawData ) ) ) ))/80d;
                // The scale of the second sensor's stored thresholds comes from
                // CalibrationSets[1]: HUMIDITY if that set is humidity, otherwise CELSIUS.
                DraveFen.SDK.DraveFenIO.SENSOR_SCALE secondScale = (DraveFen.SDK.DraveFenIO.SENSOR_SCALE)( ( CalibrationSets[1].SensorScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.HUMIDITY ) ? DraveFen.SDK.DraveFenIO.SENSOR_SCALE.HUMIDITY : DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS );
                // The conversion is gated on SelectedScale being other than Celsius, not on
                // secondScale. A humidity sensor therefore stays unconverted when Celsius is
                // selected, but goes through ConvertTemperature from HUMIDITY to SelectedScale
                // otherwise.
                if( ( SelectedScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS ) )
                {
                    productInfo.AlertThreshold2[0] = SensorMath.ConvertTemperature( productInfo.AlertThreshold2[0], secondScale, SelectedScale, 3 );
                    productInfo.AlertThreshold2[1] = SensorMath.ConvertTemperature( productInfo.AlertThreshold2[1], secondScale, SelectedScale, 3 );
                    productInfo.AlertThreshold2[2] = SensorMath.ConvertTemperature( productInfo.AlertThreshold2[2], secondScale, SelectedScale, 3 );
                    productInfo.AlertThreshold2[3] = SensorMath.ConvertTemperature( productInfo.AlertThreshold2[3], secondScale, SelectedScale, 3 );
                    productInfo.AlertThreshold2[4] = SensorMath.ConvertTemperature( productInfo.AlertThreshold2[4], secondScale, SelectedScale, 3 );
                    productInfo.AlertThreshold2[5] = SensorMath.ConvertTemperature( productInfo.AlertThreshold2[5], secondScale, SelectedScale, 3 );
                }
                // For a humidity sensor the upper bound becomes NO_UPPER_TEMP_LIMIT cast to int;
                // any other sensor shares UpperTempLimit with the first sensor.
                int upperLimit = (int)( ( CalibrationSets[1].SensorScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.HUMIDITY ) ? DraveFen.SDK.DraveFenIO.TEMP_LIMITS.NO_UPPER_TEMP_LIMIT : UpperTempLimit );
                // For a humidity sensor the lower bound is 0; otherwise it is LowerTempLimit.
                int lowerLimit = ( CalibrationSets[1].SensorScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.HUMIDITY ) ? 0 : (int)LowerTempLimit;
                // This loop is bounded by the first sensor's AlertControl length, so AlertDelay2
                // and AlertThreshold2 must be at least that long.
                for( int i = 0;(i < productInfo.AlertControl.Length);i++ )
                {
                    // Second-sensor delays are capped at MaxReadings - 1, the same as the first
                    // sensor's.
                    if( ( productInfo.AlertDelay2[i] > ( productInfo.MaxReadings - 1 ) ) )
                    {
                        productInfo.AlertDelay2[i] = (UInt16)( productInfo.MaxReadings - 1 );
                    }
                    // The limits are converted from secondScale to SelectedScale with the same
                    // arguments used for the thresholds, so values and bounds are compared in
                    // matching units.
                    if( ( productInfo.AlertThreshold2[i] > SensorMath.ConvertTemperature(upperLimit, secondScale, SelectedScale, 3 ) ) )
                    {
                        productInfo.AlertThreshold2[i] = SensorMath.ConvertTemperature(upperLimit, secondScale, SelectedScale, 3 );
                    }
                    // A second-sensor threshold below the converted lower limit is raised to it;
                    // for a humidity sensor that limit is 0 converted from HUMIDITY to
                    // SelectedScale.
                    if( ( productInfo.AlertThreshold2[i] < SensorMath.ConvertTemperature(lowerLimit, secondScale, SelectedScale, 3 ) ) )
                    {
                        productInfo.AlertThreshold2[i] = SensorMath.ConvertTemperature(lowerLimit, secondScale, SelectedScale, 3 );
                    }
                }
            }
        }
    }
}
