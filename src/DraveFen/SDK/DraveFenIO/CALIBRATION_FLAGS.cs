/*
 * Two independent option bits. KEEP_READINGS | UPDATE_ANYWAY = 1 + 2 = 3 sets both, and NONE (0)
 * sets neither.
 */
namespace DraveFen.SDK.DraveFenIO {
	using System;

	// ======================================================================= //
	//                                                                         //
	// CALIBRATION_FLAGS                                                       //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum CALIBRATION_FLAGS : int {
		NONE					= 0,
		KEEP_READINGS			= 1,
		UPDATE_ANYWAY			= 2,
	}
}
