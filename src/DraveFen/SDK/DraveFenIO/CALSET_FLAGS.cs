/*
 * Five independent bits written as shifts, 1 << 0 to 1 << 4, that is 1, 2, 4, 8 and 16. NONE is 0,
 * and CAN_RESTORE | BACKUP holds 1 + 8 = 9.
 */
namespace DraveFen.SDK.DraveFenIO {
	using System;

	// ======================================================================= //
	//                                                                         //
	// CALSET_FLAGS                                                            //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum CALSET_FLAGS : int {
		NONE					= 0,
		CAN_RESTORE				= ( 1 << 0 ),
		DEFAULT					= ( 1 << 1 ),
		CANBACKUP				= ( 1 << 2 ),
		BACKUP					= ( 1 << 3 ),
		UNCHANGED				= ( 1 << 4 ),
	}
}
