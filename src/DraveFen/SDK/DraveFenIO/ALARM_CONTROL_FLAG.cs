/*
 * Names the bits of an int alarm control word, combined with | and tested with &, and is marked
 * Serializable and visible to COM.
 */
namespace DraveFen.SDK.DraveFenIO {
	using System;

	// ======================================================================= //
	//                                                                         //
	// ALARM_CONTROL_FLAG                                                      //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum ALARM_CONTROL_FLAG : int {
		/// <summary>
		/// DIRECTION_LOWER is 0, so a lower alarm is simply DIRECTION_UPPER unset, and
		/// HasFlag(DIRECTION_LOWER) is true for every value. An enabled, delayed upper alarm is
		/// ENABLED | DELAY_ENABLED | DIRECTION_UPPER = 0x80 + 0x40 + 0x01 = 0xC1.
		/// </summary>
		DIRECTION_LOWER			= ( int )0x00000000,	    // Lower alarm
		DIRECTION_UPPER			= ( int )0x00000001,	    // Upper alarm
		RESERVED				= ( int )0x00000002,	    // unused
		INSTANT_ALERT_REJECT	= ( int )0x00000004,
		INSTANT_ALERT			= ( int )0x00000008,
		DELAY_ALERT_REJECT		= ( int )0x00000010,
		DELAY_CONSEC			= ( int )0x00000020,
		DELAY_ENABLED			= ( int )0x00000040,
		ENABLED					= ( int )0x00000080,
	}                                                        
}
