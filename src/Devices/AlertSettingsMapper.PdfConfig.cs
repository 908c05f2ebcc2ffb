/*
 * Copies a device's PDF report settings from the PDFInfo object into configuration bytes, at the
 * offsets held in the profile entries. A custom chart range is clamped to the first sensor's rated
 * limits and stored in Celsius, scaled by 80. The password and brand name are written as UTF-8,
 * and the time zone in 15-minute steps. Some pdfInfo fields are changed in place before they are
 * written, so the caller sees the adjusted values.
 */
using System;
using System.Collections.Generic;
using System.Text;

using DraveFen.SDK.DraveFenIO;

namespace Devices {
    internal partial class AlertSettingsMapper : CalibrationReaderBase {
        private void FillPdfConfig(
            PDFInfo pdfInfo,
            FirmwareProfile profile, 
            SENSOR_SCALE scale,
            ProductInfo productInfo )
        {
            pdfInfo.PDFOptions &= ( PDF_OPTIONS )( ~0x10 );

            // For revision 0 with firmware 6, the time zone is zeroed and bits 0x40 and 0x04 are
            // cleared. This happens before the option and file-control bytes are written.
            if ( RevisionMajor == 0 ) {
                if ( FirmwareVersion == 6 ) {
                    pdfInfo.TimeZone = 0;
                    pdfInfo.PDFOptions = ( PDF_OPTIONS )( ( int )pdfInfo.PDFOptions & ~0x40 );
                    pdfInfo.FileControl = ( USB_FILE_CONTROL )( ( int )pdfInfo.FileControl & ~0x04 );
                }
            }
            
            WriteConfigByte( profile.PdfOptions[0],    ( byte )pdfInfo.PDFOptions );
            WriteConfigByte( profile.ChartScaling[0],   ( byte )pdfInfo.ChartYAxisScaling );
            WriteConfigByte( profile.ChartOptions[0],         ( byte )pdfInfo.ChartOptions );

            // The limit fields are written only for a custom range. UHADO16 devices skip the clamp
            // and keep the caller's values.
            if ( pdfInfo.ChartYAxisScaling == PDF_CHART_SCALING.CUSTOMRANGE ) {
                if ( DeviceID != DEVICE_TYPE.UHADO16 ) {
                    if ( pdfInfo.ChartYAxisMax > productInfo.Sensors[0].UpperRated )
                        pdfInfo.ChartYAxisMax = productInfo.Sensors[0].UpperRated;
                    if ( pdfInfo.ChartYAxisMax < productInfo.Sensors[0].LowerRated )
                        pdfInfo.ChartYAxisMax = productInfo.Sensors[0].LowerRated;
                    if ( pdfInfo.ChartYAxisMin > productInfo.Sensors[0].UpperRated )
                        pdfInfo.ChartYAxisMin = productInfo.Sensors[0].UpperRated;
                    if ( pdfInfo.ChartYAxisMin < productInfo.Sensors[0].LowerRated )
                        pdfInfo.ChartYAxisMin = productInfo.Sensors[0].LowerRated;
                    // A span under one degree is widened by one. Example: max = min = 10 with an
                    // upper rating of 70 raises max to 11. If max is already near the upper
                    // rating, min is lowered instead.
                    if ( Math.Abs( pdfInfo.ChartYAxisMax - pdfInfo.ChartYAxisMin ) < 1 ) {
                        if ( pdfInfo.ChartYAxisMax < productInfo.Sensors[0].UpperRated - 1 )
                            pdfInfo.ChartYAxisMax += 1;
                        else
                            pdfInfo.ChartYAxisMin -= 1;
                    }
                }
                // The converted value is scaled by 80, so 25.5 °C becomes 2040. The upper-limit
                // field takes this value, which comes from ChartYAxisMax.
                ushort low = ByteConverter.ToUInt16( ( short )( SensorMath.ConvertTemperature( pdfInfo.ChartYAxisMax, scale, SENSOR_SCALE.CELSIUS, 3 ) * 80 ) );
                ushort high = ByteConverter.ToUInt16( ( short )( SensorMath.ConvertTemperature( pdfInfo.ChartYAxisMin, scale, SENSOR_SCALE.CELSIUS, 3 ) * 80 ) );

                WriteConfigBytes(
                    profile.ChartUpperLimit[0],
                    ByteConverter.ToDeviceOrder( ByteConverter.GetBytes( low, false ) ) );
                WriteConfigBytes(
                    profile.ChartLowerLimit[0],
                    ByteConverter.ToDeviceOrder( ByteConverter.GetBytes( high, false ) ) );
            }

            List<byte> encodePassword = new List<byte>( Encoding.UTF8.GetBytes( pdfInfo.PDFPassword ) );
            List<byte> encodeBrand = new List<byte>( Encoding.UTF8.GetBytes( pdfInfo.Brandname ) );

            // A zero byte is appended only when the encoded text is shorter than the second
            // profile value. Text that fills the field has no terminator.
            if( encodePassword.Count < profile.PdfPassword[1] )
                encodePassword.Add( ( byte )0 );
            if( encodeBrand.Count < profile.BrandName[1] )
                encodeBrand.Add( ( byte )0 );

            WriteConfigBytes( profile.PdfPassword[0], encodePassword.ToArray() );
            // The password is always written, but an empty brand name leaves the brand bytes
            // untouched.
            if( pdfInfo.Brandname.Length > 0 )
                WriteConfigBytes( profile.BrandName[0], encodeBrand.ToArray() );

            WriteConfigBytes(
                profile.MktDeltaH[0],
                ByteConverter.ToDeviceOrder( ByteConverter.GetBytes( pdfInfo.MKTDeltaH, true ) ) );

            WriteConfigByte( profile.LogoId[0], pdfInfo.LogoId );
            WriteConfigByte( profile.LogoFileType[0], pdfInfo.LogoFileType );

            WriteConfigBytes( profile.LogoAddress[0], ByteConverter.ToDeviceOrder( ByteConverter.GetBytes( pdfInfo.PDFLogoAddr, false ) ) );
            WriteConfigBytes( profile.LogoSize[0], ByteConverter.ToDeviceOrder( ByteConverter.GetBytes( pdfInfo.PDFLogoSize, false ) ) );

            WriteConfigByte( profile.FileControl[0], ( byte )pdfInfo.FileControl );
            
            AliasFlags flags = AliasFlags.None;

            if( !pdfInfo.PDFExtraFlags.HasFlag( PDF_EXTRA_FLAGS.PDF_IS_CONFIG_TZ ) ) {
                // The stored minutes are divided by 15, so 60 becomes 4.
                WriteConfigByte( profile.TimeZone[0], ByteConverter.ToByte( pdfInfo.TimeZone / 15 ) );
                flags &= ( AliasFlags )( ~0x01 );
            }
            else {
                // The local UTC offset at the current moment is negated before it is divided into
                // 15-minute steps.
                int minutes = ( int )TimeZoneInfo.Local.GetUtcOffset( DateTime.Now ).TotalMinutes * -1;

                WriteConfigByte( profile.TimeZone[0], ByteConverter.ToByte( minutes / 15 ) );
                flags |= AliasFlags.First;
            }

            // The flags byte is written last and records which time-zone source was used.
            WriteConfigByte( profile.ConfigFlags[0], ( byte )flags );
        }
    }
}
