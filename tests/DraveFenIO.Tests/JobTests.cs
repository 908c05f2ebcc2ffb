using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Xml;
using Devices;
using DraveFen.SDK.DraveFenIO;
using Xunit;
using Sdk = DraveFen.SDK.DraveFenIO.DraveFenIO;

// The library keeps process-wide state (ReaderOptions, the port lists, handle ids), so the test
// classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DraveFenIO.Tests
{
    /// <summary>
    /// One test a job of the public surface, made through DraveFenIO's LT_* calls and DraveFenAX as
    /// a caller makes them: the FTDI stand-in with no logger for the device jobs, a saved file in
    /// the library's container format for the file jobs. Where a job stops at a string of the
    /// absent resource (ResourceStrings.GetString gives String.Empty), the test asserts the stop.
    /// </summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// A caller's configuration document. DraveFenAX finds its elements with GetElementById,
        /// which needs the ids declared, so the document carries a DTD for them.
        /// </summary>
        private const string ConfigDocument =
            "<!DOCTYPE comm [" +
            "<!ELEMENT comm ANY><!ATTLIST comm id ID #IMPLIED>" +
            "<!ELEMENT info EMPTY><!ATTLIST info id ID #IMPLIED>" +
            "<!ELEMENT aletcontrol0 EMPTY><!ATTLIST aletcontrol0 id ID #IMPLIED>" +
            "<!ELEMENT aletcontrol1 EMPTY><!ATTLIST aletcontrol1 id ID #IMPLIED>" +
            "<!ELEMENT aletcontrol2 EMPTY><!ATTLIST aletcontrol2 id ID #IMPLIED>]>" +
            "<comm id='comm' index='0'>" +
            "<info id='info' cursoraddress='Cold room 2' numofreadingperstart='1000' logintervalsec='300' " +
            "dacontrolflag='0' startmethod='1' startdelaytimesec='60' extraflags='0' deviceflags='0' startyear='2026' " +
            "startmonth='12' startday='24' starthour='8' startminute='30' startsecond='0' startmillisecond='0' " +
            "codepage='1252'/>" +
            "<aletcontrol0 id='aletcontrol0' control='1' delay='5' threshold='255000'/>" +
            "<aletcontrol1 id='aletcontrol1'/><aletcontrol2 id='aletcontrol2'/>" +
            "</comm>";

        private readonly string[] systemPorts = SerialPort.GetPortNames();

        /// <summary>
        /// Claims the system's serial ports (ByteConverter.ClaimPort, the list of ports in use
        /// that PortScanner leaves alone), so a serial scan lists them without opening them.
        /// </summary>
        public JobTests()
        {
            foreach (string name in systemPorts)
            {
                ByteConverter.ClaimPort(name);
            }
        }

        public void Dispose()
        {
            foreach (string name in systemPorts)
            {
                ByteConverter.ReleasePort(name);
            }
        }

        /// <summary>
        /// Opens the saved file, written to a temporary path, on a new handle; the load stops at
        /// the device constructor (see OpeningASavedFileStopsAtTheDeviceConstructorsDateParse).
        /// The handle keeps nothing open on the file.
        /// </summary>
        private static DraveFenHandle OpenSavedFile()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, SavedFiles.Firmware1Usb().ToArray());
                DraveFenHandle handle = Sdk.LT_OpenAccess();
                Assert.Equal(ERROR_CODES.UNSUPPORTED_FILE, Sdk.LT_OpenPath(handle, path));
                return handle;
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static DraveFenHandle AttachToUsbCradle()
        {
            DraveFenHandle handle = Sdk.LT_OpenAccess();
            PortInfo cradle = new PortInfo();
            cradle.PortType = COMMPORT_TYPE.USB;
            cradle.SerialNumber = SavedFiles.CradleSerial;
            // The stand-in fails every FTDI call, but FtdiInterface keeps those results in
            // LastStatus only: LastCommError stays Alarm0, so the attach succeeds.
            Assert.Equal(ERROR_CODES.SUCCESS, Sdk.LT_AttachIO(handle, cradle));
            return handle;
        }

        [Fact]
        public void HandlesOpenAndCloseAndTellTheirError()
        {
            DraveFenHandle first = Sdk.LT_OpenAccess();
            DraveFenHandle second = Sdk.LT_OpenAccess();
            Assert.True(second.HandleID > first.HandleID);

            string info = "stale";
            Assert.Equal(ERROR_CODES.SUCCESS, Sdk.LT_GetErrorInfo(first, ref info));
            Assert.Equal(string.Empty, info);
            // A call that fails leaves its code for LT_GetErrorInfo: with no port attached there
            // is no device.
            ProductInfo product = new ProductInfo();
            Assert.Equal(ERROR_CODES.DEVICE_NOT_FOUND, Sdk.LT_GetInfo(first, ref product));
            Assert.Equal(ERROR_CODES.DEVICE_NOT_FOUND, Sdk.LT_GetErrorInfo(first, ref info));
            Assert.Equal(ERROR_CODES.HANDLE, Sdk.LT_GetErrorInfo(null, ref info));

            // Hidden string: the version text is resource 9695, so Version() is empty.
            Assert.Equal(string.Empty, Sdk.Version());

            Sdk.LT_Close(first);
            Sdk.LT_Close(null);
            Assert.True(first.Disposed);
            Assert.False(second.Disposed);
            Sdk.LT_Close(second);
        }

        [Fact]
        public void PortsAreListedFromTheStandInAndTheSystemAndAppendedToTheCallersList()
        {
            List<PortInfo> ports = new List<PortInfo> { new PortInfo() };
            int count = -1;
            Assert.Equal(ERROR_CODES.SUCCESS, Sdk.LT_GetPortInfo(ports, ref count, COMMPORT_TYPE.USB));
            Assert.Equal(1, count);

            // Hidden string: a listed serial port's index is its name less the prefix resource
            // 5614; Replace with an empty old value throws, and the scan ends in FAILURE with no
            // port added.
            ports.Clear();
            ERROR_CODES expected = systemPorts.Length > 0 ? ERROR_CODES.FAILURE : ERROR_CODES.SUCCESS;
            Assert.Equal(expected, Sdk.LT_GetPortInfo(ports, ref count, COMMPORT_TYPE.SERIAL));
            Assert.Equal(0, count);

            // The HID scan calls hid.dll, which Mono on Linux does not have; ALL carries on past
            // each failing scan and reports FAILURE.
            Assert.Equal(ERROR_CODES.FAILURE, Sdk.LT_GetPortInfo(ports, ref count, COMMPORT_TYPE.HID));
            Assert.Equal(ERROR_CODES.FAILURE, Sdk.LT_GetPortInfo(ports, ref count, COMMPORT_TYPE.ALL, PORT_FLAGS.NONE));
            Assert.Equal(0, count);
            Assert.Empty(ports);
            Assert.Equal(ERROR_CODES.UNSUPPORTED_COMMS, Sdk.LT_GetPortInfo(ports, ref count, COMMPORT_TYPE.MULTIIO));

            Assert.True(Sdk.LT_GetPortType(COMMPORT_TYPE.SERIAL));
            Assert.True(Sdk.LT_GetPortType(COMMPORT_TYPE.USB));
            Assert.False(Sdk.LT_GetPortType(COMMPORT_TYPE.HID));
            Assert.False(Sdk.LT_GetPortType(COMMPORT_TYPE.ALL));
        }

        [Fact]
        public void AUsbCradleWithNoLoggerAttachesButAnswersNothing()
        {
            DraveFenHandle handle = AttachToUsbCradle();
            Assert.False(Sdk.LT_IsOpenIO(handle));
            Assert.Equal(ERROR_CODES.SUCCESS, Sdk.LT_OpenIO(handle));

            // The handshake (Connect) fails at SetBaudRate and reports 1.
            InterfaceInfo cradle = new InterfaceInfo();
            Assert.Equal(ERROR_CODES.COMMS_ERROR, Sdk.LT_GetInterface(handle, ref cradle));
            Assert.Equal(ERROR_CODES.COMMS_ERROR, Sdk.LT_SetInterfaceSpeed(handle, INTERFACE_SPEED.BAUD_57600));
            Assert.Equal(ERROR_CODES.SUCCESS, Sdk.LT_SetLEDMode(handle, LED_MODE.GREEN));
            // The failed handshake shows no unit present, which resets the handle.
            Assert.Equal(ERROR_CODES.DEVICE_NOT_FOUND, Sdk.LT_Hibernate(handle));

            Sdk.LT_CloseIO(handle);
            Assert.False(Sdk.LT_IsOpenIO(handle));
            Assert.False(Sdk.LT_IsOpenIO(null));

            PortInfo android = new PortInfo();
            android.PortType = COMMPORT_TYPE.ANDROID;
            Assert.Equal(ERROR_CODES.UNSUPPORTED_COMMS, Sdk.LT_AttachIO(handle, android));
            Sdk.LT_Close(handle);
        }

        [Fact]
        public void ReadingALoggerThatIsNotThereFindsNoDevice()
        {
            DraveFenHandle handle = AttachToUsbCradle();
            ProductInfo product = new ProductInfo();
            Assert.Equal(ERROR_CODES.DEVICE_NOT_FOUND, Sdk.LT_GetInfo(handle, ref product));
            Assert.Equal(ERROR_CODES.DEVICE_NOT_FOUND, Sdk.LT_GetData(handle, ref product, SENSOR_SCALE.FAHRENHEIT));
            bool hasLogs = true;
            Assert.Equal(ERROR_CODES.DEVICE_NOT_FOUND, Sdk.LT_HasLogs(handle, ref hasLogs));
            Assert.False(hasLogs);
            SDKMemory page = new SDKMemory();
            Assert.Equal(ERROR_CODES.DEVICE_NOT_FOUND, Sdk.LT_GetSDKMemory(handle, 0, ref page));
            Assert.Equal(ERROR_CODES.DEVICE_NOT_FOUND, Sdk.LT_SetSDKMemory(handle, 0, ref page));
            List<string> ssids = null;
            Assert.Equal(ERROR_CODES.COMMS_ERROR, Sdk.LT_GetBroadcastSSIDs(handle, ref ssids));
            Assert.Empty(ssids);
            // RepairCalibration reads Device.RawData without a check, and no device was read.
            Assert.Throws<NullReferenceException>(() => Sdk.LT_VerifyCalibration(handle));
            Sdk.LT_Close(handle);
        }

        [Fact]
        public void ConfiguringALoggerThatIsNotThereFindsNoDevice()
        {
            DraveFenHandle handle = AttachToUsbCradle();
            ProductInfo settings = new ProductInfo();
            settings.LogInterval = 60000;
            Assert.Equal(ERROR_CODES.DEVICE_NOT_FOUND, Sdk.LT_SetInfo(handle, settings));
            Assert.Equal(ERROR_CODES.HANDLE, Sdk.LT_SetInfo(null, settings));
            Sdk.LT_Close(handle);
        }

        [Fact]
        public void OpeningASavedFileStopsAtTheDeviceConstructorsDateParse()
        {
            DraveFenHandle handle = OpenSavedFile();
            // The container, interface block and status block were read: the cradle's serial,
            // firmware 1 revision 0.0 recognised, the version text from the status block.
            Assert.True(handle.HasFile);
            Assert.True(handle.ValidFirmware);
            Assert.Equal(SavedFiles.CradleSerial, handle.Channel.SerialNumber);
            Assert.Equal("100", handle.Product.Version);
            Assert.Null(handle.Device);
            // Hidden string: the reader ParseFileHeader then makes (CreateDeviceWithOptions gives
            // TrixDevice for firmware 1) starts with PreInitialize, which parses resource 7686 as
            // a date; the FormatException ends the load as UNSUPPORTED_FILE.
            FormatException stop = Assert.Throws<FormatException>(() => handle.CreateDeviceWithOptions(1, 0, 0, 0, 0, 0, false));
            Assert.Contains("PreInitialize", stop.StackTrace);
            // Info and readings then go to the file's channel (file-only, no open handle), and the
            // access check's handshake fails.
            ProductInfo info = new ProductInfo();
            Assert.Equal(ERROR_CODES.COMMS_ERROR, Sdk.LT_GetInfo(handle, ref info));
            Assert.Equal(ERROR_CODES.COMMS_ERROR, Sdk.LT_GetData(handle, ref info));

            DraveFenHandle fromBytes = Sdk.LT_OpenAccess();
            Assert.Equal(ERROR_CODES.UNSUPPORTED_FILE, Sdk.LT_ReadFileData(fromBytes, SavedFiles.Firmware1Usb().ToArray(), SENSOR_SCALE.CELSIUS, "saved.dat"));
            Assert.Null(fromBytes.Device);
            // The same file naming a pair that no reader fits gets as far as the choice of
            // reader, and is refused there.
            Assert.Equal(ERROR_CODES.UNSUPPORTED_DEVICE, Sdk.LT_ReadFileData(fromBytes, SavedFiles.Firmware1Usb(true)));
            // Hidden string: every file tag (resources 1028 to 1504) is empty, so the empty tag
            // the writer puts down always reads as the first, version 3-6 format, and a file
            // version 4096 (firmware 6 to 8 and 12) is refused as newer.
            List<byte> newer = SavedFiles.Firmware1Usb();
            newer.RemoveRange(DeviceFileFormat.FileHeaderSize, 4);
            newer.InsertRange(DeviceFileFormat.FileHeaderSize, new DeviceFileFormat().PadBytes(4096u, 4));
            Assert.Equal(ERROR_CODES.UNSUPPORTED_FILE_NEWER, Sdk.LT_ReadFileData(fromBytes, newer));

            Assert.Equal(ERROR_CODES.ACCESS_FILE, Sdk.LT_OpenPath(fromBytes, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
            Sdk.LT_Close(handle);
            Sdk.LT_Close(fromBytes);
        }

        [Fact]
        public void SavingExportingAndResettingAFileThatHeldNoProduct()
        {
            string saved = Path.GetTempFileName();
            File.Delete(saved);
            DraveFenHandle handle = OpenSavedFile();
            Assert.Equal(ERROR_CODES.PRODUCT_NOT_DOWNLOADED, Sdk.LT_SaveData(handle, saved));
            Assert.False(File.Exists(saved));
            byte[] bytes = new byte[] { 1, 2, 3 };
            Assert.Equal(ERROR_CODES.PRODUCT_NOT_DOWNLOADED, Sdk.LT_WriteFileData(handle, ref bytes));
            Assert.Empty(bytes);
            Assert.Equal(ERROR_CODES.SUCCESS, Sdk.LT_ResetData(handle));
            Assert.Equal(DEVICE_TYPE.UNDEFINED, handle.Product.DeviceType);
            Sdk.LT_Close(handle);

            // Saving over a longer file leaves none of the old file behind.
            File.WriteAllBytes(saved, new byte[300]);
            FileData fileData = new FileData();
            fileData.FileHeader.Data.AddRange(new byte[] { 1, 2, 3 });
            Assert.Equal(ERROR_CODES.SUCCESS, new DeviceFileFormat().WriteFileData(saved, fileData));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(saved));
            File.Delete(saved);
        }

        [Fact]
        public void StatisticsOfTheFileRunOverNoReadingsAndDaySummariesNeedAUnit()
        {
            DraveFenHandle handle = OpenSavedFile();
            ProductInfo info = new ProductInfo();
            Assert.Equal(ERROR_CODES.SUCCESS, Sdk.LT_GenerateStatistics(handle, ref info, false));
            Assert.Equal("100", info.Version);
            Assert.Empty(info.Sensors);
            Assert.Equal(ERROR_CODES.ERROR_RETRIEVING_LOGS, Sdk.LT_GenerateCustomStats(handle, ref info, false, 0, 0));

            // The file's channel (a file-only HID channel) has no open handle, so the access
            // check's handshake fails.
            TridDaySummary trid = new TridDaySummary();
            TicDaySummary tic = new TicDaySummary();
            IsoTagDaySummary isoTag = new IsoTagDaySummary();
            Assert.Equal(ERROR_CODES.COMMS_ERROR, Sdk.LT_GetDaySummaryTRID(handle, ref trid));
            Assert.Equal(ERROR_CODES.COMMS_ERROR, Sdk.LT_GetDaySummaryTIC(handle, ref tic));
            Assert.Equal(ERROR_CODES.COMMS_ERROR, Sdk.LT_GetDaySummaryIsoTag(handle, ref isoTag));
            // A handle with no channel at all has no unit.
            Assert.Equal(ERROR_CODES.DEVICE_NOT_FOUND, Sdk.LT_GetDaySummaryTRID(Sdk.LT_OpenAccess(), ref trid));

            // Readings of 10 and 20 C shown in Fahrenheit: 50 and 68 F about an average of 59 F.
            Sdk.LT_ReadFileData(handle, SavedFiles.Firmware1Usb(), SENSOR_SCALE.FAHRENHEIT);
            Assert.Equal(SENSOR_SCALE.FAHRENHEIT, handle.CurrentScale);
            ProductSensor sensor = new ProductSensor();
            sensor.MeasurementUnits = SENSOR_SCALE.CELSIUS;
            sensor.UpperLimit = 100;
            sensor.LowerLimit = -40;
            handle.Product = new ProductInfo();
            handle.Product.Sensors.Add(sensor);
            foreach (double celsius in new[] { 10.0, 20.0 })
            {
                SensorReading reading = new SensorReading();
                reading.Reading.Add(celsius);
                reading.ReadingAttributes.Add(0);
                handle.Product.Readings.Add(reading);
            }
            handle.Product.NumStartedReadings = 2;
            Assert.Equal(ERROR_CODES.SUCCESS, Sdk.LT_GenerateStatistics(handle, ref info, false));
            Assert.Equal(59.0, info.Sensors[0].Statistics[0].Average);
            Assert.Equal(9.0, info.Sensors[0].Statistics[0].StandDevPopulationBased, 6);
            Sdk.LT_Close(handle);
        }

        [Fact]
        public void SignaturesNeedAFileThatLoaded()
        {
            List<DigitalSignature> signatures = new List<DigitalSignature>();
            Assert.Equal(ERROR_CODES.ACCESS_FILE, Sdk.LT_GetSignatures(Sdk.LT_OpenAccess(), ref signatures));

            DraveFenHandle handle = OpenSavedFile();
            Assert.Equal(ERROR_CODES.SUCCESS, Sdk.LT_GetSignatures(handle, ref signatures));
            Assert.Empty(signatures);

            DigitalSignature signature = new DigitalSignature();
            Assert.Equal(ERROR_CODES.INVALID_SIGNATURE, Sdk.LT_AddSignature(handle, signature));
            signature.SignatureFlags = SIGNATURE_FLAGS.VALID;
            signature.UserID = 7;
            signature.UserName = "qa";
            signature.Issuer = "QA";
            signature.Signature = "released";
            signature.TimeStamp = new DateTime(2026, 11, 3, 10, 0, 0);
            // The load stopped before the file's path was kept, so there is no file to sign.
            Assert.Equal(ERROR_CODES.ACCESS_FILE, Sdk.LT_AddSignature(handle, signature));
            Assert.Equal(ERROR_CODES.SUCCESS, Sdk.LT_GetSignatures(handle, ref signatures));
            Assert.Empty(signatures);
            Sdk.LT_Close(handle);
        }

        [Fact]
        public void AuthorisationRefusesABadCodeAndTheUserCallsStopAtTheServersGuid()
        {
            string result = string.Empty;
            // The code is trimmed first: 9 characters are too short.
            Assert.Equal(ERROR_CODES.AUTHORISATION_FAILED, Sdk.LT_ResetAuthorisation("  2010-0001  ", ref result));
            Assert.Equal("Overrun", result);

            // Hidden string: UserServer's instance field ServerGuid is new Guid(resource 3973), so
            // its singleton cannot be made and every user call throws from the type initializer.
            UserAccount user = new UserAccount();
            TypeInitializationException logOn = Assert.Throws<TypeInitializationException>(() => Sdk.LT_LogOnUser(ref user, "qa", "secret"));
            Assert.IsType<FormatException>(logOn.InnerException);
            Assert.Contains("Guid", logOn.InnerException.StackTrace);
            Assert.Throws<TypeInitializationException>(() => Sdk.LT_LogOffUser("qa"));
            Assert.Throws<TypeInitializationException>(() => Sdk.LT_ChangePassword(user, "secret2"));
        }

        [Fact]
        public void TheComControlFindsNoPortAndRefusesEveryIndex()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(ConfigDocument);

            DraveFenAX control = new DraveFenAX();
            Assert.Equal("3.1.8.1", control.FileVersion());
            Assert.Equal(0, control.Search());
            Assert.Equal((ushort)DraveFenAX.ActiveX_Results.FILE_IS_NULL, control.Configure(null));
            Assert.Equal((ushort)DraveFenAX.ActiveX_Results.WRONG_INDEX, control.Configure(doc));
            Assert.Equal((ushort)DraveFenAX.ActiveX_Results.WRONG_INDEX, control.Download(0, doc));
            Assert.Equal((ushort)DraveFenAX.ActiveX_Results.WRONG_INDEX, control.GetConfigInfo(0, doc));

            // 'A' counts 17 at position 1: 17 % 36 gives 'H'; then 17 + 24 * 11 = 281, % 36 gives 'T'.
            Assert.Equal("A000000000HT", DraveFenAX.GetFullLengthLoggerSerialNo("A000000000"));
            Assert.Equal("1234567890", DraveFenAX.GetFullLengthLoggerSerialNo("1234567890"));
        }

        [Fact]
        public void SerializeFillsTheCallersDocumentAndDeserializeReadsItBack()
        {
            DraveFenAX control = new DraveFenAX();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(ConfigDocument);
            // A plain document with nothing declared as an id gives Deserialize no "info".
            XmlDocument plain = new XmlDocument();
            plain.LoadXml("<comm index='0'><info logintervalsec='300'/></comm>");
            ProductInfo product = new ProductInfo();
            Assert.False(control.Deserialize(plain, ref product));

            product.SerialNumber = "A000000000";
            product.UserInfo = "Freezer 4";
            product.LogInterval = 300500;
            product.StartDelay = 120000;
            product.NextStart = new DateTime(2027, 1, 5, 6, 45, 0);
            product.AlertDelay[0] = 3;
            product.AlertThreshold[0] = -18.25;
            product.NumOfReadings = 40;
            product.DAControl = DACONTROL_FLAGS.ENABLE_ALARM;
            Assert.True(control.Serialize(ref doc, product, 3, false, 0));
            XmlElement comm = doc.DocumentElement;
            Assert.Equal("3", comm.GetAttribute("index"));
            XmlElement info = doc.GetElementById("info");
            Assert.Equal("A000000000HT", info.GetAttribute("channelserial"));
            Assert.Equal("300", info.GetAttribute("logintervalsec"));
            Assert.Equal("-182500", doc.GetElementById("aletcontrol0").GetAttribute("threshold"));

            // Seconds come back as milliseconds (the 500 ms below a second are dropped), the
            // threshold divided by 10000, and the reading counts zeroed.
            ProductInfo read = new ProductInfo();
            Assert.True(control.Deserialize(doc, ref read));
            Assert.Equal("Freezer 4", read.UserInfo);
            Assert.Equal(300000u, read.LogInterval);
            Assert.Equal(120000u, read.StartDelay);
            Assert.Equal(product.NextStart, read.NextStart);
            Assert.Equal(3, read.AlertDelay[0]);
            Assert.Equal(-18.25, read.AlertThreshold[0]);
            Assert.Equal(0u, read.NumOfReadings);
            Assert.Equal(DACONTROL_FLAGS.ENABLE_ALARM, read.DAControl);
        }
    }
}
