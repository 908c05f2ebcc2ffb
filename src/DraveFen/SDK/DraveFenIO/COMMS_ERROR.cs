/*
 * Single error codes with no [Flags], so a value is one code, not a mix. The codes run 0x00 to
 * 0x04, then 0x10, 0x20 to 0x21, 0x23 and 0x30. A cast of an unnamed code such as 0x22 prints as
 * its number.
 */
namespace DraveFen.SDK.DraveFenIO {
	using System;

	// ======================================================================= //
	//                                                                         //
	// COMMS_ERROR                                                             //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public enum COMMS_ERROR : int {
		NOERROR					= 0x00,			// all ok
		INTERNALERROR			= 0x01,
		BADMSGSIZE				= 0x02,
		BADFCHKSUM				= 0x03,
		BADCOMCHAR				= 0x04,
		BADBAUDCODE				= 0x10,
		NOLTA1					= 0x20,
		NOLTA2					= 0x21,
		LTNOREPLY				= 0x23,
		SYNCREADNOACK			= 0x30,
	}
}
