/*
 * Models temperature data-logger devices as a base class of overridable hooks plus one concrete
 * device type. TrixDevice's constructor calls PreInitialize, sets its product name, device ID and
 * memory size from the product code, calls InitializeDefaults, then sets DeviceModel and the
 * temperature limits. DeviceBase's hooks default to doing nothing: predicates return false,
 * builders return empty buffers, and most operations report SUCCESS. DeviceConstants holds fixed
 * identifiers and a few mutable static fields that every caller in the process shares.
 */
using System.Collections.Generic;
using System.Management;
using System.Text;
using System.Windows.Forms;
using FTD2XX_NET;

namespace Devices
{
	/// <summary>
	/// Chooses between a larger and a smaller model at construction and reports bulk-read support.
	/// </summary>
	internal class TrixDevice : TemperatureProtocolBase
	{
		/// <summary>
		/// The constructor runs the overridable hooks in a fixed order, so an override of
		/// PreInitialize or InitializeDefaults runs before this constructor finishes its own
		/// assignments.
		/// </summary>
		internal TrixDevice(uint productCode)
		{
			this.PreInitialize();
			// The range is inclusive at both ends. For example, 12448 and 16288 give TRIX16, while
			// 12447, 16289 and 0 give TRIX8.
			if (productCode >= 12448u && productCode <= 16288u)
			{
				this.ProductName = ResourceStrings.GetString(9336);
				this.DeviceID = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRIX16;
				this.MemorySize = 32768u;
			}
			else
			{
				this.ProductName = ResourceStrings.GetString(9351);
				this.DeviceID = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRIX8;
				this.MemorySize = 16384u;
			}
			// InitializeDefaults runs after the per-model fields are set, so it can read
			// ProductName, DeviceID and MemorySize.
			this.InitializeDefaults();
			// These assignments come after InitializeDefaults, so any value it gave DeviceModel or
			// the temperature limits is replaced here.
			this.DeviceModel = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRIX;
			this.LowerTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.LOWER_TEMP_LIMIT_TRIX;
			this.UpperTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.UPPER_TEMP_LIMIT_TRIX;
		}

		/// <summary>
		/// Overrides the base default of false, so every instance of this type reports bulk-read
		/// support.
		/// </summary>
		protected override bool SupportsBulkRead()
		{
			return true;
		}

		/// <summary>
		/// Only the TRIX16 branch changes the record. For a TRIX8, info reaches the caller
		/// unchanged.
		/// </summary>
		protected override void ApplyProductInfo(ref DraveFen.SDK.DraveFenIO.ProductInfo info)
		{
			if (this.DeviceID == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRIX16)
			{
				// Because info is passed by ref, the caller sees 16000 in NumReadingsConfig after
				// the call.
				info.NumReadingsConfig = 16000u;
			}
		}
	}

	/// <summary>
	/// Every hook has a harmless default, so a subclass overrides only what its hardware supports.
	/// </summary>
	internal abstract class DeviceBase : DraveFen.SDK.DraveFenIO.BaseObject
	{
		protected DeviceBase()
		{
		}

		internal ushort FirmwareVersion
		{
			get
			{
				return this.firmwareVersion;
			}
			set
			{
				this.firmwareVersion = value;
			}
		}

		internal ushort RevisionMajor
		{
			get
			{
				return this.revisionMajor;
			}
			set
			{
				this.revisionMajor = value;
			}
		}

		internal ushort RevisionMinor
		{
			get
			{
				return this.revisionMinor;
			}
			set
			{
				this.revisionMinor = value;
			}
		}

		internal byte MaxTransmit
		{
			get
			{
				return this.maxTransmit;
			}
			set
			{
				this.maxTransmit = value;
			}
		}

		internal byte MaxReceive
		{
			get
			{
				return this.maxReceive;
			}
			set
			{
				this.maxReceive = value;
			}
		}

		internal DraveFen.SDK.DraveFenIO.DEVICE_TYPE DeviceID
		{
			get
			{
				return this.deviceId;
			}
			set
			{
				this.deviceId = value;
			}
		}

		internal string ProductName
		{
			get
			{
				return this.productName;
			}
			set
			{
				this.productName = value;
			}
		}

		protected virtual void InitializeDefaults()
		{
		}

		protected virtual void PreInitialize()
		{
		}

		/// <summary>
		/// Defaults to false. A subclass that can read in bulk must override this to return true.
		/// </summary>
		protected virtual bool SupportsBulkRead()
		{
			return false;
		}

		protected virtual ushort GetStatusCode(FirmwareProfile profile, DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
		{
			return 0;
		}

		internal virtual bool IsStreaming()
		{
			return false;
		}

		protected virtual void LoadProductInfo(ref DraveFen.SDK.DraveFenIO.ProductInfo info)
		{
		}

		protected virtual void ApplyProductInfo(ref DraveFen.SDK.DraveFenIO.ProductInfo info)
		{
		}

		internal virtual DraveFen.SDK.DraveFenIO.START_METHOD GetStartMethod()
		{
			return DraveFen.SDK.DraveFenIO.START_METHOD.UNDEFINED;
		}

		/// <summary>
		/// Each call returns a new empty list, so callers can append to the result without
		/// affecting other calls.
		/// </summary>
		internal virtual List<byte> BuildStartCommand(FirmwareProfile profile, bool extended)
		{
			return new List<byte>();
		}

		internal virtual List<byte> BuildStopCommand(FirmwareProfile profile, bool extended)
		{
			return new List<byte>();
		}

		internal virtual List<byte> BuildReadCommand(FirmwareProfile profile, bool extended)
		{
			return new List<byte>();
		}

		internal virtual List<byte> BuildWriteCommand(FirmwareProfile profile, bool extended)
		{
			return new List<byte>();
		}

		internal virtual void SetPollInterval(int interval)
		{
		}

		protected virtual bool CanStart(FirmwareProfile profile)
		{
			return false;
		}

		protected virtual bool CanStop(FirmwareProfile profile)
		{
			return false;
		}

		protected virtual bool CanRead(FirmwareProfile profile)
		{
			return false;
		}

		internal virtual void ReadSensor(FirmwareProfile profile, ref DraveFen.SDK.DraveFenIO.ProductSensor sensor)
		{
		}

		internal virtual void OnConnected(FirmwareProfile profile)
		{
		}

		internal virtual byte[] BuildHandshake(FirmwareProfile profile)
		{
			return new byte[0];
		}

		/// <summary>
		/// Returns a zero-length array rather than null, so callers can read its Length without a
		/// null check.
		/// </summary>
		internal virtual byte[] BuildPayload(FirmwareProfile profile, bool extended = false)
		{
			return new byte[0];
		}

		internal virtual void UpdateSensor(ref DraveFen.SDK.DraveFenIO.ProductSensor sensor)
		{
		}

		internal virtual bool IsValidSensorId(byte value)
		{
			return false;
		}

		internal virtual bool IsValidChannel(byte value)
		{
			return false;
		}

		internal virtual bool IsValidRegister(byte value)
		{
			return false;
		}

		internal virtual bool IsValidCommand(byte value)
		{
			return false;
		}

		protected virtual bool CanConfigure(FirmwareProfile profile)
		{
			return false;
		}

		internal virtual void SetDacControl(FirmwareProfile profile, DraveFen.SDK.DraveFenIO.DACONTROL_FLAGS flags)
		{
		}

		internal virtual void ApplyConfig(FirmwareProfile profile, ref DraveFen.SDK.DraveFenIO.ProductInfo info)
		{
		}

		internal virtual void SaveConfig(FirmwareProfile profile, DraveFen.SDK.DraveFenIO.ProductInfo info)
		{
		}

		internal virtual void StoreProductInfo(FirmwareProfile profile, DraveFen.SDK.DraveFenIO.ProductInfo productInfo, bool overwrite = false)
		{
		}

		protected virtual void BindHandle(FirmwareProfile profile, DraveFen.SDK.DraveFenIO.ProductInfo productInfo, DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
		{
		}

		/// <summary>
		/// Unlike the Build methods, this returns null by default, so callers must check for null
		/// before using the result.
		/// </summary>
		internal virtual List<byte> ReadResponse(FirmwareProfile profile, bool extended = false)
		{
			return null;
		}

		/// <summary>
		/// Also returns null by default rather than an empty list.
		/// </summary>
		internal virtual List<byte> EncodeRequest(SerialDeviceBase device, int count, FirmwareProfile profile)
		{
			return null;
		}

		protected virtual DraveFen.SDK.DraveFenIO.ERROR_CODES ParseResponse(FirmwareProfile profile, ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo, List<byte> data)
		{
			return DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
		}

		protected virtual DraveFen.SDK.DraveFenIO.ERROR_CODES OpenDevice(FirmwareProfile profile, ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
		{
			return DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
		}

		internal virtual DraveFen.SDK.DraveFenIO.ERROR_CODES Connect(FirmwareProfile profile, DraveFen.SDK.DraveFenIO.ProductInfo productInfo, DraveFen.SDK.DraveFenIO.DraveFenHandle handle, bool initialize)
		{
			return DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
		}

		/// <summary>
		/// This is the only operation whose default result is UNSUPPORTED_DEVICE rather than
		/// SUCCESS, so callers can tell an unsupported device apart from a successful change.
		/// </summary>
		internal virtual DraveFen.SDK.DraveFenIO.ERROR_CODES SetChannelMode(byte mode, FirmwareProfile profile, DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
		{
			return DraveFen.SDK.DraveFenIO.ERROR_CODES.UNSUPPORTED_DEVICE;
		}

		internal virtual DraveFen.SDK.DraveFenIO.ERROR_CODES Identify(ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
		{
			return DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
		}

		internal virtual DraveFen.SDK.DraveFenIO.ERROR_CODES Disconnect(FirmwareProfile profile, DraveFen.SDK.DraveFenIO.ProductInfo productInfo, DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
		{
			return DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
		}
		
		/// <summary>
		/// Backing fields for the properties above. The setters store values without any range
		/// checks.
		/// </summary>
		private ushort firmwareVersion;

		private ushort revisionMajor;

		private ushort revisionMinor;

		private byte maxTransmit;

		private byte maxReceive;

		/// <summary>
		/// Defaults to the enum's zero value until a subclass constructor assigns it.
		/// </summary>
		private DraveFen.SDK.DraveFenIO.DEVICE_TYPE deviceId;

		/// <summary>
		/// Stays null until a subclass assigns it.
		/// </summary>
		private string productName;
	}
		
	/// <summary>
	/// Mixes compile-time constants with static fields that any code in the process can change.
	/// </summary>
	internal static class DeviceConstants
	{
		internal const string ProductIdString = "0403EA30";

		internal const uint ProtocolMagic = 67365424u;

		internal const ushort VendorId = 1027;

		internal const ushort ProductCode = 59952;

		internal const byte DefaultFlags = 0;

		internal const ushort InitialSequence = 0;

		internal const ushort InitialOffset = 0;

		/// <summary>
		/// Equals 24 × 60 × 60 seconds.
		/// </summary>
		internal const int SecondsPerDay = 86400;

		internal const ushort MaxRetries = 3;

		internal const ushort ProtocolRevision = 1;

		internal const ushort DefaultChannelCount = 7;

		internal const string LibraryVersion = "3.1.7";

		internal const string ServiceName = "DraveFen_0x04030xEA30";

		/// <summary>
		/// Being static readonly, its value is fixed when the class is initialized, not at compile
		/// time.
		/// </summary>
		internal static readonly ushort HidVendorId = 10746;

		/// <summary>
		/// Starts false. Any caller can change it, and the change applies process-wide.
		/// </summary>
		internal static bool IsInitialized = false;

		internal static uint HashSeedA = 2993464749u;

		internal static uint HashSeedB = 1273270531u;

		internal static uint HashSeedC = 442267394u;

		internal static uint HashSeedD = 870641762u;

		internal static uint HashSeedE = 870641696u;

		/// <summary>
		/// Looked up from ResourceStrings when DeviceConstants is first initialized, not on each
		/// access.
		/// </summary>
		internal static string DefaultName = ResourceStrings.GetString(9364);

		/// <summary>
		/// A single list shared by the whole process. It starts empty, and entries added by one
		/// caller are visible to all others.
		/// </summary>
		internal static List<string> PortsInUse = new List<string>();
	}
}
