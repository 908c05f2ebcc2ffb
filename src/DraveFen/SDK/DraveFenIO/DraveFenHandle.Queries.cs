/*
 * Reads device state through a handle, and each method except ReadInterfaceInfo and
 * ParseLogBufferPointer starts with CheckAccess and stops on its error. Results go to the shared
 * ErrorCode, Device, FirmwareInfo and HeaderBytes fields. LoadCalibration needs SuperUser and
 * carries a CALIBRATION result from the product-info reads through as a warning, so a successful
 * calibration read still returns CALIBRATION. The day-summary readers allow only certain firmware
 * versions. When RawData is shorter than the log layout, they reload product info, returning
 * HANDLE_LOCKED if WaitForUnlock returns true, and then deep-copy the summary. ReadDataFlags
 * stores the status header in HeaderBytes before ParseLogBufferPointer decodes it again.
 */
using System;using System.Collections.Generic;using System.ComponentModel;using System.IO;using System.Linq;using System.Runtime.InteropServices;using System.Text;using System.Threading;using Devices;using ByteConverter = Devices.ByteConverter;namespace
DraveFen.SDK.DraveFenIO{public partial class DraveFenHandle:BaseObject, IDisposable{internal ERROR_CODES
LoadCalibration(ref ProductCalibration calibration){ErrorCode=CheckAccess(false);if(ErrorCode!=ERROR_CODES.SUCCESS){return
ErrorCode;}if(!ReaderOptions.Instance.SuperUser){return
ERROR_CODES.AUTHORISATION_FAILED;}bool calibrationWarning;if(Device ==
null){ProductInfo info=new ProductInfo();ErrorCode = ReadProductInfoLogged(ref info,CurrentScale,false);if(ErrorCode
!= ERROR_CODES.SUCCESS && ErrorCode !=
ERROR_CODES.CALIBRATION){return ErrorCode;}}if(Product.DeviceType ==
DEVICE_TYPE.TEMP_AND_HUMIDITY){ProductInfo humidityInfo=new ProductInfo();ErrorCode = ReadProductInfoLogged(ref humidityInfo,CurrentScale,false);if(ErrorCode
!= ERROR_CODES.SUCCESS){if(ErrorCode!=ERROR_CODES.CALIBRATION){return ErrorCode;}}}calibrationWarning = false;if(ErrorCode == ERROR_CODES.CALIBRATION){calibrationWarning = true;}if(Device.CalibrationSets.Count > 0)
{ProductCalibration readCalibration= new ProductCalibration();ErrorCode = Device.ReadCalibration(FirmwareInfo,ref
readCalibration);calibration = ByteConverter.DeepCopy<ProductCalibration>(readCalibration);}
else{ErrorCode = ERROR_CODES.CALIBRATION;}if(ErrorCode == ERROR_CODES.SUCCESS && calibrationWarning){ErrorCode = ERROR_CODES.CALIBRATION;
}return ErrorCode;}internal ERROR_CODES ReadProductInfo(ref ProductInfo
productInfo,SENSOR_SCALE scale,bool
readAll=false){ErrorCode=CheckAccess(false);if(ErrorCode!=ERROR_CODES.SUCCESS)
{return ErrorCode;}try{ErrorCode = Initialize(ref
productInfo, readAll, true, scale,
false, false);return ErrorCode;}catch{ErrorCode = ERROR_CODES.FAILURE;return ErrorCode;}}internal ERROR_CODES
ReadIsoTagDaySummary(ref
IsoTagDaySummary summary){ErrorCode=CheckAccess(false);if(ErrorCode!=ERROR_CODES.SUCCESS)
{return ErrorCode;}if(Device.FirmwareVersion != 0){if(Device.FirmwareVersion
!= 11){return ERROR_CODES.NO_DAY_STATISTICS;}if(Device.RawData.Count
<= (long)FirmwareInfo.LogLayout[0]){if(PortScanner.WaitForUnlock(this)){return
ERROR_CODES.HANDLE_LOCKED;}ProductInfo info = new ProductInfo();ErrorCode=ReadProductInfo(ref info,CurrentScale);if(ErrorCode !=
ERROR_CODES.SUCCESS){return ErrorCode;}}summary = ByteConverter.DeepCopy<IsoTagDaySummary>(Device.Idsdaystat);return
Device.ErrorCode;}else{return ResetState();}}internal
ERROR_CODES ReadTicDaySummary(ref
TicDaySummary summary){ErrorCode=CheckAccess(false);if(ErrorCode!=ERROR_CODES.SUCCESS)
{return ErrorCode;}if(Device.FirmwareVersion != 0){if(Device.FirmwareVersion < 9 ||
Device.FirmwareVersion > 10){return
ERROR_CODES.NO_DAY_STATISTICS;}if(Device.RawData.Count
<= (long)FirmwareInfo.LogLayout[0]){if(PortScanner.WaitForUnlock(this)){return
ERROR_CODES.HANDLE_LOCKED;}ProductInfo info = new ProductInfo();ErrorCode=ReadProductInfo(ref info,CurrentScale);if(ErrorCode !=
ERROR_CODES.SUCCESS){return ErrorCode;}}summary = ByteConverter.DeepCopy<TicDaySummary>(Device.DaySummary);return
Device.ErrorCode;}else{return ResetState();}}internal
ERROR_CODES ReadTridDaySummary(ref
TridDaySummary summary){ErrorCode=CheckAccess(false);if(ErrorCode!=ERROR_CODES.SUCCESS)
{return ErrorCode;}if(Device.FirmwareVersion != 0){if(Device.FirmwareVersion
!= 5 && Device.FirmwareVersion !=
8){return ERROR_CODES.NO_DAY_STATISTICS;}if(Device.FirmwareVersion == 5){if(Device.RawData.Count
< (long)FirmwareInfo.LogLayout[0]){if(PortScanner.WaitForUnlock(this)){return
ERROR_CODES.HANDLE_LOCKED;}ProductInfo info = new ProductInfo();ErrorCode=ReadProductInfo(ref info,CurrentScale);if(ErrorCode !=
ERROR_CODES.SUCCESS){return ErrorCode;}}}if(Device.FirmwareVersion== 8){if(Device.RawData.Count
< (long)FirmwareInfo.ExtendedLayout[0]){if(PortScanner.WaitForUnlock(this)){return
ERROR_CODES.HANDLE_LOCKED;}ProductInfo extendedInfo= new ProductInfo();ErrorCode=ReadProductInfo(ref extendedInfo,CurrentScale);if(ErrorCode != ERROR_CODES.SUCCESS){return
ErrorCode;}}}summary = ByteConverter.DeepCopy<TridDaySummary>(Device.daySummary);return
Device.ErrorCode;}else{return ResetState();}}internal ERROR_CODES
ReadDataFlags(ref uint recordCount,ref DATA_FLAGS
flags,ref byte
firmware,ref bool isLogging){ErrorCode=CheckAccess(false);if(ErrorCode!=ERROR_CODES.SUCCESS){return
ErrorCode;}isLogging = false;dataLoaded = false;try{byte[] buffer
= Channel.ReadData(0,(ushort)2);if(Channel.LastCommError
!= 0 || buffer==null){RecordCommError();ErrorCode=MapCommError(Channel.LastCommError);return
ErrorCode;}if(Channel.ChipID!=ParityMode.ParityMark){buffer =
ArrayExtensions.Slice<byte>(buffer,(ushort)4,(ushort)21);}else if(buffer.Length
< 58){ErrorCode = ERROR_CODES.COMMS_ERROR;
// The header is decoded into DeviceStatus, and its firmware and major revision select a
// FirmwareProfile; an unsupported pair returns UNSUPPORTED_FIRMWARE. For firmware 11 the count is
// DStatus*4 plus RTC capped at 540. For example, DStatus 3 and RTC 600 give 12+540=552, a computed
// zero becomes 1, and an SStatus outside 1–2 gives 0. Firmware 9 and 10 return early with DStatus,
// or 1 when SStatus is 1 or 2. Firmware 11 and all others continue into ParseLogBufferPointer,
// which may overwrite recordCount.
ErrorDetails=AlarmCode.Alarm7.ToString();}DeviceStatus
status= new DeviceStatus(buffer);bool
supported=false;FirmwareInfo =
new FirmwareProfile(status.Firmware, status.MajorRev, ref supported, 255);if(!supported){ErrorCode=ERROR_CODES.UNSUPPORTED_FIRMWARE;return ErrorCode;}firmware=status.Firmware;if(status.Firmware == 11){if(status.SStatus < 1 || status.SStatus > 2){recordCount = 0;}else{uint elapsed =
(uint)(status.RTC>540?540:status.RTC);recordCount = status.DStatus*4u+elapsed;if(status.SStatus == 1){isLogging = true;}if(recordCount
== 0){recordCount = 1;}}flags |= DATA_FLAGS.DOWNLOAD_STOP;}else if(status.Firmware >
8){if(status.Firmware < 12){if(status.DStatus > 0){recordCount = status.DStatus;}else if(status.SStatus == 1 ||
status.SStatus == 2){recordCount = 1;}else{recordCount = 0;}if(status.SStatus == 1){isLogging = true;
}if(status.SStatus < 1 || status.SStatus > 2){recordCount = 0;}flags |= DATA_FLAGS.DOWNLOAD_STOP;return ErrorCode;}}if(status.Firmware== 4){if(status.SStatus==1 || status.SStatus==2 ||
status.SStatus==7) {isLogging = true;}}else if(status.Firmware<9 ||
status.Firmware>11){StatusFlags LStatus = (StatusFlags)status.LStatus;if(LStatus.HasFlag(StatusFlags.Reserved)){if(LStatus.HasFlag(StatusFlags.Busy)
||LStatus.HasFlag(StatusFlags.Error) ||
LStatus.HasFlag(StatusFlags.Ready)){isLogging = true;}}}HeaderBytes.Clear();HeaderBytes.AddRange(buffer);ErrorCode
= ParseLogBufferPointer(ref recordCount);if(ErrorCode != ERROR_CODES.SUCCESS){return
ErrorCode;}if(status.Firmware < 9 || status.Firmware > 11){RegisterIndex register= RegisterIndex.Register0;if(status.Firmware== 12){if(Channel.FirmwareVersion!=5){uint
address = FirmwareInfo.FlagsLocation[0];DataBlock = Channel.ReadMemory(address,6,RegisterIndex.Register0,17,2).ToArray();flags
= (DATA_FLAGS)DataBlock[FirmwareInfo.FlagsLocation[0]-address];}}if(status.Firmware>5){register=RegisterIndex.Register5;byte[]
flagBytes=Channel.ReadMemory(FirmwareInfo.FlagsLocation[0],(ushort)FirmwareInfo.FlagsLocation[1],
register,17,2).ToArray();flags=(DATA_FLAGS)flagBytes[0];if((status.LControl & 2) > 0)
{flags|=DATA_FLAGS.DOWNLOAD_STOP;}}else if(status.Firmware== 4){flags = (DATA_FLAGS)(((status.LControl&2)>0)?0x80:0x00);}else{uint
address= FirmwareInfo.StatusLocation[0];if(address == 0){address=FirmwareInfo.FallbackStatusLocation[0];
}DataBlock=Channel.ReadMemory(address,6,RegisterIndex.Register0,17,2).ToArray();flags=(DATA_FLAGS)DataBlock[FirmwareInfo.FlagsLocation[0]-address];}}}catch{ErrorCode=ERROR_CODES.FAILURE;return
ErrorCode;}if(ErrorCode==ERROR_CODES.SUCCESS){dataLoaded = true;}return ErrorCode;}internal
string
GetErrorDetails(){return
ErrorDetails;}internal ERROR_CODES
GetErrorDetails(ref string
details){details = ErrorDetails;return
ErrorCode;}internal ERROR_CODES
ReadProductInfoLogged(ref ProductInfo productInfo,SENSOR_SCALE
scale,bool forceReload=false){ErrorCode=CheckAccess(false);if(ErrorCode!=ERROR_CODES.SUCCESS)
{return ErrorCode;}try{ErrorCode = Initialize(ref
productInfo,true, false, scale,
forceReload, false);return ErrorCode;}catch(Exception ex){ByteConverter.WriteLog(ByteConverter.NewLine()+ResourceStrings.GetString(5261)+ByteConverter.NewLine()+ex.ToString());ErrorCode=ERROR_CODES.FAILURE;return
ErrorCode;}}internal ERROR_CODES ReadInterfaceInfo(ref InterfaceInfo
interfaceInfo){int
result=Channel.Connect(Interface, 2);if(!Interface.StatusFlags.HasFlag(INTERFACE_STATUS.PRESENT))
{CommErrorPending = false;}if(result == 0){interfaceInfo = ByteConverter.DeepCopy<InterfaceInfo>(Interface);return
ERROR_CODES.SUCCESS;}RecordCommError();ErrorCode=MapCommError(Channel.LastCommError);return
ErrorCode;}private ERROR_CODES ParseLogBufferPointer(ref uint
logPointer){DeviceStatus status = new
DeviceStatus(HeaderBytes.ToArray());bool supported=false;FirmwareInfo = new
FirmwareProfile(status.Firmware, status.MajorRev,ref supported, 255);if(!supported){return
ERROR_CODES.UNSUPPORTED_FIRMWARE;}StatusFlags LStatus = (StatusFlags)status.LStatus;if(status.LogBufPtr !=
0){logPointer = status.LogBufPtr;}if(LStatus.HasFlag(StatusFlags.Connected)){logPointer
= status.LogBufSize;}if(LStatus.HasFlag(StatusFlags.Locked)){logPointer =
status.LogBufSize;}if(status.LogBufPtr < status.LogStartPos){if(LStatus.HasFlag(StatusFlags.Error)){logPointer
= status.LogBufSize;}}if(logPointer > 0){if(status.Firmware < 9){int bufferSize = Convert.ToInt32(status.LogBufSize);int recordSize
= Convert.ToInt32(FirmwareInfo.LogLayout[1]);uint capacity =
Convert.ToUInt32((((((bufferSize > (8*1024/recordSize)) ? ((bufferSize > (16*1024/recordSize)) ? ((bufferSize > (32*1024/recordSize)) ? ((bufferSize > (88*1024)/recordSize) ? (200*1024)
: (88*1024)) : (32*1024)) : (16*1024)) : (8*1024)) -
FirmwareInfo.LogLayout[0])) / recordSize));if(status.LogBufSize < capacity){logPointer =
status.LogBufSize - 1;}if(logPointer > 64){if(status.Firmware == 2){logPointer
-= ((logPointer / 64) + 2);}else if(status.Firmware < 6 || status.Firmware > 8)
{logPointer -= ((logPointer / 128) + 2);}}}}return
ERROR_CODES.SUCCESS;}}}
