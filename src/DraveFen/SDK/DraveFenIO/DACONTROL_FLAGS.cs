namespace DraveFen.SDK.DraveFenIO {
	using System;


	// ======================================================================= //
	//                                                                         //
	// DACONTROL_FLAGS                                                         //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum DACONTROL_FLAGS : int {

		// TIC flags
		ENABLE_ALARM			= ( 1 << 0 ),
		/// <summary>
		/// Many names in this enum share a bit, so the meaning of a bit depends on the device
		/// family that reads it. Enum.ToString and the debugger may show any alias.
		/// </summary>
		ENABLE_ALARM_ARROW		= ( 1 << 1 ),
		ENABLE_ARROW			= ( 1 << 2 ),
		/// <summary>
		/// ENABLE_ALARM_ICON and ENABLE_ARROW are the same bit (4). Setting either one sets both.
		/// </summary>
		ENABLE_ALARM_ICON		= ( 1 << 2 ),
		SHOW_COUNT_SUMDAYS		= ( 1 << 4 ),
		MA_DOWNLOADCLEAR    	= ( 1 << 4 ),
		MASTER_ALARM_LATCH		= ( 1 << 5 ),
		ALARM_STATS_RES			= ( 1 << 5 ),
		MASTER_ALARM_CLEAR		= ( 1 << 6 ),
		MONITORING_RES			= ( 1 << 6 ),
        DISABLE_PROF_DISP       = ( 1 << 11),

		// Pause on LogTags
		PAUSE_1LOG				= ( 1 << 0 ),
		PAUSE_2LOG				= ( 1 << 1 ),
		PAUSE_4LOG				= ( 1 << 2 ),
		PAUSE_8LOG				= ( 1 << 3 ),

		// specific DraveFen flags - the following do apply to some LogTags
		BEEPER_INSTALLED        = ( 1 << 7 ),
		/// <summary>
		/// TIC_2HOUR_MODE is bit 4, which also holds SHOW_COUNT_SUMDAYS and MA_DOWNLOADCLEAR.
		/// </summary>
		TIC_2HOUR_MODE   		= ( 1 << 4 ),
		INCLUSIVE_ALARMS		= ( 1 << 7 ),
		DISPLAY_FAHRENHEIT		= ( 1 << 8 ),

		// USBLT
		ENABLE_RESTART			= ( 1 << 9 ),
		ENABLE_STOP				= ( 1 << 10 ),

		// SRIC.7ARx
		CLEAR_MIN_MAX			= ( 1 << 10 ),

		// TIC
		QUICKSTARTSTOP        	= ( 1 << 11 ),

		// TRID && TRIL && PTID
		DIAGNOSTIC_MODE        	= ( 1 << 11 ),

		/// <summary>
		/// Bit 12 has three names: INTERNAL_LOOKUP, FLASHING_ALERT and SHOW_THRESH_REVIEW.
		/// </summary>
		INTERNAL_LOOKUP      	= ( 1 << 12 ),    // external sensor lookup tables
		// RQ
		FLASHING_ALERT      	= ( 1 << 12 ),	
		SHOW_THRESH_REVIEW      = ( 1 << 12 ),	

		LOOKUP_TABLE      		= ( 1 << 13 ),    // TIC only
		POWER_SAVE         		= ( 1 << 14 ),    // TIC only
		ENABLE_LCD         		= ( 1 << 15 ),    // TIC only
		/// <summary>
		/// POWER_SAVE2 shares bit 15 with ENABLE_LCD.
		/// </summary>
		POWER_SAVE2     		= ( 1 << 15 ),    // TRED only
	
		/// <summary>
		/// Bits 16 to 22 have no name here.
		/// </summary>
		DISP_DAY_MINMAX	        = ( 1 << 23 ),    // USBLT only

	}

}
