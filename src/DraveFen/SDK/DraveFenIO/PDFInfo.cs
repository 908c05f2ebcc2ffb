/*
 * Holds PDF output settings as a serializable, COM-visible set of auto-properties. The constructor
 * gives all fifteen a zero, empty or default enum value, and no setter checks its input.
 */
using System;
using System.Runtime.InteropServices;

namespace DraveFen.SDK.DraveFenIO
{
    [Serializable, ComVisible(true)]
    public class PDFInfo
    {

        public PDFInfo()
        {
            TimeZone = 0;
            PDFOptions = PDF_OPTIONS.NONE;
            // Unlike the other enums this starts at AUTOMATIC rather than NONE, while
            // ChartYAxisMax and ChartYAxisMin both start at 0.
            ChartYAxisScaling = PDF_CHART_SCALING.AUTOMATIC;
            ChartOptions = PDF_CHART_OPTIONS.NONE;
            ChartYAxisMax = 0;
            ChartYAxisMin = 0;
            // Strings start empty, not null, so readers can take their length without a null test.
            PDFPassword = string.Empty;
            Brandname = string.Empty;
            MKTDeltaH = 0;
            LogoId = 0;
            LogoFileType = 0;
            PDFLogoAddr = 0;
            PDFLogoSize = 0;
            FileControl = USB_FILE_CONTROL.NONE;
            PDFExtraFlags = PDF_EXTRA_FLAGS.NONE;
        }

        public int TimeZone { get; set; }

        public PDF_OPTIONS PDFOptions { get; set; }

        public PDF_CHART_SCALING ChartYAxisScaling { get; set; }

        public PDF_CHART_OPTIONS ChartOptions { get; set; }

        public double ChartYAxisMax { get; set; }

        public double ChartYAxisMin { get; set; }

        public string PDFPassword { get; set; }

        public string Brandname { get; set; }

        public uint MKTDeltaH { get; set; }

        public byte LogoId { get; set; }

        public byte LogoFileType { get; set; }

        /// <summary>
        /// Logo address and size are UInt16, so each holds 0 to 65535.
        /// </summary>
        public UInt16 PDFLogoAddr { get; set; }

        public UInt16 PDFLogoSize { get; set; }

        public USB_FILE_CONTROL FileControl { get; set; }

        public PDF_EXTRA_FLAGS PDFExtraFlags { get; set; }
    } // class PDFInfo
} // namespace
