using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    internal static partial class ByteConverter
    {
        /// <summary>
        /// Folder below the user's local application data (or the temporary folder) that holds
        /// the log files and the check date.
        /// </summary>
        const string DataFolderName = "DraveFenIO";

        const string MessageLogFile = "Messages.log";
        const string DebugLogFile = "Debug.log";
        const string ReadingsLogFile = "Readings.log";
        const string MemoryLogFile = "Memory.log";
        const string SyncReadLogFile = "SyncRead.log";
        const string CheckDateFile = "CheckDate.txt";

        /// <summary>
        /// Bytes per line of a memory dump.
        /// </summary>
        const int DumpLineLength = 16;

        static readonly object logLock = new object();

        #region CRCs

        /// <summary>
        /// CRC-32/CKSUM (preset 26: initial value 0, final XOR 0xFFFFFFFF, not reflected), most
        /// significant byte first. The file writer runs its header CRCs from the end of the file
        /// tag, over the zero padding the reader skips, so the CRC must start from 0 for both to
        /// agree.
        /// </summary>
        internal static byte[] ComputeCrc32(byte[] data)
        {
            return CrcBytes(HiddenCodes.Code26, data, false);
        }

        /// <summary>
        /// CRC-32 (preset 20), least significant byte first. Callers that keep only two bytes use
        /// the low 16 bits.
        /// </summary>
        internal static byte[] CalculateCrc(byte[] data)
        {
            return CrcBytes(HiddenCodes.Code20, data, true);
        }

        /// <summary>
        /// CalculateCrc over the data padded with zero bytes to a whole number of CRC words.
        /// </summary>
        internal static byte[] CalculateCrcPadded(byte[] data)
        {
            int wordLength = CrcParameters.FromVariant(HiddenCodes.Code20).Width / 8;
            byte[] padded = new byte[(data.Length + wordLength - 1) / wordLength * wordLength];
            Array.Copy(data, padded, data.Length);
            return CalculateCrc(padded);
        }

        /// <summary>
        /// CRC-16/ARC (preset 5), most significant byte first. Its initial value of 0 lets the
        /// file writer's zero padding pass unnoticed, as for ComputeCrc32.
        /// </summary>
        internal static byte[] ComputeCrc16(byte[] data)
        {
            return CrcBytes(HiddenCodes.Code5, data, false);
        }

        /// <summary>
        /// CRC-16/ARC (preset 6, the same parameters as ComputeCrc16), least significant byte first.
        /// </summary>
        internal static byte[] ComputeCrc(byte[] data)
        {
            return CrcBytes(HiddenCodes.Code6, data, true);
        }

        /// <summary>
        /// CRC-16/XMODEM (preset 15), most significant byte first.
        /// </summary>
        internal static byte[] GenerateCrc(byte[] data)
        {
            return CrcBytes(HiddenCodes.Code15, data, false);
        }

        /// <summary>
        /// The reflected counterpart of GenerateCrc, CRC-16/KERMIT (preset 9), least significant
        /// byte first.
        /// </summary>
        internal static byte[] GenerateReverseCRCArray(byte[] data)
        {
            return CrcBytes(HiddenCodes.Code9, data, true);
        }

        /// <summary>
        /// Computes the CRC of a preset and returns it as Width / 8 bytes.
        /// </summary>
        static byte[] CrcBytes(HiddenCodes variant, byte[] data, bool lowByteFirst)
        {
            CrcParameters parameters = CrcParameters.FromVariant(variant);
            ulong crc = ComputeCrcValue(parameters, data);
            byte[] bytes = new byte[parameters.Width / 8];
            for (int i = 0; i < bytes.Length; i++)
            {
                int shift = 8 * (lowByteFirst ? i : bytes.Length - 1 - i);
                bytes[i] = (byte)(crc >> shift);
            }
            return bytes;
        }

        /// <summary>
        /// Bitwise CRC with the given parameters. A reflected CRC shifts right with the reflected
        /// polynomial and initial value; otherwise the register shifts left.
        /// </summary>
        static ulong ComputeCrcValue(CrcParameters parameters, byte[] data)
        {
            int width = parameters.Width;
            ulong mask = ulong.MaxValue >> (64 - width);
            ulong polynomial = (ulong)parameters.Polynomial & mask;
            ulong crc = (ulong)parameters.InitialValue & mask;
            if (parameters.Reflected)
            {
                polynomial = Reflect(polynomial, width);
                crc = Reflect(crc, width);
                foreach (byte b in data)
                {
                    crc ^= b;
                    for (int bit = 0; bit < 8; bit++)
                    {
                        crc = (crc & 1) != 0 ? (crc >> 1) ^ polynomial : crc >> 1;
                    }
                }
            }
            else
            {
                ulong topBit = 1UL << (width - 1);
                foreach (byte b in data)
                {
                    crc ^= (ulong)b << (width - 8);
                    for (int bit = 0; bit < 8; bit++)
                    {
                        crc = ((crc & topBit) != 0 ? (crc << 1) ^ polynomial : crc << 1) & mask;
                    }
                }
            }
            return (crc ^ (ulong)parameters.XorOutput) & mask;
        }

        static ulong Reflect(ulong value, int width)
        {
            ulong result = 0;
            for (int i = 0; i < width; i++)
            {
                result = (result << 1) | (value & 1);
                value >>= 1;
            }
            return result;
        }

        #endregion CRCs

        #region Checksums

        /// <summary>
        /// Sum of all bytes, kept to 16 bits.
        /// </summary>
        internal static ushort Checksum(byte[] data)
        {
            ushort sum = 0;
            foreach (byte b in data)
            {
                sum = (ushort)(sum + b);
            }
            return sum;
        }

        /// <summary>
        /// The 16-bit byte sum, high byte first.
        /// </summary>
        internal static byte[] ComputeChecksum(byte[] data)
        {
            ushort sum = Checksum(data);
            return new byte[] { (byte)(sum >> 8), (byte)sum };
        }

        internal static byte[] ChecksumBytes(byte[] data)
        {
            return ComputeChecksum(data);
        }

        internal static byte[] GetChecksum(byte[] data)
        {
            return ComputeChecksum(data);
        }

        internal static byte[] GetChecksumBytes(byte[] data)
        {
            return ComputeChecksum(data);
        }

        /// <summary>
        /// The 16-bit byte sum, low byte first, as the page and segment checksums are stored.
        /// </summary>
        internal static byte[] ComputeBlockChecksum(byte[] data)
        {
            ushort sum = Checksum(data);
            return new byte[] { (byte)sum, (byte)(sum >> 8) };
        }

        internal static byte[] ComputeSegmentChecksum(byte[] data)
        {
            return ComputeBlockChecksum(data);
        }

        /// <summary>
        /// Sum of all bytes as a 32-bit value, low byte first.
        /// </summary>
        internal static byte[] ComputeChecksum32(List<byte> data)
        {
            uint sum = 0;
            foreach (byte b in data)
            {
                sum += b;
            }
            return new byte[] { (byte)sum, (byte)(sum >> 8), (byte)(sum >> 16), (byte)(sum >> 24) };
        }

        /// <summary>
        /// Fletcher check bytes of the data: the two sums are taken modulo 0xFF and turned into
        /// check bytes the way the log header keys are (CalibrationReaderBase.ComputeChecksum2).
        /// </summary>
        internal static byte[] GetEndChecksumCalc(byte[] data)
        {
            int sum1 = 0;
            int sum2 = 0;
            foreach (byte b in data)
            {
                sum1 = (sum1 + b) % 0xFF;
                sum2 = (sum2 + sum1) % 0xFF;
            }
            byte check1 = (byte)(0xFF - ((sum1 + sum2) % 0xFF));
            byte check2 = (byte)(0xFF - (check1 + sum1) % 0xFF);
            return new byte[] { check1, check2 };
        }

        internal static byte[] GetLLChecksumCalc(byte[] data)
        {
            return GetEndChecksumCalc(data);
        }

        /// <summary>
        /// Check bytes of a number's bytes, taken in the order GetBytes gives for the same flag.
        /// </summary>
        internal static byte[] GetChecksumCalc(uint value, bool byteOrder)
        {
            return GetEndChecksumCalc(GetBytes(value, byteOrder));
        }

        /// <summary>
        /// WPA pre-shared key: PBKDF2 with HMAC-SHA1, the SSID as salt, 4096 iterations and 32
        /// bytes (IEEE 802.11i). The framework's Rfc2898DeriveBytes refuses salts shorter than 8
        /// bytes, which most SSIDs are, so the two PBKDF2 blocks are derived here with HMACSHA1.
        /// </summary>
        internal static byte[] ComputeWpaPsk(string passphrase, string ssid)
        {
            byte[] salt = Encoding.ASCII.GetBytes(ssid);
            byte[] key = new byte[32];
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(passphrase)))
            {
                int blockLength = hmac.HashSize / 8;
                for (int block = 1, offset = 0; offset < key.Length; block++, offset += blockLength)
                {
                    byte[] input = new byte[salt.Length + 4];
                    Array.Copy(salt, input, salt.Length);
                    input[salt.Length] = (byte)(block >> 24);
                    input[salt.Length + 1] = (byte)(block >> 16);
                    input[salt.Length + 2] = (byte)(block >> 8);
                    input[salt.Length + 3] = (byte)block;
                    byte[] u = hmac.ComputeHash(input);
                    byte[] t = (byte[])u.Clone();
                    for (int iteration = 1; iteration < 4096; iteration++)
                    {
                        u = hmac.ComputeHash(u);
                        for (int i = 0; i < t.Length; i++)
                        {
                            t[i] ^= u[i];
                        }
                    }
                    Array.Copy(t, 0, key, offset, Math.Min(blockLength, key.Length - offset));
                }
            }
            return key;
        }

        #endregion Checksums

        #region Files and logs

        internal static ERROR_CODES WriteBytesToFile(string filePath, byte[] data)
        {
            try
            {
                File.WriteAllBytes(filePath, data);
            }
            catch (Exception ex)
            {
                WriteLog(GetLogPrefix() + ex.ToString());
                return ERROR_CODES.ACCESS_FILE;
            }
            return ERROR_CODES.SUCCESS;
        }

        internal static ERROR_CODES WriteFileData(string filePath, byte[] data)
        {
            return WriteBytesToFile(filePath, data);
        }

        /// <summary>
        /// Message log; callers that log readings or sync reads through it check their own switch
        /// first, so any of those switches opens it.
        /// </summary>
        internal static void WriteLog(string text)
        {
            ReaderOptions options = ReaderOptions.Instance;
            if (options.LogMessages || options.LogReadings || options.LogSyncRead)
            {
                AppendToLog(MessageLogFile, text);
            }
        }

        internal static void WriteDebugLog(string text)
        {
            if (ReaderOptions.Instance.LogMessages)
            {
                AppendToLog(DebugLogFile, text);
            }
        }

        internal static void SaveStringToFile(string text)
        {
            if (ReaderOptions.Instance.LogReadings)
            {
                AppendToLog(ReadingsLogFile, text);
            }
        }

        internal static void SyncReadToLog(string text)
        {
            if (ReaderOptions.Instance.LogSyncRead)
            {
                AppendToLog(SyncReadLogFile, text);
            }
        }

        /// <summary>
        /// Writes the title and then the memory as hex, DumpLineLength bytes a line, each line led
        /// by its address.
        /// </summary>
        internal static void DumpMemory(List<byte> memory, string title)
        {
            if (!ReaderOptions.Instance.LogMemory)
            {
                return;
            }
            StringBuilder dump = new StringBuilder(title);
            for (int address = 0; address < memory.Count; address += DumpLineLength)
            {
                int count = Math.Min(DumpLineLength, memory.Count - address);
                dump.Append(GetNewLine() + address.ToString("X4", CultureInfo.InvariantCulture) + ": " + ToHexString(memory.GetRange(address, count), true));
            }
            AppendToLog(MemoryLogFile, dump.ToString());
        }

        /// <summary>
        /// The user's local application data folder (~/.local/share on Linux), or the temporary
        /// folder where there is none, with DataFolderName below it.
        /// </summary>
        static string GetDataFolder()
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (string.IsNullOrEmpty(root))
            {
                root = Path.GetTempPath();
            }
            string folder = Path.Combine(root, DataFolderName);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A log that cannot be written is skipped, so logging never stops a download.
        /// </summary>
        static void AppendToLog(string fileName, string text)
        {
            try
            {
                lock (logLock)
                {
                    File.AppendAllText(Path.Combine(GetDataFolder(), fileName), text + GetNewLine());
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        #endregion Files and logs

        #region Handle, device and product helpers

        /// <summary>
        /// An independent copy through binary serialization; the SDK's data types are
        /// [Serializable].
        /// </summary>
        internal static T DeepCopy<T>(T source)
        {
            if (source == null)
            {
                return source;
            }
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, source);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        internal static T DeepClone<T>(T source)
        {
            return DeepCopy(source);
        }

        /// <summary>
        /// A copy of the handle's product, so the caller cannot change the handle through it.
        /// </summary>
        internal static ProductInfo GetProductInfo(ProductInfo product)
        {
            return DeepCopy(product);
        }

        internal static ProductInfo LoadPossibleCalibrations(ProductInfo product)
        {
            return DeepCopy(product);
        }

        /// <summary>
        /// Reports the result of the exchange that came just before it: a comms error on the
        /// channel, or an empty reply when one is given, is recorded on the handle and mapped to
        /// its ERROR_CODES value, which is also left in handle.ErrorCode.
        /// </summary>
        internal static ERROR_CODES GetErrorCode(DraveFenHandle handle, List<byte> reply = null)
        {
            if (handle.Channel.LastCommError != AlarmCode.Alarm0 || (reply != null && reply.Count == 0))
            {
                handle.RecordCommError();
                handle.ErrorCode = handle.MapCommError(handle.Channel.LastCommError);
                return handle.ErrorCode;
            }
            return ERROR_CODES.SUCCESS;
        }

        internal static ERROR_CODES CheckError(DraveFenHandle handle)
        {
            return GetErrorCode(handle);
        }

        internal static ERROR_CODES MapCommError(DraveFenHandle handle)
        {
            return GetErrorCode(handle);
        }

        /// <summary>
        /// The device-level form: a comms error or an empty reply gives COMMS_ERROR, which is also
        /// left in device.ErrorCode.
        /// </summary>
        internal static ERROR_CODES GetErrorCode(SerialDeviceBase device, List<byte> reply = null)
        {
            if (device.LastCommError != AlarmCode.Alarm0 || (reply != null && reply.Count == 0))
            {
                device.ErrorCode = ERROR_CODES.COMMS_ERROR;
                return device.ErrorCode;
            }
            return ERROR_CODES.SUCCESS;
        }

        /// <summary>
        /// Puts the port on the list PortScanner leaves alone while it is in use here.
        /// </summary>
        internal static void ClaimPort(string portName)
        {
            lock (DeviceConstants.PortsInUse)
            {
                if (!DeviceConstants.PortsInUse.Contains(portName))
                {
                    DeviceConstants.PortsInUse.Add(portName);
                }
            }
        }

        internal static void ReleasePort(string portName)
        {
            lock (DeviceConstants.PortsInUse)
            {
                DeviceConstants.PortsInUse.Remove(portName);
            }
        }

        /// <summary>
        /// The product ID byte pair of an identity byte, read the same way as the identity report
        /// (DraveFenHandle.ReadDevice).
        /// </summary>
        internal static byte[] GetProductID(byte identity)
        {
            return FlipArray(identity);
        }

        /// <summary>
        /// The firmware version whose readers report this model (DraveFenHandle.CreateDevice); 0
        /// for a model no reader reports.
        /// </summary>
        internal static ushort GetFirmwareVersion(DEVICE_TYPE model)
        {
            switch (model)
            {
                case DEVICE_TYPE.TRIX:
                case DEVICE_TYPE.TREX8:
                case DEVICE_TYPE.TREL8:
                    return 1;
                case DEVICE_TYPE.HAXO8:
                    return 2;
                case DEVICE_TYPE.SRIC4:
                case DEVICE_TYPE.TRIL8:
                    return 3;
                case DEVICE_TYPE.TRID:
                case DEVICE_TYPE.TRED:
                    return 5;
                case DEVICE_TYPE.USRIC:
                    return 6;
                case DEVICE_TYPE.TIC20:
                    return 9;
                case DEVICE_TYPE.TICT:
                    return 10;
                case DEVICE_TYPE.IS0TAG:
                    return 11;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Devices with the six alert slots A to F: the mark-iii units (major revision above 4)
        /// and every type on firmware above 6.
        /// </summary>
        internal static bool IsMultiAlarmDevice(DEVICE_TYPE deviceType)
        {
            switch (deviceType)
            {
                case DEVICE_TYPE.UTRIX16M:
                case DEVICE_TYPE.USRIC8M:
                case DEVICE_TYPE.USRIC16M:
                case DEVICE_TYPE.UTRID16:
                case DEVICE_TYPE.USRID16:
                case DEVICE_TYPE.UTRED16:
                case DEVICE_TYPE.UTRED30WIFI:
                case DEVICE_TYPE.UTRED3016R:
                case DEVICE_TYPE.UHADO16:
                case DEVICE_TYPE.UHAXO16:
                    return true;
                default:
                    return false;
            }
        }

        internal static bool RaiseUpperLimitsSystemAlert(DEVICE_TYPE deviceType)
        {
            return IsMultiAlarmDevice(deviceType);
        }

        /// <summary>
        /// The cTAt10ms field of a file image put back into the byte order the device
        /// checksummed.
        /// </summary>
        internal static byte[] GetByteValue(FirmwareProfile profile, List<byte> field)
        {
            return ToDeviceOrder(field.GetRange(0, (int)profile.cTAt10ms[1]).ToArray());
        }

        /// <summary>
        /// One 8-byte day record, high byte first: maximum and minimum as signed tenths of a
        /// degree, then the durations above the upper and below the lower alert. In the
        /// version-6 layout bit 15 of each duration flags the alarm and the low 15 bits hold the
        /// duration; before it an alarm shows as a non-zero duration.
        /// </summary>
        internal static TridDayStats ParseDayStats(byte[] record, bool version6)
        {
            TridDayStats stats = new TridDayStats();
            stats.PeriodMaxTemp = (short)((record[0] << 8) + record[1]) / 10.0;
            stats.PeriodMinTemp = (short)((record[2] << 8) + record[3]) / 10.0;
            ushort above = (ushort)((record[4] << 8) + record[5]);
            ushort below = (ushort)((record[6] << 8) + record[7]);
            if (version6)
            {
                stats.UpperAlarmTriggered = (above & 0x8000) != 0;
                stats.LowerAlarmTriggered = (below & 0x8000) != 0;
                above &= 0x7FFF;
                below &= 0x7FFF;
            }
            else
            {
                stats.UpperAlarmTriggered = above > 0;
                stats.LowerAlarmTriggered = below > 0;
            }
            stats.DurationAboveUpperAlert = above;
            stats.DurationBelowLowerAlert = below;
            stats.MaxAttributes = stats.UpperAlarmTriggered ? READING_ATTRIBUTES.ABOVEALERT : READING_ATTRIBUTES.NONE;
            stats.MinAttributes = stats.LowerAlarmTriggered ? READING_ATTRIBUTES.BELOWALERT : READING_ATTRIBUTES.NONE;
            return stats;
        }

        /// <summary>
        /// The manufacture date carried in the serial number: its first four characters are the
        /// year (two digits, from 2000) and the week (01 to 53). valid is false when they are not.
        /// </summary>
        internal static DateTime GetDecodedManufactureDate(ProductInfo product, ref bool valid)
        {
            valid = false;
            string serial = product.SerialNumber;
            int year;
            int week;
            if (serial == null || serial.Length < 4 ||
                !int.TryParse(serial.Substring(0, 2), NumberStyles.None, CultureInfo.InvariantCulture, out year) ||
                !int.TryParse(serial.Substring(2, 2), NumberStyles.None, CultureInfo.InvariantCulture, out week) ||
                week < 1 || week > 53)
            {
                return DateTime.MinValue;
            }
            valid = true;
            return new DateTime(2000 + year, 1, 1).AddDays((week - 1) * 7);
        }

        internal static DateTime ReadManufactureDate(ProductInfo product, ref bool valid)
        {
            return GetDecodedManufactureDate(product, ref valid);
        }

        /// <summary>
        /// The battery is registered when the unit is made, so this is the manufacture date.
        /// </summary>
        internal static DateTime GetBatteryRegDate(ProductInfo product, ref bool valid)
        {
            return GetDecodedManufactureDate(product, ref valid);
        }

        /// <summary>
        /// Firmware 6 readers built without their product ID (CreateDevice) start as the mark-ii
        /// variant; once ProductID is set, the mark-iii product IDs (see CreateDeviceWithOptions)
        /// switch DeviceID to the mark-iii type, which ApplyProductInfo then branches on.
        /// </summary>
        internal static void InitializeVersion6(ref CalibrationReaderBase reader)
        {
            switch (reader.ProductID & 8191)
            {
                case 4369:
                    if (reader.DeviceID == DEVICE_TYPE.UTRIX16)
                    {
                        reader.DeviceID = DEVICE_TYPE.UTRIX16M;
                    }
                    break;
                case 4352:
                    if (reader.DeviceID == DEVICE_TYPE.USRIC8)
                    {
                        reader.DeviceID = DEVICE_TYPE.USRIC8M;
                    }
                    break;
            }
        }

        internal static void ApplyUDeviceSettings(ref CalibrationReaderBase reader)
        {
            InitializeVersion6(ref reader);
        }

        internal static void LtmGetRefCurve(ref CalibrationReaderBase reader)
        {
            InitializeVersion6(ref reader);
        }

        internal static void DecodeLegacySamplePeriod(ref CalibrationReaderBase reader)
        {
            InitializeVersion6(ref reader);
        }

        #endregion Handle, device and product helpers

        #region Authorisation

        /// <summary>
        /// Validates an authorisation code with LicenseKeyParser. A code that fails (or whose
        /// start date is invalid or still to come) returns AUTHORISATION_FAILED with the parser's
        /// reason in result and changes nothing. A valid code resets the reader options to its
        /// feature flags (SDK_OPTIONS) and its edition byte (reseller ID); result names the
        /// options granted.
        /// </summary>
        internal static ERROR_CODES ResetAuthorisation(string code, ref string result)
        {
            LicenseKeyParser parser = new LicenseKeyParser();
            ErrorCode2 check = parser.ValidateKey(code);
            if (check != ErrorCode2.NoError)
            {
                result = check.ToString();
                return ERROR_CODES.AUTHORISATION_FAILED;
            }
            DateTime startDate;
            try
            {
                startDate = new DateTime(parser.Year, parser.Month, parser.Day);
            }
            catch (ArgumentOutOfRangeException)
            {
                result = ErrorCode2.Overflow.ToString();
                return ERROR_CODES.AUTHORISATION_FAILED;
            }
            if (startDate > DateTime.UtcNow.Date)
            {
                result = startDate.ToString("d", CultureInfo.InvariantCulture);
                return ERROR_CODES.AUTHORISATION_FAILED;
            }

            SDK_OPTIONS options = (SDK_OPTIONS)parser.FeatureFlags;
            ReaderOptions readerOptions = ReaderOptions.Instance;
            readerOptions.LogMessages = options.HasFlag(SDK_OPTIONS.LOGMESSAGES);
            readerOptions.LogReadings = options.HasFlag(SDK_OPTIONS.LOGREADINGS);
            readerOptions.LogMemory = options.HasFlag(SDK_OPTIONS.LOGMEMORY);
            readerOptions.LogSyncRead = options.HasFlag(SDK_OPTIONS.LOGSYNCREADS);
            readerOptions.AllowRestricted = options.HasFlag(SDK_OPTIONS.ALLOW_RESTRICTED);
            readerOptions.SuperUser = options.HasFlag(SDK_OPTIONS.SUPERUSER);
            readerOptions.ResellerID = (byte)parser.Edition;
            result = options.ToString();
            return ERROR_CODES.SUCCESS;
        }

        /// <summary>
        /// The per-slot alert evaluation is licensed: it needs a multi-alarm device and reader
        /// options granted by a valid authorisation code (restricted access or super user).
        /// </summary>
        internal static bool ProductKeyOK(DEVICE_TYPE deviceType)
        {
            return IsMultiAlarmDevice(deviceType) &&
                (ReaderOptions.Instance.AllowRestricted || ReaderOptions.Instance.SuperUser);
        }

        /// <summary>
        /// Shows an empty modal window titled with the default product name and returns when the
        /// user closes it. Called only while DeviceConstants.IsInitialized is set.
        /// </summary>
        internal static void ShowForm()
        {
            using (Form form = new Form())
            {
                form.Text = DeviceConstants.DefaultName;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Keeps the latest date on which the check ran in CheckDateFile: today's date is written
        /// when the file is missing, unreadable or older. Called only while
        /// DeviceConstants.IsInitialized is set.
        /// </summary>
        internal static void FindCheckDate()
        {
            string path = Path.Combine(GetDataFolder(), CheckDateFile);
            DateTime today = DateTime.UtcNow.Date;
            DateTime checkDate;
            if (File.Exists(path) &&
                DateTime.TryParse(File.ReadAllText(path), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out checkDate) &&
                checkDate >= today)
            {
                return;
            }
            File.WriteAllText(path, today.ToString("o", CultureInfo.InvariantCulture));
        }

        #endregion Authorisation
    }
}
