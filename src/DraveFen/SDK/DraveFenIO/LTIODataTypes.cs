/*
 * Declares the SDK's public int-backed enums, each marked Serializable and ComVisible so COM
 * clients can see them, plus three internal enums in a second namespace. Types marked [Flags] name
 * single bits that callers combine with | and test with &. The rest hold one value picked from a
 * list, and default(T) of each type here is its 0 member. Several types give one value two names,
 * so Enum.ToString or a debugger may show either name, and a switch can carry only one case label
 * per value.
 */
namespace DraveFen.SDK.DraveFenIO {
	using System;
	using System.ComponentModel;

	// ======================================================================= //
	//                                                                         //
	// ACCOUNT_FLAGS                                                           //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum ACCOUNT_FLAGS : int {
		/// <summary>
		/// Six independent account bits, 0 to 5. A valid account whose password has expired holds
		/// VALID | PASSWORD_EXPIRED = 1 + 4 = 5. HasFlag(NONE) is true for every value, so test for
		/// no bits with == NONE.
		/// </summary>
		NONE					= 0,
		VALID					= ( 1 << 0 ),
		ACCOUNT_LOCKED			= ( 1 << 1 ),
		PASSWORD_EXPIRED		= ( 1 << 2 ),
		PASSWORD_CAN_CHANGE		= ( 1 << 3 ),
		SESSION_IDLE_TIMEOUT	= ( 1 << 4 ),
		RESERVED_ADMIN			= ( 1 << 5 ),
	}

	// ======================================================================= //
	//                                                                         //
	// ALERT_CONTROL                                                           //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum ALERT_CONTROL : int {
		/// <summary>
		/// LOWER_ALARM is 0, so a lower alarm is just UPPER_ALARM unset, and HasFlag(LOWER_ALARM)
		/// is true even for upper alarms; test (value &amp; UPPER_ALARM) == 0 instead. Bits 0, 5, 6
		/// and 7 hold the same values as DIRECTION_UPPER, DELAY_CONSEC, DELAY_ENABLED and ENABLED
		/// in ALARM_CONTROL_FLAG, while bits 1, 2 and 4 carry other names.
		/// </summary>
		LOWER_ALARM				= 0,
		UPPER_ALARM				= ( 1 << 0 ),
		LATCH					= ( 1 << 1 ),
		ENABLE_CLEAR			= ( 1 << 2 ),
		ENABLE_BEEPER			= ( 1 << 3 ),
		/// <summary>
		/// ENABLE_INSTANT shares bit 3 (8) with ENABLE_BEEPER, so setting one sets the other, and
		/// the value alone cannot tell them apart.
		/// </summary>
		ENABLE_INSTANT			= ( 1 << 3 ),
		ACCDELAYTRIGGER			= ( 1 << 4 ),
		DELAY_TYPE_CONSEC		= ( 1 << 5 ),
		ENABLE_DELAY			= ( 1 << 6 ),
		/// <summary>
		/// An enabled, delayed upper alert is ENABLE_ALERT | ENABLE_DELAY | UPPER_ALARM = 128 + 64
		/// + 1 = 193 (0xC1). Every bit here fits in one byte.
		/// </summary>
		ENABLE_ALERT			= ( 1 << 7 ),
	}

	// ======================================================================= //
	//                                                                         //
	// DATA_FLAGS                                                              //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Browsable( false )]
	[EditorBrowsable( EditorBrowsableState.Never )]
	[Flags]
	public enum DATA_FLAGS : int {
		/// <summary>
		/// [Browsable(false)] and [EditorBrowsable(Never)] keep this type out of property grids and
		/// out of IntelliSense lists in projects that reference the assembly. It still compiles and
		/// works when named.
		/// </summary>
		NONE					= 0,
		TIMEZONE_SET			= ( 1 << 0 ),
		TIMEZONE_DAYLIGHT		= ( 1 << 1 ),
		PASSWORD_CONFIG			= ( 1 << 2 ),
		PASSWORD_DOWNLOAD		= ( 1 << 3 ),
		/// <summary>
		/// ALERT_FAHRENHEIT shares bit 3 with PASSWORD_DOWNLOAD, so (value &amp; PASSWORD_DOWNLOAD)
		/// != 0 is also true for a value that only has ALERT_FAHRENHEIT set.
		/// </summary>
		ALERT_FAHRENHEIT		= ( 1 << 3 ),
		LEASED_TRIPS			= ( 1 << 4 ),
		PASSWORD_LOCKED			= ( 1 << 5 ),
		PRESTART_DISABLED		= ( 1 << 6 ),
		/// <summary>
		/// Several names here recur in DEVICE_FLAGS at other bits. DOWNLOAD_STOP is 1 &lt;&lt; 7
		/// here but 1 &lt;&lt; 8 there, and PASSWORD_LOCKED is 1 &lt;&lt; 5 here but 1 &lt;&lt; 7
		/// there, so a plain int cast between the two types changes the meaning.
		/// </summary>
		DOWNLOAD_STOP			= ( 1 << 7 ),
		/// <summary>
		/// PASSWORD_REQUIRED is another name for PASSWORD_CONFIG (bit 2).
		/// </summary>
		PASSWORD_REQUIRED		= PASSWORD_CONFIG,
	}

	// ======================================================================= //
	//                                                                         //
	// INTERFACE_TYPE                                                          //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public enum INTERFACE_TYPE : int {
		/// <summary>
		/// One transport kind, not bits. The numbers differ from COMMPORT_TYPE for the same names:
		/// USB is 2 here and 4 there, BLUETOOTH 3 and 5, HID 5 and 8. Casting one type's int to the
		/// other therefore gives a different member.
		/// </summary>
		UNDEFINED				= 0,
		SERIALRS232				= 1,
		USB						= 2,
		BLUETOOTH				= 3,
		USBTIC					= 4,
		HID						= 5,
		VIRTUAL					= 6,
		LTIHID					= 7,
	}

	// ======================================================================= //
	//                                                                         //
	// INTERFACE_SPEED                                                         //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public enum INTERFACE_SPEED : int {
		/// <summary>
		/// Each value is the rate itself, so (int)BAUD_19200 is 19200 and serves as a number
		/// without a lookup. There is no [Flags], so the values are not bits to combine.
		/// </summary>
		BAUD_91000				= 91000,
		BAUD_76800				= 76800,
		BAUD_57600				= 57600,
		BAUD_56000				= 56000,
		BAUD_38400				= 38400,
		BAUD_19200				= 19200,
		BAUD_9600				= 9600,
		/// <summary>
		/// UNDEFINED (0) gives no rate, so CalculateTimeout falls back to 56000 and ReadRecords
		/// to the maximum rate found. LTIO_HS is 154000, the fastest rate GetBaudCode knows.
		/// </summary>
		UNDEFINED				= 0,
		LTIO_HS					= 154000,
		/// <summary>
		/// SPEED_1MHZ is 1,000,000, the largest member, still well inside int range.
		/// </summary>
		SPEED_1MHZ				= 1000000,
	}

	// ======================================================================= //
	//                                                                         //
	// INTERFACE_STATUS                                                        //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum INTERFACE_STATUS : int {
		/// <summary>
		/// PRESENT and CHANGED are separate bits: 3 means present and changed, and 2 means changed
		/// but not present.
		/// </summary>
		NONE					= 0,
		PRESENT					= ( 1 << 0 ),
		CHANGED					= ( 1 << 1 ),
	}

	// ======================================================================= //
	//                                                                         //
	// DEVICE_TYPE                                                             //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public enum DEVICE_TYPE : int {
		/// <summary>
		/// One model id, not bits. Ids run 1 to 25 with no member at 11, then 0x10c (268) to 0x126
		/// (294) with gaps at 0x11a to 0x11f and at 0x121 to 0x122. Casting an unnamed number gives
		/// a value whose ToString is its digits, and Enum.IsDefined returns false for it.
		/// </summary>
		UNDEFINED				= 0,
		TRIX					= 1,
		HAXO8					= 2,
		TREX8					= 3,
		SRIC4					= 4,
		TRIL8					= 5,
		TREL8					= 6,
		TRID					= 7,
		TRED					= 8,
		TIC20					= 9,
		TICT					= 10,
		IS0TAG					= 12,
		USRIC8					= 13,
		UTRIX16					= 14,
		USRIC4					= 15,
		UTRID16					= 16,
		UTRIX16M				= 17,
		USRIC8M					= 18,
		USRIC4P					= 19,
		USRIC16M				= 20,
		UTRED30WIFI				= 21,
		UTRED3016R				= 22,
		UTRED16					= 23,
		UHADO16					= 24,
		UHAXO16					= 25,
		/// <summary>
		/// TRIX8 = 0x10c = 268 starts the second range; it is a different member from TRIX (1) and
		/// compares unequal to it.
		/// </summary>
		TRIX8					= 0x10c,
		TRIX16					= 0x10d,
		SRIL8					= 0x10e,
		TRID307R				= 0x10f,
		TRID307F				= 0x110,
		TRID307FW				= 0x111,
		TRED307R				= 0x112,
		TRED307F				= 0x113,
		PTID307F				= 0x114,
		PTED307F				= 0x115,
		TIC20W1					= 0x116,
		TIC20W2					= 0x117,
		TIC20WP					= 0x118,
		TIC20WR					= 0x119,
		USRIC					= 0x120,
		TRED3016R				= 0x123,
		TREL3016R				= 0x124,
		USRID16					= 0x125,
		/// <summary>
		/// NO_DEVICE and UNKNOWN are other names for UNDEFINED (0), no device type read yet, so
		/// 0 converted back to a name may give any of the three. TEMP_AND_HUMIDITY is no model
		/// id; it takes the next free value.
		/// </summary>
		NO_DEVICE				= UNDEFINED,
		UNKNOWN					= UNDEFINED,
		TEMP_AND_HUMIDITY		= 0x126,
	}

	// ======================================================================= //
	//                                                                         //
	// DEVICE_FLAGS                                                            //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum DEVICE_FLAGS : int {
		/// <summary>
		/// Sixteen bits, 0 to 15, each with exactly one name, so ToString lists every set bit
		/// without ambiguity; all bits together are 0xFFFF. LOGGING_CONTINUOUS | LOGGING_CURRENTLY
		/// = 1 + 2 = 3.
		/// </summary>
		NONE					= 0,
		LOGGING_CONTINUOUS		= ( 1 << 0 ),
		LOGGING_CURRENTLY		= ( 1 << 1 ),
		ENABLED_PRESTART		= ( 1 << 2 ),
		LEASE_CONTROL			= ( 1 << 3 ),
		TIMEZONE_DAYLIGHT		= ( 1 << 4 ),
		TIMEZONE_KNOWN			= ( 1 << 5 ),
		PASSWORD_ENABLED		= ( 1 << 6 ),
		PASSWORD_LOCKED			= ( 1 << 7 ),
		DOWNLOAD_STOP			= ( 1 << 8 ),
		DISABLE_LOGGING			= ( 1 << 9 ),
		CAN_HIBERNATE			= ( 1 << 10 ),
		/// <summary>
		/// PASSWORD_DOWNLOAD (bit 11) and CAN_PASSWORD_DOWNLOAD (bit 13) are separate bits, as are
		/// PASSWORD_ENABLED (6) and PASSWORD_LOCKED (7), so a value can hold any mix of them.
		/// </summary>
		PASSWORD_DOWNLOAD		= ( 1 << 11 ),
		CAN_RESET_MINMAX		= ( 1 << 12 ),
		CAN_PASSWORD_DOWNLOAD	= ( 1 << 13 ),
		TEMPONLY				= ( 1 << 14 ),
		TIMESTAMP_LOCAL			= ( 1 << 15 ),
	}

	// ======================================================================= //
	//                                                                         //
	// EXTRA_FLAGS                                                             //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum EXTRA_FLAGS : int {
		/// <summary>
		/// The named bits run from 0 to 29.
		/// </summary>
		NONE						= 0,
		/// <summary>
		/// REPLACEABLE_CELL (bit 0) and FIXED_CELL (bit 1) are separate bits, so a value can carry
		/// both or neither; nothing in this type enforces a choice.
		/// </summary>
		REPLACEABLE_CELL			= ( 1 << 0 ),
		FIXED_CELL					= ( 1 << 1 ),
		TRID_FW						= ( 1 << 2 ),
		EVEN_INTERVAL				= ( 1 << 3 ),
		SLTD						= ( 1 << 4 ),
		LEASE_EXPIRED_PRESET		= ( 1 << 5 ),
		LEASE_EXPIRED_ANALYZER		= ( 1 << 6 ),
		CAN_BUTTON_STOP				= ( 1 << 7 ),
		TRID_FW_SLEEP_START			= ( 1 << 8 ),
		/// <summary>
		/// TRID_CAN_FORMAT_UPGRADE_2 and DEMO_UNIT are both bit 9 (512). A set bit 9 reads as both
		/// names, and the value alone cannot tell them apart.
		/// </summary>
		TRID_CAN_FORMAT_UPGRADE_2	= ( 1 << 9 ),
		DEMO_UNIT					= ( 1 << 9 ),
		BATTERY_WARNING				= ( 1 << 10 ),
		HAXO_CAN_FORMAT_UPGRADE_2	= ( 1 << 11 ),
		SRIC_CAN_FORMAT_UPGRADE_3	= ( 1 << 12 ),
		SRIC_CAN_ADVANCED_ALERT		= ( 1 << 13 ),
		USBLT_CAN_GENERATE_FILES	= ( 1 << 14 ),
		USBLT_ADV_OPTIONS_1			= ( 1 << 15 ),
		USBLT_CAN_12HR_DISPLAY		= ( 1 << 16 ),
		FW_UPDATE_AVAILABLE			= ( 1 << 17 ),
		EXPANDED_DELAY_VALUES		= ( 1 << 18 ),
		CAN_HOLDOFF					= ( 1 << 19 ),
		CAN_QUICKSTART				= ( 1 << 20 ),
		/// <summary>
		/// IN_VERIFICATION_MODE (bit 21) and IN_VERIFICATION_MODE_LOCKED (bit 22) are separate
		/// bits, so the second can be set without the first; nothing in this type ties them
		/// together.
		/// </summary>
		IN_VERIFICATION_MODE		= ( 1 << 21 ),
		IN_VERIFICATION_MODE_LOCKED	= ( 1 << 22 ),
		HAS_EXTRA_FEATURES			= ( 1 << 23 ),
		SUPPORTS_MINMAX_RESET		= ( 1 << 24 ),
		CAN_FORMAT_UPGRADE			= ( 1 << 25 ),
		CAN_ALARM					= ( 1 << 26 ),
		INCOMPATIBLE				= ( 1 << 27 ),
		LOGGER_IN_PROGRESS			= ( 1 << 28 ),
		/// <summary>
		/// USB_CONNECTED = 1 &lt;&lt; 29 = 0x20000000 = 536,870,912. Because bit 31 of an int is
		/// the sign bit, values built only from named bits stay positive.
		/// </summary>
		USB_CONNECTED				= ( 1 << 29 ),
	}

	// ======================================================================= //
	//                                                                         //
	// FEEDBACK_EVENT                                                          //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public enum FEEDBACK_EVENT : int {
		/// <summary>
		/// One event code, not bits, even though the values look like powers of two; 3 has no name.
		/// USEREXIT is 0, which is also what an unset field of this type holds.
		/// </summary>
		USEREXIT				= 0,
		RETRY					= 1,
		UPLOAD					= 2,
		DOWNLOAD				= 4,
	}

	// ======================================================================= //
	//                                                                         //
	// FEEDBACK_FLAGS                                                          //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public enum FEEDBACK_FLAGS : int {
		/// <summary>
		/// OK is 0 and so the default; EXIT is 1.
		/// </summary>
		OK						= 0,
		EXIT					= 1,
	}

	// ======================================================================= //
	//                                                                         //
	// LCONTROL                                                                //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum LCONTROL : int {
		/// <summary>
		/// STOPONUSB | ALLOWRESTART = 1 + 16 = 17. Every member except TEMPERATURE_BEEP lies in
		/// bits 0 to 7, so (byte)value keeps them and drops bit 8.
		/// </summary>
		NONE					= 0,
		STOPONUSB				= ( 1 << 0 ),
		STOPONDOWNLOAD			= ( 1 << 1 ),
		ALLOWPUSHBUTTONSTOP		= ( 1 << 2 ),
		STOPPEDBYPUSHBUTTON		= ( 1 << 3 ),
		ALLOWRESTART			= ( 1 << 4 ),
		/// <summary>
		/// QUICKSTARTENABLE and WRAPENABLE share bit 5 (32), so setting one sets the other.
		/// </summary>
		QUICKSTARTENABLE		= ( 1 << 5 ),
		WRAPENABLE				= ( 1 << 5 ),
		DISABLEPAUSEONUSB		= ( 1 << 6 ),
		INHIBITOKLED			= ( 1 << 7 ),
		/// <summary>
		/// TEMPERATURE_BEEP is above the byte written to the device.
		/// </summary>
		TEMPERATURE_BEEP		= ( 1 << 8 ),
	}

	// ======================================================================= //
	//                                                                         //
	// LED_MODE                                                                //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public enum LED_MODE : int {
		/// <summary>
		/// One LED pattern, numbered 0 to 13 without gaps. It is not bits, so GREEN | RED gives 3,
		/// which is BLINK_GREEN, not both colours.
		/// </summary>
		OFF						= 0,
		GREEN					= 1,
		RED						= 2,
		BLINK_GREEN				= 3,
		BLINK_RED				= 4,
		SLOW_RED				= 5,
		GREEN_RED_ALT			= 6,
		BLUE					= 7,
		RED_WIFI				= 8,
		BLUE_REDW				= 9,
		ALL_LEDS				= 10,
		REDS					= 11,
		GREEN_BLUE				= 12,
		BLINK_RED_GR			= 13,
	}

	// ======================================================================= //
	//                                                                         //
	// NETWORK_FLAGS                                                           //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum NETWORK_FLAGS : int {
		/// <summary>
		/// Bits 0 to 2 and bit 8 (256) are named; bits 3 to 7 have no name. DHCP | ENCRYPTION = 256
		/// + 1 = 257.
		/// </summary>
		NONE					= 0,
		ENCRYPTION				= ( 1 << 0 ),
		SSL_TLS_MODE			= ( 1 << 1 ),
		AIRPLANE_MODE			= ( 1 << 2 ),
		DHCP					= ( 1 << 8 ),
	}

	// ======================================================================= //
	//                                                                         //
	// PDF_CHART_OPTIONS                                                       //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum PDF_CHART_OPTIONS : int {
		/// <summary>
		/// Bits 0, 1, 4, 5 and 7 are named. Both alarm lines with both grid lines give 1 + 2 + 16 +
		/// 32 = 51.
		/// </summary>
		NONE					= 0,
		LOWER_ALARM_LINE		= ( 1 << 0 ),
		UPPER_ALARM_LINE		= ( 1 << 1 ),
		XGRIDLINES				= ( 1 << 4 ),
		YGRIDLINES				= ( 1 << 5 ),
		ELAPSED					= ( 1 << 7 ),
	}

	// ======================================================================= //
	//                                                                         //
	// PDF_CHART_SCALING                                                       //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public enum PDF_CHART_SCALING : int {
		/// <summary>
		/// One choice of scaling, not bits; AUTOMATIC (0) is the default.
		/// </summary>
		AUTOMATIC				= 0,
		CUSTOMRANGE				= 1,
		SENSORRANGE				= 2,
	}

	// ======================================================================= //
	//                                                                         //
	// PDF_EXTRA_FLAGS                                                         //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum PDF_EXTRA_FLAGS : int {
		/// <summary>
		/// Two independent bits; both set is 3.
		/// </summary>
		NONE					= 0,
		PDF_IS_CONFIG_TZ		= ( 1 << 0 ),
		PRIORITISE_COMS			= ( 1 << 1 ),
	}

	// ======================================================================= //
	//                                                                         //
	// PDF_OPTIONS                                                             //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum PDF_OPTIONS : int {
		/// <summary>
		/// All eight bits of a byte are named, so every value from 0 to 255 maps to names.
		/// MONTHFIRST | CLOCK24HOUR | FAHRENHEIT = 1 + 2 + 4 = 7.
		/// </summary>
		NONE					= 0,
		MONTHFIRST				= ( 1 << 0 ),
		CLOCK24HOUR				= ( 1 << 1 ),
		FAHRENHEIT				= ( 1 << 2 ),
		NONVALIDATED			= ( 1 << 3 ),
		INHIBIT_PDF				= ( 1 << 4 ),
		SPARE					= ( 1 << 5 ),
		CALCULATEMKT			= ( 1 << 6 ),
		DATALIST				= ( 1 << 7 ),
	}

	// ======================================================================= //
	//                                                                         //
	// PORT_FLAGS                                                              //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum PORT_FLAGS : int {
		/// <summary>
		/// Three independent bits, so any value from 0 to 7 is a valid mix; USB_RESCAN |
		/// NO_MODEM_CHECK = 1 + 4 = 5.
		/// </summary>
		NONE					= 0,
		USB_RESCAN				= ( 1 << 0 ),
		DRIVER_RELOAD			= ( 1 << 1 ),
		NO_MODEM_CHECK			= ( 1 << 2 ),
	}

	// ======================================================================= //
	//                                                                         //
	// READING_ATTRIBUTES/READING_FLAGS                                        //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum READING_ATTRIBUTES : int {
		/// <summary>
		/// Limit, alert, trigger and event markers each take their own bit from 0 to 16, so a
		/// single reading can carry several of them. ALARM1CONDITIONSTART takes bit 17.
		/// </summary>
		NONE					= 0,
		/// <summary>
		/// A reading above its limit with the sensor disconnected holds ABOVELIMIT |
		/// SENSOR_DISCONNECT = 1 + 128 = 129.
		/// </summary>
		ABOVELIMIT				= ( 1 << 0 ),
		BELOWLIMIT				= ( 1 << 1 ),
		ABOVEALERT				= ( 1 << 2 ),
		BELOWALERT				= ( 1 << 3 ),
		LOWTRIGGER				= ( 1 << 4 ),
		HIGHTRIGGER				= ( 1 << 5 ),
		EVENT_USB_PAUSED		= ( 1 << 6 ),
		SENSOR_DISCONNECT		= ( 1 << 7 ),
		INVALID					= ( 1 << 8 ),
		NOTVALIDATED			= ( 1 << 9 ),
		/// <summary>
		/// RECALIBRATED_TEMP (1024) and RECALIBRATED_HUM (2048) each have two more names below. A
		/// switch can list only one name from each group as a case label, because two labels of
		/// equal value do not compile.
		/// </summary>
		RECALIBRATED_TEMP		= ( 1 << 10 ),
		RECALIBRATED_HUM		= ( 1 << 11 ),
		EVENT_DOWNLOAD			= ( 1 << 12 ),
		EVENT_MARKED			= ( 1 << 13 ),
		EVENT_PAUSED			= ( 1 << 14 ),
		EVENT_TIME_CHANGED		= ( 1 << 15 ),
		EVENT_MINMAX_CLEAR		= ( 1 << 16 ),
		ALARM1CONDITIONSTART	= ( 1 << 17 ),
		/// <summary>
		/// DEFAULT is NONE. RECALIBRATED and COMPRESSED are other names for RECALIBRATED_TEMP,
		/// RECALIBRATED2 and COMPRESSED_PROGDOWNLOAD for RECALIBRATED_HUM, so converting these
		/// bits back to names may give either name.
		/// </summary>
		DEFAULT					= NONE,
		RECALIBRATED			= RECALIBRATED_TEMP,
		RECALIBRATED2			= RECALIBRATED_HUM,
		COMPRESSED				= RECALIBRATED_TEMP,
		COMPRESSED_PROGDOWNLOAD	= RECALIBRATED_HUM,
	}

	/// <summary>
	/// Three bits with no tie to READING_ATTRIBUTES. RECALIBRATED_READINGS here is 4, while
	/// READING_ATTRIBUTES.RECALIBRATED is 1024, so the two types cannot be swapped by value.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum READING_FLAGS : int {
		NONE					= 0,
		WRAPPED_PRESTART_LOG	= ( 1 << 0 ),
		WRAPPED_MAIN_LOG		= ( 1 << 1 ),
		RECALIBRATED_READINGS	= ( 1 << 2 ),
	}

	// ======================================================================= //
	//                                                                         //
	// SDK_OPTIONS                                                             //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum SDK_OPTIONS : int {
		/// <summary>
		/// Six independent bits, 0 to 5; LOGMESSAGES | LOGREADINGS = 1 + 2 = 3 sets both.
		/// </summary>
		NONE					= 0,
		LOGMESSAGES				= ( 1 << 0 ),
		LOGREADINGS				= ( 1 << 1 ),
		LOGMEMORY				= ( 1 << 2 ),
		LOGSYNCREADS			= ( 1 << 3 ),
		ALLOW_RESTRICTED		= ( 1 << 4 ),
		SUPERUSER				= ( 1 << 5 ),
	}

	// ======================================================================= //
	//                                                                         //
	// SENSOR_FLAGS                                                            //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum SENSOR_FLAGS : int {
		/// <summary>
		/// Bit 4 (16) has no name; the others run 0 to 3 and 5 to 15. An active sensor that can
		/// alert holds ACTIVE | CAN_ALERT = 1 + 32 = 33.
		/// </summary>
		NONE					= 0,
		ACTIVE					= ( 1 << 0 ),
		ALERT_CLEAR				= ( 1 << 1 ),
		ALERT_LATCHED			= ( 1 << 2 ),
		ALERT_TRIGGER			= ( 1 << 3 ),
		CAN_ALERT				= ( 1 << 5 ),
		CAN_CLEAR_ALERT			= ( 1 << 6 ),
		CONSEC_ALERT_UPPER		= ( 1 << 7 ),
		SHOW_ACTIVE				= ( 1 << 8 ),
		SHOW_ALERT				= ( 1 << 9 ),
		/// <summary>
		/// HI_ALERT_TRIGGER (bit 10) and LO_ALERT_TRIGGER (bit 11) are separate from ALERT_TRIGGER
		/// (bit 3), so a value may hold any of the three together.
		/// </summary>
		HI_ALERT_TRIGGER		= ( 1 << 10 ),
		LO_ALERT_TRIGGER		= ( 1 << 11 ),
		ACCUM_ALERT_LOWER		= ( 1 << 12 ),
		ACCUM_ALERT_UPPER		= ( 1 << 13 ),
		CONSEC_ALERT_LOWER		= ( 1 << 14 ),
		CALIBRATION_DAMAGED		= ( 1 << 15 ),
	}

	// ======================================================================= //
	//                                                                         //
	// SENSOR_SCALE                                                            //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public enum SENSOR_SCALE : int {
		/// <summary>
		/// There is no [Flags], even though 1 to 16 and 256 are powers of two, so each value is one
		/// scale. A mix such as CELSIUS | FAHRENHEIT = 3 has no name and prints as 3. USERDEFINED
		/// (0) is the default.
		/// </summary>
		USERDEFINED				= 0,
		CELSIUS					= 1,
		FAHRENHEIT				= 2,
		KELVIN					= 4,
		HUMIDITY				= 8,
		/// <summary>
		/// USER1 and USER5 are device-specific scales that ConvertTemperature only rounds.
		/// </summary>
		USER1					= 16,
		USER5					= 256,
	}

	// ======================================================================= //
	//                                                                         //
	// SENSOR_TYPE                                                             //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public enum SENSOR_TYPE : int {
		/// <summary>
		/// One sensor kind from 0 to 2, with UNDEFINED (0) as the default.
		/// </summary>
		UNDEFINED				= 0,
		TEMPERATURE				= 1,
		HUMIDITY				= 2,
	}

	// ======================================================================= //
	//                                                                         //
	// SIGNATURE_FLAGS                                                         //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum SIGNATURE_FLAGS : int {
		/// <summary>
		/// Bits 0, 1 and 3 are named; bit 2 has no name. HAS_USER_TIMESTAMP is 8, the same value as
		/// AUDIT_FLAGS.HAS_USER_TIMESTAMP, but DAYLIGHT_SAVINGS (2) differs from
		/// AUDIT_FLAGS.DAYLIGHT_TIME (1).
		/// </summary>
		NONE					= 0,
		VALID					= ( 1 << 0 ),
		DAYLIGHT_SAVINGS		= ( 1 << 1 ),
		HAS_USER_TIMESTAMP		= ( 1 << 3 ),
	}

	// ======================================================================= //
	//                                                                         //
	// START_METHOD                                                            //
	//                                                                         //
	// ======================================================================= //

	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	[Flags]
	public enum START_METHOD : int {
		/// <summary>
		/// Marked [Flags], so methods are bits 0 to 3 and can be combined, for example BUTTON |
		/// DATE_TIME = 3. UNDEFINED (0) means no bit is set.
		/// </summary>
		UNDEFINED				= 0,
		BUTTON					= ( 1 << 0 ),
		DATE_TIME				= ( 1 << 1 ),
		BUTTON_SLEEP			= ( 1 << 2 ),
		FAST_START				= ( 1 << 3 ),
	}
}

namespace Devices {
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Thirty-three internal members, Code0 to Code32, each equal to the number in its name, with
	/// no [Flags]. Each carries [Browsable(false)] and [EditorBrowsable(Never)], which keep it out
	/// of property grids and completion lists.
	/// </summary>
	internal enum HiddenCodes : int {
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code0 = 0,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code1 = 1,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code2 = 2,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code3 = 3,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code4 = 4,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code5 = 5,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code6 = 6,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code7 = 7,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code8 = 8,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code9 = 9,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code10 = 10,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code11 = 11,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code12 = 12,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code13 = 13,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code14 = 14,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code15 = 15,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code16 = 16,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code17 = 17,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code18 = 18,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code19 = 19,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code20 = 20,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code21 = 21,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code22 = 22,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code23 = 23,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code24 = 24,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code25 = 25,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code26 = 26,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code27 = 27,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code28 = 28,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code29 = 29,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code30 = 30,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code31 = 31,
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )] Code32 = 32,
	}

	/// <summary>
	/// None is 0, and First and Alias are both 1, so First == Alias is true and ToString of 1 may
	/// print either name.
	/// </summary>
	[Flags]
	internal enum AliasFlags : int {
		None		= ( int )0x0000,
		First		= ( int )0x0001,
		Alias		= ( int )0x0001,
	}

	/// <summary>
	/// Ascending values from Origin (0), not marked [Flags]. Each name's digits give the decimal
	/// form of its hex value, for example Offset22 = 0x16 = 22 and Offset53 = 0x35 = 53.
	/// </summary>
	internal enum SlotOffset : int {
		Origin		= ( int )0x00,
		Offset4		= ( int )0x04,
		Offset6		= ( int )0x06,
		Offset8		= ( int )0x08,
		Offset16	= ( int )0x10,
		Offset18	= ( int )0x12,
		Offset22	= ( int )0x16,
		Offset32	= ( int )0x20,
		Offset48	= ( int )0x30,
		Offset53	= ( int )0x35,
		Offset64	= ( int )0x40,
		Offset80	= ( int )0x50,
		Offset96	= ( int )0x60,
	}
}
