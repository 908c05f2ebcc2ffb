/*
 * One of two port modes, not bits; STANDARD (0) is the default.
 */
using System;

namespace DraveFen.SDK.DraveFenIO {
	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public enum COMMPORT_MODE : int {
		STANDARD = 0,
		OVERLAPPED = 1
	}
}
