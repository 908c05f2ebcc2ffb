using System;

namespace DraveFen.SDK.DraveFenIO {

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum AUDIT_EVENT_ID : int {
		/// <summary>
		/// Although marked as Flags, GENERAL is zero, so it cannot be detected with HasFlag. It
		/// means no audited bit is set.
		/// </summary>
		GENERAL					= (int) 0x00000000,     /* Not audited, only user action recorded	*/
		/// <summary>
		/// Each event takes one bit from 0x0001 to 0x4000, which makes 15 single-bit events.
		/// Combined values are OR masks of these.
		/// </summary>
		USER_CREATED			= (int) 0x00000001,     /* A new user account was created			*/
		USER_MODIFIED			= (int) 0x00000002,     /* Existing user account was changed		*/
		USER_REMOVED			= (int) 0x00000004,    	/* Existing user account was deleted		*/
		USER_LOGON				= (int) 0x00000008,    	/* User logged in to the system				*/
		USER_LOGOFF				= (int) 0x00000010,    	/* User logged out of the system			*/
		USER_CHANGE_PASSWORD	= (int) 0x00000020,    	/* User changed his/her own password		*/
		USER_ADD_SIGNATURE		= (int) 0x00000040,    	/* User added a signature					*/
		USER_FILE_OPEN			= (int) 0x00000080,    	/* User opened a datafile					*/
		USER_DRAVEFEN_CONFIGURE	= (int) 0x00000100,    	/* User configured a DraveFen				*/
		USER_DRAVEFEN_DOWNLOAD	= (int) 0x00000200,    	/* User downloaded a DraveFen				*/
		USER_DRAVEFEN_HIBERNATE	= (int) 0x00000400,    	/* User placed DraveFen on standby			*/
		USER_DRAVEFEN_SETCAL		= (int) 0x00000800,    	/* User validated a DraveFen's readings		*/
		SIGNATURE_CREATED		= (int) 0x00001000,    	/* Signature was created					*/
		SIGNATURE_MODIFIED		= (int) 0x00002000,    	/* Signature was modified					*/
		SIGNATURE_REMOVED		= (int) 0x00004000,    	/* Signature was removed					*/
	}
}
