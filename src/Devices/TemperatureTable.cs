/*
 * Calibration classes for temperature sensors, built on the shared curve correction.
 * TemperatureCalibration maps a 14-bit raw count linearly to Celsius and back, and applies the
 * curve only on the read path, in Fahrenheit. ThermistorCalibration only sets different curve
 * parameters and keeps the base class conversions.
 */
namespace Devices {
	using System;
	using System.Management;

	using DraveFen.SDK.DraveFenIO;

	class TemperatureCalibration : CurveCalibration {
		internal TemperatureCalibration() {
			CurveParamA = 0;
			CurveParamB = 0;
			SensorType = DraveFen.SDK.DraveFenIO.SENSOR_TYPE.TEMPERATURE;
			SensorScale = DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS;
			InitializeCurve();
		}

		internal override UInt16 ToRawValue(Double value, SENSOR_SCALE scale) {
			value = SensorMath.ConvertTemperature(value, scale, SENSOR_SCALE.CELSIUS, 3);

			// 25 °C gives 71.85 / 175.72 × 16383 ≈ 6699; any result outside the open range 0 to
			// 16383 returns 0.
			Double res = ((value + 46.85) / 175.72) * (Double) 0x3fff;
			if( res > 0 ) {
				if( res < (Double)16383 ) {
					return Convert.ToUInt16( SensorMath.RoundToDigits( res, 0 ) );
				}}
			return (UInt16) 0;
		}

		internal override Double FromRawValue(UInt16 rawValue, SENSOR_SCALE scale) {
			Double returnVal = (Double)( 175.72 * rawValue / (Double)0x3fff ) - 46.85;
			returnVal = SensorMath.ConvertTemperature(returnVal, SENSOR_SCALE.CELSIUS, SENSOR_SCALE.FAHRENHEIT, 3);
			// The curve is applied in Fahrenheit, so the value is converted to Fahrenheit first
			// and to the requested scale afterwards.
			returnVal = this.ApplyCurve( returnVal, false );
			returnVal = SensorMath.ConvertTemperature(returnVal, SENSOR_SCALE.FAHRENHEIT, scale, 3);
			return returnVal;
		}

		internal override Boolean InitializeLimits() {
			this.LowerLimitADC = 0;
			this.UpperLimitADC = 16383;

			return true;
		}

		/// <summary>
		/// Reports the Celsius readings at raw 0 and 0x3FFE, both passed through the curve; before
		/// the curve, raw 0 is −46.85 °C.
		/// </summary>
		internal override Boolean GetRange(ref Double lower, ref Double upper)
		{
			// in raw defined format
			lower = this.FromRawValue( 0, SENSOR_SCALE.CELSIUS );

			// in raw defined format
			upper = this.FromRawValue( 0x3ffe, SENSOR_SCALE.CELSIUS );
			return true;
		}
	}

	class ThermistorCalibration : CurveCalibration {
		internal ThermistorCalibration() {
			CurveParamA = 0.0006758;
			CurveParamB = 0.0002325;
			SensorType = DraveFen.SDK.DraveFenIO.SENSOR_TYPE.TEMPERATURE;
			SensorScale = DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS;
			InitializeCurve();
		}
	}
}
