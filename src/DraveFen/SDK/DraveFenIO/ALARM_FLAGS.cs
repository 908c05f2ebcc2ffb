namespace DraveFen.SDK.DraveFenIO {
	using System;


	// ======================================================================= //
	//                                                                         //
	// ALARM_FLAGS                                                             //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum ALARM_FLAGS : int {
		/// <summary>
		/// Each alarm n (1 to 4) uses a pair of bits: trigger is 1 &lt;&lt; (2n) and high is 1
		/// &lt;&lt; (2n + 1). For example, alarm 3 gives 64 and 128. Bit 1 (value 2) has no name.
		/// </summary>
		NONE			= 0,
		IN_ALARM		= 1,
		ALARM1_TRIG	    = 4,   // trigger states for alarm 1-4
		ALARM1_HIGH	    = 8,   // implies high or low - on for high alarm, off for low alarm
		ALARM2_TRIG	    = 16,  
		ALARM2_HIGH	    = 32,
		ALARM3_TRIG	    = 64,
		ALARM3_HIGH	    = 128, 
		ALARM4_TRIG	    = 256,
		ALARM4_HIGH	    = 512,
	}
}
