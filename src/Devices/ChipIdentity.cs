using System.Xml.Serialization;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
	#region class ChipIdentity
	internal class ChipIdentity : UsbLoggerDevice
	{
		#region CTORS
		internal ChipIdentity()
		{
			// ChipID is assigned after ResetState, so it is the final write here.
			this.ResetState();

			this.ChipID = ParityMode.ParityEven;
		}
		#endregion
	}
	#endregion
}
