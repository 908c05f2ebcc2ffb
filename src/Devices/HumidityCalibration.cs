/*
 * Converts between humidity readings and 12-bit ADC counts using the first parsed calibration
 * table. CountCalibrationPoints decides whether that table holds zero, one, two or three usable
 * points, and both conversion directions pick their formula from that count. With no points they
 * use a fixed linear estimate, and with one point that estimate is shifted by an offset. With two
 * points they use one straight line, and with three they use two line segments split at the middle
 * point.
 */
namespace Devices {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Management;

	using DraveFen.SDK.DraveFenIO;

	class HumidityCalibration : SensorCalibration {
		/// <summary>
		/// Cached result of CountCalibrationPoints; ToRawValue only recounts while it is zero,
		/// whereas FromRawValue recounts on every call.
		/// </summary>
		byte calibrationPointCount;

		// constructor
		internal HumidityCalibration( FirmwareProfile profile, List<byte> data ) {

			InitializeDefaults();

			// initialise sub type stuff first because the parent uses it

			// humidity specific
			TempCal = 25;
			HumidityUpper = 0;
			HumidityMid = 0;
			HumidityLower = 0;

			SensorType = DraveFen.SDK.DraveFenIO.SENSOR_TYPE.HUMIDITY;	// make sure the correct Sensor type is set
			SensorScale = DraveFen.SDK.DraveFenIO.SENSOR_SCALE.HUMIDITY; // make sure the correct scale is used regardless of other variables
			Extrapolate = false;	// do not extrapolate by default
			TempCompensation = false;
			HumidityTables = new DraveFen.SDK.DraveFenIO.HumidityTable[2];
			calibrationPointCount = 0;

			Boolean bLoaded = InitializeLimits();

			// parse calibration table
			TableCount = ParseTables( ref HumidityTables, profile, data );

		}

		/// <summary>
		/// Counts usable points in the first table, in order: point 2 only counts after point 1,
		/// and point 3 only after point 2. With two or three points, counts and values must both
		/// fall strictly from point 1 downward, or the count resets to 0. Example: counts 3000,
		/// 2000, 1000 with values 80, 50, 20 give 3, but swapping the first two counts gives 0.
		/// </summary>
		Byte CountCalibrationPoints()
		{
			calibrationPointCount = 0;
			if( HumidityTables[0] == null ) {
				return 0;
			}
			if( TableCount == 0 ) {
				return 0;
			}
			if( HumidityTables[0].RHCount1 != 0 ) {
				if( HumidityTables[0].RHValue1 != 0 ) {
						calibrationPointCount++;
				}}
			if( HumidityTables[0].RHCount2 != 0 ) {
				if( calibrationPointCount == 1 ) {
						calibrationPointCount++;
				}}
			if( HumidityTables[0].RHCount3 != 0 ) {
				if( calibrationPointCount == 2 ) {
					if( HumidityTables[0].RHValue3 != 0 ) {
						calibrationPointCount++;
					}}}
				if( calibrationPointCount == 2 ) {
				if( HumidityTables[0].RHCount1 <= HumidityTables[0].RHCount2 ||
					!( HumidityTables[0].RHValue1 > HumidityTables[0].RHValue2 ) ) {
					calibrationPointCount = 0;
				}
            }
			if( calibrationPointCount == 3 ) {
				if( HumidityTables[0].RHCount1 <= HumidityTables[0].RHCount2 ||
					!( HumidityTables[0].RHValue1 > HumidityTables[0].RHValue2 ) ||
					HumidityTables[0].RHCount2 <= HumidityTables[0].RHCount3 ||
					!( HumidityTables[0].RHValue2 > HumidityTables[0].RHValue3 ) ) {
					calibrationPointCount = 0;
				}}
			return calibrationPointCount;
		}

		Double EstimateRawValue(Double value)
		{
			// Fixed conversion used when there is no calibration: 10 %RH gives 65535 × 16 / 2000 =
			// 524.28, rounded to 524. Any result outside the open range 0 to 4095 comes back as 0.
			Double returnValue = ( UInt16.MaxValue * ( 6.0f + value ) ) / 2000.0f;
			if( returnValue > (Double)0 ) {
				if( returnValue < (Double)0x0fff ) {
					return Convert.ToUInt16( SensorMath.RoundToDigits( returnValue, 0 ) );
				}}
			return (Double)0;
		}

		Double EstimateHumidity(UInt16 rawValue)
		{
			// Inverse of EstimateRawValue, applied only to the low 12 bits of the raw value: 524
			// gives 2000 × 524 / 65535 − 6 ≈ 9.99.
			Double value = 2000.0f * ( Convert.ToDouble(0x0FFF & rawValue ) / (Double)UInt16.MaxValue ) - 6.0f;
			return value;
		}

		// convert from actual value to ADC
		internal override UInt16 ToRawValue(Double value, SENSOR_SCALE scale, Double temperature)
		{
			Double returnVal = (Double) 0;

			if( calibrationPointCount == 0 ) {
				CountCalibrationPoints();
			}

			if( calibrationPointCount > 0 ) {

				// With three points, values below point 2 use the segment through points 2 and 3,
				// and all other values use the segment through points 1 and 2; that line is then
				// solved for the count.
				if( calibrationPointCount == 3 ) {
					Double toBeUsedSlopeY, toBeUsedInterceptY;
					if( value < HumidityTables[0].RHValue2 ) {
						toBeUsedSlopeY = ( HumidityTables[0].RHValue2 - HumidityTables[0].RHValue3 ) / ( HumidityTables[0].RHCount2 - HumidityTables[0].RHCount3 );
						toBeUsedInterceptY = ( HumidityTables[0].RHValue2 - ( HumidityTables[0].RHCount2 * toBeUsedSlopeY ) );
					}
					else {
						toBeUsedSlopeY = ( HumidityTables[0].RHValue1 - HumidityTables[0].RHValue2 ) / ( HumidityTables[0].RHCount1 - HumidityTables[0].RHCount2 );
						toBeUsedInterceptY = ( HumidityTables[0].RHValue1 - ( HumidityTables[0].RHCount1 * toBeUsedSlopeY ) );
					}

					returnVal = ( ( value - toBeUsedInterceptY ) / toBeUsedSlopeY );

				} else if( calibrationPointCount == 2 ) {
					Double toBeUsedSlopeY = ( HumidityTables[0].RHValue1 - HumidityTables[0].RHValue2 ) / ( HumidityTables[0].RHCount1 - HumidityTables[0].RHCount2 );
					Double toBeUsedInterceptY = ( HumidityTables[0].RHValue1 - ( HumidityTables[0].RHCount1 * toBeUsedSlopeY ) );

					returnVal = ( ( value - toBeUsedInterceptY ) / toBeUsedSlopeY );

				} else if( calibrationPointCount == 1 ) {
					// With one point, the fixed estimate is shifted so it passes through the
					// calibrated point. Example: RHValue1 50 and RHCount1 1700 give an estimate of
					// 1835 and an offset of −135, so 10 %RH maps to 524 − 135 = 389.
					Double estimatedADCOffset = EstimateRawValue( HumidityTables[0].RHValue1 );
					Double ADCoffset = HumidityTables[0].RHCount1 - estimatedADCOffset;
					returnVal = EstimateRawValue( value ) + ADCoffset;
				}
			} else {
				returnVal = EstimateRawValue( value );
			}

			return (UInt16) SensorMath.RoundToDigits( returnVal, 0 );
		}

		sealed internal override Boolean InitializeLimits() {

			this.LowerLimitADC = 0;
			// 4095 is the largest 12-bit count, matching the 0x0FFF range used by the estimates.
			this.UpperLimitADC = 4095;

			return true;
		}


		// convert from ADC to actual value
		internal override Double FromRawValue(UInt16 rawValue, SENSOR_SCALE scale, Double temperature)
		{
			Double returnVal = (Double) 0;
			Byte resestimatedCalTable = CountCalibrationPoints();
			if( resestimatedCalTable > 0 ) {
				if( resestimatedCalTable == 3 ) {
					Double toBeUsedSlopeY, toBeUsedInterceptY;
					// The segment is chosen by comparing the raw count with point 2's count,
					// mirroring how ToRawValue chooses by value.
					if( rawValue < HumidityTables[0].RHCount2 ) {
						toBeUsedSlopeY = ( HumidityTables[0].RHValue2 - HumidityTables[0].RHValue3 ) / ( HumidityTables[0].RHCount2 - HumidityTables[0].RHCount3 );
						toBeUsedInterceptY = ( HumidityTables[0].RHValue2 - ( HumidityTables[0].RHCount2 * toBeUsedSlopeY ) );
					}
					else {
						toBeUsedSlopeY = ( HumidityTables[0].RHValue1 - HumidityTables[0].RHValue2 ) / ( HumidityTables[0].RHCount1 - HumidityTables[0].RHCount2 );
						toBeUsedInterceptY = ( HumidityTables[0].RHValue1 - ( HumidityTables[0].RHCount1 * toBeUsedSlopeY ) );
					}
					returnVal = ( ( Convert.ToDouble( rawValue ) * toBeUsedSlopeY ) + toBeUsedInterceptY );
				} else if( resestimatedCalTable == 2 ) {
					Double toBeUsedSlopeY = ( HumidityTables[0].RHValue1 - HumidityTables[0].RHValue2 ) / ( HumidityTables[0].RHCount1 - HumidityTables[0].RHCount2 );
					Double toBeUsedInterceptY = ( HumidityTables[0].RHValue1 - ( HumidityTables[0].RHCount1 * toBeUsedSlopeY ) );

					returnVal = ( ( Convert.ToDouble( rawValue ) * toBeUsedSlopeY ) + toBeUsedInterceptY );
				} else if( resestimatedCalTable == 1 ) {
					Double estimatedADCOffset = EstimateHumidity( HumidityTables[0].RHCount1 );
					Double normaliseOffset = HumidityTables[0].RHValue1 - estimatedADCOffset;
					returnVal = EstimateHumidity( rawValue ) + normaliseOffset;
				}
			} else {
				returnVal = EstimateHumidity( rawValue );
			}
			UInt16 temprh = this.ToRawValue( returnVal, SENSOR_SCALE.HUMIDITY, (Double)0 );
			// The result is rounded to one decimal place.
			return (Double) SensorMath.RoundToDigits( returnVal, 1 );
		}
	}
}
