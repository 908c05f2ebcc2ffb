/*
 * Authority bits: three device functions in bits 0 to 2, and twelve options in bits 4 to 15, with
 * bit 3 unnamed.
 */
using System;

namespace DraveFen.SDK.DraveFenIO {

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum AUTHORITY_FLAGS : int {
		NONE			        = ( int )0x0000,

		// device functions
		DOWNLOAD		        = ( int )0x0001,
		/// <summary>
		/// DOWNLOAD | CONFIGURE = 1 + 2 = 3. All named bits together give 0xFFF7, which fits in 16
		/// bits.
		/// </summary>
		CONFIGURE		        = ( int )0x0002,
		HIBERNATE		        = ( int )0x0004,
		
		// options
		OPTIONS_AUTOMATION		= ( int )0x0010,
		OPTIONS_CHART			= ( int )0x0020,
		OPTIONS_COMPORTS		= ( int )0x0040,
		OPTIONS_DATA			= ( int )0x0080,
		OPTIONS_DATETIME		= ( int )0x0100,
		OPTIONS_FOLDERS		    = ( int )0x0200,
		OPTIONS_LOGGING		    = ( int )0x0400,
		OPTIONS_GENERAL		    = ( int )0x0800,
		OPTIONS_SERVER		    = ( int )0x1000,
		OPTIONS_EXPORTS		    = ( int )0x2000,
		OPTIONS_STATISTICS	    = ( int )0x4000,
		OPTIONS_UPDATES		    = ( int )0x8000,
	}
}
