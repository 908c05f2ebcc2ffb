/*
 * Exposes the SDK as flat static functions that mostly take a DraveFenHandle and return an
 * ERROR_CODES status, passing the real work to the handle, PortScanner, UserServer or
 * ByteConverter. A session starts with LT_OpenAccess, which gets a handle from PortScanner.
 * Callers then attach a port, read or write product data, and finish with LT_CloseIO or LT_Close.
 * Most handle functions return ERROR_CODES.HANDLE for a null handle before doing anything else.
 * The statistics functions share state through the handle, reading and rewriting its Protocol,
 * Product and Device fields in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DraveFen;
using Devices;

namespace DraveFen.SDK.DraveFenIO
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public static class DraveFenIO
    {
        /// <summary>
        /// The returned handle is the first argument to every handle function below; LT_AttachIO
        /// binds it to a PortInfo, such as one listed by LT_GetPortInfo.
        /// </summary>
        public static DraveFenHandle LT_OpenAccess()
        {
            return PortScanner.CreateHandle();
        }

        public static ERROR_CODES LT_AddSignature(DraveFenHandle Handle, DigitalSignature Signature)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            return Handle.AddSignature(Signature);
        }

        public static ERROR_CODES LT_AttachIO(DraveFenHandle Handle, PortInfo PortInfo)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            // A true result from WaitForUnlock means the handle is still locked, so HANDLE_LOCKED
            // is returned and OpenPort is never called. The same guard comes before the handle
            // call in LT_GetData, LT_GetInfo, LT_GetSDKMemory, LT_HasLogs, LT_Hibernate,
            // LT_SetInfo, LT_SetSDKMemory and LT_VerifyCalibration.
            if (PortScanner.WaitForUnlock(Handle))
                return ERROR_CODES.HANDLE_LOCKED;

            return Handle.OpenPort(PortInfo);
        }

        public static void LT_Close(DraveFenHandle Handle)
        {
            if (Handle != null)
            {
                // RefreshCommPort has to run before Dispose, while the handle is still usable. A
                // null handle is ignored silently because this method has no status to return.
                Handle.RefreshCommPort();
                Handle.Dispose();
            }
        }

        public static void LT_CloseIO(DraveFenHandle Handle)
        {
            if (Handle != null)
            {
                // Unlike LT_Close, this only stops the port and does not dispose the handle.
                Handle.StopCommPort();
            }
        }

        public static ERROR_CODES LT_GenerateCustomStats(DraveFenHandle Handle, ref ProductInfo DraveFenInfo, bool Rated, uint First, uint Last)
        {
            ERROR_CODES Status;

            if (Handle == null)
                return ERROR_CODES.HANDLE;

            // Uses whichever calculator Handle.Protocol already holds, and LT_GenerateStatistics
            // replaces that calculator on every call, so its MKTConstant and flags carry over to
            // this call. First and Last are cast to int; in the default unchecked context a value
            // above int.MaxValue wraps to a negative number, for example 4294967295 becomes -1.
            Status = Handle.Protocol.CalculateRangeStatistics(ref Handle.Product,
                ref Handle.Device, Handle.CurrentScale, (int)First, (int)Last, Rated);

            // DraveFenInfo is only overwritten on success. On failure the caller's value is left as
            // it was.
            if (Status == ERROR_CODES.NONE)
                DraveFenInfo = ByteConverter.GetProductInfo(Handle.Product);

            return Status;
        }

        public static ERROR_CODES LT_GenerateStatistics(DraveFenHandle Handle, ref ProductInfo DraveFenInfo, bool Rated,
                                                        bool NotValidated = true, bool Paused = false, bool IgnoreMarksInPreStart = true,
                                                        double MKTConstant = 83.144, bool IgnoreMarks = false)
        {
            ERROR_CODES Status;

            if (Handle == null)
                return ERROR_CODES.HANDLE;

            // A new calculator is built on each call from MKTConstant, NotValidated, Paused and
            // IgnoreMarks, replacing any earlier one on the handle. IgnoreMarksInPreStart and
            // Rated are not stored in it; they go straight to CalculateStatistics below.
            Handle.Protocol = new StatisticsCalculator(MKTConstant, NotValidated, Paused, IgnoreMarks);

            // Product and Device are passed by ref, so the results are written into the handle
            // itself. DraveFenInfo is then built from the updated Handle.Product.
            Status = Handle.Protocol.CalculateStatistics(ref Handle.Product,
                ref Handle.Device, Handle.CurrentScale, IgnoreMarksInPreStart, Rated);

            if (Status == ERROR_CODES.NONE)
                DraveFenInfo = ByteConverter.GetProductInfo(Handle.Product);

            return Status;
        }

        public static ERROR_CODES LT_GetBroadcastSSIDs(DraveFenHandle Handle, ref List<String> SSIDs)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            // SSIDs is passed by ref, so ReadDeviceProperties can fill the caller's list or
            // replace it with another.
            return Handle.ReadDeviceProperties(ref SSIDs);
        }

        public static ERROR_CODES LT_GetData(DraveFenHandle Handle, ref ProductInfo DraveFenInfo,
            SENSOR_SCALE TemperatureScale = SENSOR_SCALE.CELSIUS)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            if (PortScanner.WaitForUnlock(Handle))
                return ERROR_CODES.HANDLE_LOCKED;

            return Handle.ReadProductInfo(ref DraveFenInfo, TemperatureScale, false);
        }

        public static ERROR_CODES LT_GetDaySummaryIsoTag(DraveFenHandle Handle, ref IsoTagDaySummary DaySummary)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            return Handle.ReadIsoTagDaySummary(ref DaySummary);
        }

        public static ERROR_CODES LT_GetDaySummaryTRID(DraveFenHandle Handle, ref TridDaySummary DaySummary)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            return Handle.ReadTridDaySummary(ref DaySummary);
        }

        public static ERROR_CODES LT_GetDaySummaryTIC(DraveFenHandle Handle, ref TicDaySummary DaySummary)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            return Handle.ReadTicDaySummary(ref DaySummary);
        }

        public static ERROR_CODES LT_GetErrorInfo(DraveFenHandle Handle, ref string ErrorInfo)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            return Handle.GetErrorDetails(ref ErrorInfo);
        }

        public static ERROR_CODES LT_GetInfo(DraveFenHandle Handle, ref ProductInfo DraveFenInfo,
            SENSOR_SCALE TemperatureScale = SENSOR_SCALE.CELSIUS)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            if (PortScanner.WaitForUnlock(Handle))
                return ERROR_CODES.HANDLE_LOCKED;

            // LT_GetData and LT_GetInfo differ only in calling ReadProductInfo versus
            // ReadProductInfoLogged. Both pass false as the last argument and take Celsius unless
            // a scale is given.
            return Handle.ReadProductInfoLogged(ref DraveFenInfo, TemperatureScale, false);
        }

        public static ERROR_CODES LT_GetInterface(DraveFenHandle Handle, ref InterfaceInfo InterfaceInfo)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            return Handle.ReadInterfaceInfo(ref InterfaceInfo);
        }

        public static ERROR_CODES LT_GetPortInfo(List<PortInfo> PortInfo, ref int PortCount, COMMPORT_TYPE PortType)
        {
            // Same as the four-argument overload with PORT_FLAGS.NONE. It needs no handle, because
            // PortScanner is called directly.
            return PortScanner.EnumeratePorts(PortInfo, ref PortCount, PortType, PORT_FLAGS.NONE);
        }

        public static ERROR_CODES LT_GetPortInfo(List<PortInfo> PortInfo, ref int PortCount, COMMPORT_TYPE PortType, PORT_FLAGS PortFlags)
        {
            return PortScanner.EnumeratePorts(PortInfo, ref PortCount, PortType, PortFlags);
        }

        public static bool LT_GetPortType(COMMPORT_TYPE PortType)
        {
            return PortScanner.IsPortTypeEnabled(PortType);
        }

        public static ERROR_CODES LT_GetSDKMemory(DraveFenHandle Handle, ushort PageID, ref SDKMemory MemoryInfo)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            if (PortScanner.WaitForUnlock(Handle))
                return ERROR_CODES.HANDLE_LOCKED;

            return Handle.GetSdkMemory(PageID, ref MemoryInfo);
        }

        public static ERROR_CODES LT_GetSignatures(DraveFenHandle Handle, ref List<DigitalSignature> Signature)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            return Handle.GetSignatures(ref Signature);
        }

        public static ERROR_CODES LT_GetUploadMemCount(DraveFenHandle Handle, ProductInfo DraveFenInfo, uint Count)
        {
            return ERROR_CODES.NOT_IMPLEMENTED;
        }

        public static ERROR_CODES LT_GetUploadSDKCount(DraveFenHandle Handle, ushort PageId, SDKMemory MemoryInfo, uint Count)
        {
            return ERROR_CODES.NOT_IMPLEMENTED;
        }

        public static ERROR_CODES LT_HasLogs(DraveFenHandle Handle, ref bool HasLogs)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            if (PortScanner.WaitForUnlock(Handle))
                return ERROR_CODES.HANDLE_LOCKED;

            return Handle.ReadStatus(ref HasLogs);
        }

        public static ERROR_CODES LT_Hibernate(DraveFenHandle Handle)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            if (PortScanner.WaitForUnlock(Handle))
                return ERROR_CODES.HANDLE_LOCKED;

            return Handle.Hibernate();
        }

        public static bool LT_IsOpenIO(DraveFenHandle Handle)
        {
            if (Handle == null)
                return false;

            // A null handle gives false rather than an error code, since this function returns
            // bool.
            return Handle.IsOpen();
        }

        public static ERROR_CODES LT_LogOffUser(String Username)
        {
            // The user account functions need no handle and pass their arguments straight to
            // UserServer.
            return UserServer.LogOff(Username);
        }

        public static ERROR_CODES LT_LogOnUser(ref UserAccount User, String Username, String Password)
        {
            return UserServer.LogOn(ref User, Username, Password);
        }

        public static ERROR_CODES LT_ChangePassword(UserAccount User, String Password)
        {
            return UserServer.ChangePassword(User, Password);
        }

        public static ERROR_CODES LT_OpenIO(DraveFenHandle Handle)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            // Only returns the CheckCommError status of the handle; the port itself is attached
            // through LT_AttachIO.
            return Handle.CheckCommError();
        }

        public static ERROR_CODES LT_OpenPath(DraveFenHandle Handle, string PathName,
            SENSOR_SCALE TemperatureScale = SENSOR_SCALE.CELSIUS)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            // The temperature scale is chosen when the file is loaded, and it is Celsius unless
            // the caller passes another SENSOR_SCALE.
            return Handle.LoadFile(PathName, TemperatureScale);
        }

        public static ERROR_CODES LT_ReadFileData(DraveFenHandle Handle, List<byte> FileBytes,
            SENSOR_SCALE TemperatureScale = SENSOR_SCALE.CELSIUS, string FileName = "")
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            // FileName defaults to an empty string and is passed on unchanged with the bytes, so
            // LoadFromBytes works without a real file on disk.
            return Handle.LoadFromBytes(FileBytes, TemperatureScale, FileName);
        }

        public static ERROR_CODES LT_ReadFileData(DraveFenHandle Handle, byte[] FileBytes,
            SENSOR_SCALE TemperatureScale = SENSOR_SCALE.CELSIUS, string FileName = "")
        {
            // The null-handle check comes before the copy, so a null handle returns HANDLE without
            // touching FileBytes.
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            var list = new List<byte>();
            // FileBytes must not be null, because List.AddRange throws ArgumentNullException on
            // null instead of giving an ERROR_CODES value. The copy lets the List overload do the
            // actual parsing.
            list.AddRange(FileBytes);

            return LT_ReadFileData(Handle, list, TemperatureScale, FileName);
        }

        public static ERROR_CODES LT_ResetAuthorisation(String authorisationCode, ref string result)
        {
            // Surrounding whitespace is removed before ByteConverter sees the code.
            // authorisationCode must not be null, because Trim is called on it.
            return ByteConverter.ResetAuthorisation(authorisationCode.Trim(), ref result);
        }

        public static ERROR_CODES LT_ResetData(DraveFenHandle Handle)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            return Handle.ClearProductType();
        }

        public static ERROR_CODES LT_SaveData(DraveFenHandle Handle, String PathName)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            return Handle.ActivateProduct(PathName);
        }

		/// <summary>
		/// Not Implemented in Sdk
		/// </summary>
		public static ERROR_CODES LT_SetData(DraveFenHandle Handle, ProductInfo DraveFenInfo)
        {
            return ERROR_CODES.NOT_IMPLEMENTED;
        }

		/// <summary>
		/// Not Implemented in Sdk
		/// </summary>
        public static ERROR_CODES LT_SetFeedback(DraveFenHandle Handle, FeedBack Feedback)
        {
            return ERROR_CODES.NOT_IMPLEMENTED;
        }

        public static ERROR_CODES LT_SetInfo(DraveFenHandle Handle, ProductInfo DraveFenInfo)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            if (PortScanner.WaitForUnlock(Handle))
                return ERROR_CODES.HANDLE_LOCKED;

            return Handle.SyncProductInfo(DraveFenInfo);
        }

        public static ERROR_CODES LT_SetInterfaceSpeed(DraveFenHandle Handle, INTERFACE_SPEED InterfaceSpeed)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            return Handle.SetInterfaceSpeed(InterfaceSpeed, 0);
        }

        public static ERROR_CODES LT_SetLEDMode(DraveFenHandle Handle, LED_MODE LEDMode)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            return Handle.SetLedMode(LEDMode);
        }

        public static ERROR_CODES LT_SetSDKMemory(DraveFenHandle Handle, ushort PageID, ref SDKMemory MemoryInfo)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            if (PortScanner.WaitForUnlock(Handle))
                return ERROR_CODES.HANDLE_LOCKED;

            return Handle.ReadMemory(PageID, ref MemoryInfo);
        }

        public static ERROR_CODES LT_WriteFileData(DraveFenHandle Handle, ref List<byte> FileBytes)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            // FileBytes is passed by ref, so ExportProductData can fill the list it is given or
            // hand back a new one.
            return Handle.ExportProductData(ref FileBytes);
        }

        public static ERROR_CODES LT_WriteFileData(DraveFenHandle Handle, ref byte[] FileBytes)
        {
            List<byte> bytes;

            if (Handle == null)
                return ERROR_CODES.HANDLE;

            // A fresh list is passed in, so whatever the caller's array held before has no effect
            // on the export.
            bytes = new List<byte>();

            var errorCode = LT_WriteFileData(Handle, ref bytes);

            // FileBytes is assigned even when errorCode is not NONE. On failure the caller gets
            // whatever bytes were collected, possibly an empty array, and must check the returned
            // code before using them.
            FileBytes = bytes.ToArray();

            return errorCode;
        }

        public static ERROR_CODES LT_VerifyCalibration(DraveFenHandle Handle)
        {
            if (Handle == null)
                return ERROR_CODES.HANDLE;

            if (PortScanner.WaitForUnlock(Handle))
                return ERROR_CODES.HANDLE_LOCKED;

            return Handle.RepairCalibration();
        }

        public static String Version()
        {
            // The version text is looked up from the resource strings on every call rather than
            // kept in this class.
            return ResourceStrings.GetString(9695);
        }
    }
}
