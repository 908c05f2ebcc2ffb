using System;

namespace DraveFen.SDK.DraveFenIO {
	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public enum COMMPORT_TYPE : int {
		/// <summary>
		/// This numbering differs from INTERFACE_TYPE; for example USB is 4 here and 2 there.
		/// Convert by name, never by casting the int.
		/// </summary>
		UNDEFINED    = 0,
		SERIAL       = 1,
		MULTIIO      = 2,
		IRDA         = 3,
		USB          = 4,
		BLUETOOTH    = 5,
		ANDROID      = 6,
		SERIALBLUETOOTH = 7,
		HID          = 8,
		/// <summary>
		/// ALL is no port type of its own: it asks EnumeratePorts to scan every type.
		/// </summary>
		ALL          = 9
	}
}
