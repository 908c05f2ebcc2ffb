using System.Collections.Generic;
using System.Reflection;
using Devices;
using DraveFen.SDK.DraveFenIO;
using Xunit;

namespace DraveFenIO.Tests
{
    public class StagingAndInterfaceBlockTests
    {
        private static AlertSettingsMapper ReaderWithImage(int size)
        {
            AlertSettingsMapper reader = new AlertSettingsMapper();
            reader.RawData = new List<byte>();
            for (int i = 0; i < size; i++)
                reader.RawData.Add(0xEE);
            reader.PendingData = new List<byte>();
            return reader;
        }

        [Fact]
        public void StagedWritesLandInACopyOfTheImageInTheOrderTheCallersExpect()
        {
            AlertSettingsMapper reader = ReaderWithImage(16);

            // The time zone comes as the int EncodeTimeZone gives: -4 quarter hours is 0xFC.
            reader.write_report(0, ByteConverter.EncodeTimeZone(-4));
            // Checksum words are built as (crc[0] << 8) + crc[1] and stored high byte first.
            reader.SetWord(2, 0x1234, false);
            // With swapBytes the low byte comes first.
            reader.WriteWord(4, 0x1234, true);
            // The prestart time is a 32-bit count of seconds and takes four bytes, small or not.
            reader._UploadTimer(8, 300u, false);
            // A block keeps its order.
            reader.StageBlock(12, new byte[] { 1, 2, 3 });

            Assert.Equal(new byte[] { 0xFC, 0xEE, 0x12, 0x34, 0x34, 0x12, 0xEE, 0xEE, 0, 0, 0x01, 0x2C, 1, 2, 3, 0xEE },
                reader.PendingData.ToArray());
            // RawData keeps the device image, so WriteChangedBlocks sees what changed.
            Assert.All(reader.RawData, b => Assert.Equal(0xEE, b));

            // A new set of changes drops what was staged and starts from the image as it is now,
            // e.g. after Connect cleared the cached status byte.
            reader.RawData[5] = 0;
            reader.BeginChanges();
            Assert.Equal(reader.RawData, reader.PendingData);
        }

        private static List<byte> WriteInterfaceBlock(DraveFenHandle handle)
        {
            MethodInfo build = typeof(DeviceFileFormat).GetMethod("BuildDeviceInfoSection", BindingFlags.Instance | BindingFlags.NonPublic);
            return (List<byte>)build.Invoke(new DeviceFileFormat(), new object[] { handle });
        }

        private static DraveFenHandle HandleOnInterface(COMMPORT_TYPE portType, ushort interfaceFirmware)
        {
            DraveFenHandle handle = new DraveFenHandle();
            handle.Device = new AlertSettingsMapper();
            handle.Device.FirmwareVersion = 2;
            handle.PortDetails = new PortInfo();
            handle.PortDetails.PortType = portType;
            UsbLoggerDevice channel = new UsbLoggerDevice();
            channel.ChipID = ParityMode.ParityOdd;
            channel.FirmwareVersion = interfaceFirmware;
            channel.RevisionMajor = 3;
            channel.PortIndex = 5;
            channel.SerialNumber = "FT4XK9";
            for (int i = 0; i < 32; i++)
                channel.responseData.Add((byte)(0x40 + i));
            handle.Channel = channel;
            return handle;
        }

        private static DraveFenHandle ReadInterfaceBlock(List<byte> block, int fileVersion)
        {
            DraveFenHandle handle = new DraveFenHandle();
            FileData file = new FileData();
            file.RawData.Data.AddRange(block);
            Assert.Equal(0, handle.ParseDeviceInfo(file, new DeviceFileFormat(), fileVersion));
            return handle;
        }

        [Fact]
        public void InterfaceBlockOfASavedFileReadsBackAsWritten()
        {
            // A USB interface is saved with its serial number, a serial port with its index.
            foreach (COMMPORT_TYPE portType in new[] { COMMPORT_TYPE.USB, COMMPORT_TYPE.SERIAL })
            {
                DraveFenHandle written = HandleOnInterface(portType, 2);
                List<byte> block = WriteInterfaceBlock(written);

                DraveFenHandle read = ReadInterfaceBlock(block, 3);
                Assert.Equal(portType, read.PortDetails.PortType);
                Assert.Equal(ParityMode.ParityOdd, read.Channel.ChipID);
                Assert.Equal(2, read.Channel.FirmwareVersion);
                Assert.Equal(3, read.Channel.RevisionMajor);
                Assert.Equal(written.Channel.ConfigurationBytes, read.Channel.ConfigurationBytes);
                if (portType == COMMPORT_TYPE.SERIAL)
                    Assert.Equal(5, read.Channel.PortIndex);
                else
                    Assert.Equal("FT4XK9", read.Channel.GetSerialNumber());

                // Saving the loaded file again writes the same block.
                read.Device = written.Device;
                Assert.Equal(block, WriteInterfaceBlock(read));
            }

            // A firmware 7 interface block is read up to its firmware; ParseFileHeader then adds
            // the identity, serial number and interface bytes that follow.
            DraveFenHandle firmware7 = ReadInterfaceBlock(WriteInterfaceBlock(HandleOnInterface(COMMPORT_TYPE.HID, 7)), 4352);
            Assert.Equal(COMMPORT_TYPE.HID, firmware7.PortDetails.PortType);
            Assert.Equal(7, firmware7.Channel.FirmwareVersion);
            Assert.Empty(firmware7.Channel.ConfigurationBytes);
        }
    }
}
