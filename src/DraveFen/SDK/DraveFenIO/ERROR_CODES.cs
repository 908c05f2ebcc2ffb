namespace DraveFen.SDK.DraveFenIO {
	using System;


	// ======================================================================= //
	//                                                                         //
	// ERROR_CODES                                                             //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public enum ERROR_CODES : int {
		/// <summary>
		/// ERROR_CODES values are part of the COM-visible contract, so changing a number breaks
		/// callers that compare raw ints. SUCCESS is the only zero value; every other code through
		/// WRAPAROUND_NOT_SUPPORTED keeps bit 29 set (0x20000000 plus a running index).
		/// </summary>
		SUCCESS						= 0x00000000,	// all ok
		FAILURE						= 0x20000001,	// unknown failure (genric)
		ACCESS_COMMS				= 0x20000002,	// cannot accesss comms device
		ACCESS_FILE					= 0x20000003,	// cannot accesss file
		COMMS_ERROR					= 0x20000004,	// error in comms, more detailed info may be available
		DEVICE_NOT_FOUND			= 0x20000005,	// device not found
		DYNAMIC_MEMORY				= 0x20000006,	// not enough free memory
		HANDLE						= 0x20000007,	// invalid device handle
		HARDWARE					= 0x20000008,	// general hardware error, more detailed info may be available
		PASSWORDREQUIRED			= 0x20000009,	// password required but not supplied
		UNSUPPORTED_DATAMAP			= 0x2000000a,	// datamap file or its data unsupported
		UNSUPPORTED_DEVICE			= 0x2000000b,	// device or file unsupported by this method
		UNSUPPORTED_FILE			= 0x2000000c,	// file or its data unsupported
		UNSUPPORTED_FIRMWARE		= 0x2000000d,	// firmware is not supported
		UNSUPPORTED_PROTOCOL		= 0x2000000e,	// unsupported communications protocol
		DEVICE_CONFIGURATION		= 0x2000000f,	// device not/mis configured
		USER_EXIT					= 0x20000010,	// user stopped comms with a callback return code
		HANDLE_LOCKED				= 0x20000011,	// handle is locked and cannot be used at the moment
		USE_EXPIRED					= 0x20000012,	// SDK License is invalid for calculateMKT because it is 28 days out of use
		UNSUPPORTED_COMMS			= 0x20000013,	// three port splitter has no comms
		CONNECT_SERVER				= 0x20000014,	// unable to connect to server
		USER_ACCOUNT_LOCKED			= 0x20000015,	// user account is locked out (has exceeded number of login attempts)
		GUID						= 0x20000016,	// software key for the licence server cannot be used
		ADD_SERVER_REQUEST			= 0x20000017,	// error when adding or modifying a server request
		CONTENT						= 0x20000018,	// content of a file or variable is in a bad state
		CALIBRATION					= 0x20000019,	// calibration type is unsupported or calibration verification is prohibited on this device type
		HARDWARE_CHANGED			= 0x2000001a,	// same serial number but different hardware config or DraveFen Type
		CALIBRATION_PARAMETER		= 0x2000001b,	// calibration has wrong number of parameters
		CANNOT_HIBERNATE			= 0x2000001c,	// device cannot be placed in hibernate state
		DIFF_LOGGER_TYPES			= 0x2000001d, 	// Multiple connected loggers of different types.
													// Some API functions only work with downloads that are same logger type within a batch
		MISSING_SENSOR_INFO			= 0x2000001e, 	// File load failed because a recalibrated device file has no A2D_CAL info
		CALIBRATION_VERSION			= 0x2000001f, 	// File has missing Data Set or unsupported Data Map version for Cal
		
		CREATE_FOLDER				= 0x20000020,	// Error for when an export file cannot be created
		ERROR_QUICK_RECONFIGURE		= 0x20000021,	// Quick Reconfigure timebase error in download
		START_METHOD_CONFIG_ERROR	= 0x20000022,	// Start time info not sent to logger or its invalid
		BATTERY_LOW_NO_UPLOAD		= 0x20000023,	// Battery too weak to communicate
		UNSUPPORTED_FILE_NEWER		= 0x20000024,	// File version too new - requires later version of application
		PARAMETER_OUT_OF_RANGE		= 0x20000025,	// Some parameter for setting is out of accepted range
		INTERNAL_MEMORY_ERROR		= 0x20000026,	// Internal memory on Android not supported or failed
		BAD_PRODUCT_RESPONSE		= 0x20000027,	// Product I/F not replying as expected
		MEMORY_CHECKSUM_ERROR		= 0x20000028,	// Device memory is corrupt on upload
		ERROR_RETRIEVING_LOGS		= 0x20000029,	// File has no logs and no errors to tell us any more information
		ERROR_GETTING_DAYSTATS		= 0x2000002a,	// Day statistics cannot be created because of problems with the log data
		NOT_ENOUGH_DISKSPACE		= 0x2000002b,	// Export files were not created as no free space on disk
		INVALID_SELECTED_DATES		= 0x2000002c, 	// Export files were not created as the dates are either backwards or not within file statistics
		PRODUCT_NOT_DOWNLOADED		= 0x2000002d,	// Function call before product has been downloaded
		FILE_CHECKSUM_ERROR			= 0x2000002e,	// File's contents are corrupt due to missing reading checksum at end of record
		USER_NOT_LOGGEDON			= 0x2000002f,	// Entity could not be retrieved from database because it couldn't be deserialized b/c a user is not logged on.
		INVALID_SIGNATURE			= 0x20000030,	// Signature values are corrupt or do not have their checksum value set
		NO_DAY_STATISTICS			= 0x20000031,	// No 24hour stats calculated at time of download
		WRAPAROUND_NOT_SUPPORTED	= 0x20000032, 	// Logger is a 307 and does not support downloading of wraparound data
		/// <summary>
		/// From here the codes are small decimal ints outside the 0x2000xxxx block, so a range test
		/// such as "value &amp; 0x20000000" does not catch them. For example,
		/// NO_SDK_MEMORY_ALLOCATED is 50 and has no high bit.
		/// </summary>
		NO_SDK_MEMORY_ALLOCATED     = 50,
		AUTHORISATION_FAILED        = 51,
		NOT_IMPLEMENTED             = 52,
		INVALID_PC_CLOCK			= 53,	// PC date/time is incorrect (2013+ only)
		CONFIG_BLOCKED				= 54,	// Configure of device blocked due to clock problems (see Diagnostics) (2013+ only)
		FLASH_WRITE_TRUNCATED		= 55,	// Communications cut off during Flash write (data discarded)
		SERVER_IP					= 56,	// Server may be down or IP address is invalid
		FORMAT_VERSION				= 57,	// Export features differences in APIs
		/// <summary>
		/// Values 58 to 63 are unassigned, and the numbering resumes at 64.
		/// </summary>
		FILE_TRUNCATED				= 64,	// Missing CMD_END_TRANSFER indication from a file read request when expected
		NO_READINGS					= 65,	// No readings to return in an export (used by internal APIs)
		REGISTRY_ACCESS				= 66,	// Cannot find general settings in registry due to bad access (perhaps unmatched 32bit/64bit mixups)
		HID_BOOTLOADER_MODE			= 67,	// Unit is stuck in HID BOOTLOADER mode
		NONRESPONSIVE_USB_RECYCLE	= 68, 	// USB recycle in order to recover from a USB state drop out
		SERVER_KEY					= 69, 	// License key is bad or unavailable on the licence server
		/// <summary>
		/// NONE, NO_ERROR and USB_OK are other names for SUCCESS, so a 0 converted back to a name
		/// may give any of the four.
		/// </summary>
		NONE						= SUCCESS,
		NO_ERROR					= SUCCESS,
		USB_OK						= SUCCESS,
	}
}
