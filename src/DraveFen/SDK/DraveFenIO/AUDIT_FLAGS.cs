/*
 * Four independent audit bits, 1 to 8, with NONE at 0; EVENT_SUCCESS | CHECKSUM_VALID holds 2 + 4
 * = 6.
 */
using System;


namespace DraveFen.SDK.DraveFenIO {

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum AUDIT_FLAGS : int {
		NONE					= ( int )0x0000,
		DAYLIGHT_TIME			= ( int )0x0001,   // Has Daylight savings time started
		EVENT_SUCCESS			= ( int )0x0002,
		CHECKSUM_VALID			= ( int )0x0004,
		HAS_USER_TIMESTAMP		= ( int )0x0008,
	}
}
