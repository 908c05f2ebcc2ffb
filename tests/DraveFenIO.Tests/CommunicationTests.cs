using System.Collections.Generic;
using Devices;
using DraveFen.SDK.DraveFenIO;
using Xunit;

namespace DraveFenIO.Tests
{
    public class CommunicationTests
    {
        private static readonly byte[] Address = { 0xA1, 0x02, 0x03, 0x04 };

        private static readonly byte[] Data = { 0x10, 0x20, 0x30 };

        private static List<byte> Payload(DeviceConnection frame)
        {
            return frame.command.GetRange(4, frame.command.Count - 6);
        }

        [Fact]
        public void EveryFrameIsAnsweredWithTheReplyCodeItsSenderWaitsFor()
        {
            // Each frame with the reply code its sender passes to ExchangeFrame/Transfer
            // (SerialDeviceBase, FtdiInterface, LoggerDevice, DraveFenHandle.TransferData), or that
            // SetSpeed checks in the reply ('w').
            object[][] cases =
            {
                new object[] { CommandBuilder.BuildSendFrameEa(Address, Data), 235 },
                new object[] { CommandBuilder.BuildSendFrameEc(Address, Data), 237 },
                new object[] { CommandBuilder.BuildSendFrameCa(0x40, Data), 203 },
                new object[] { CommandBuilder.BuildSendDataBlock3Wrapped(Address, Data), 225 },
                new object[] { CommandBuilder.BuildSendDataBlock1(Address, Data), 0xE1 },
                new object[] { CommandBuilder.BuildSendDataBlock2(Address, Data), 0xE1 },
                new object[] { CommandBuilder.BuildSendDataBlock3(Address, Data), 0xE1 },
                new object[] { CommandBuilder.BuildSendDataBlock4(Address, Data), 0xE1 },
                new object[] { CommandBuilder.BuildSendDataBlock5(Address, Data), 0xE1 },
                new object[] { CommandBuilder.BuildSendDataBlock8(Address, Data), 0xE1 },
                new object[] { CommandBuilder.BuildSendDataBlock10(Address, Data), 0xE1 },
                new object[] { CommandBuilder.BuildReadPaired(Address, 12), 253 },
                new object[] { CommandBuilder.BuildReadSecondary(Address, 12), 251 },
                new object[] { CommandBuilder.BuildReadShortAddress(0x40, 12), 187 },
                new object[] { CommandBuilder.BuildReadBlock(0x01020304, 300, PacketType.Hello), 209 },
                new object[] { CommandBuilder.BuildSetSignal(0x40, 128, true), 201 },
                new object[] { CommandBuilder.BuildResetDevice(), 219 },
                new object[] { CommandBuilder.BuildSetMode(4), 171 },
                new object[] { CommandBuilder.BuildReadStatus(0), 'k' },
                new object[] { CommandBuilder.BuildSetSpeed(53, 8), 'w' },
            };
            foreach (object[] c in cases)
            {
                List<byte> frame = ((DeviceConnection)c[0]).command;
                int reply = System.Convert.ToInt32(c[1]);
                Assert.Equal(DeviceConnection.FrameStart, frame[0]);
                Assert.Equal(reply, frame[1] + 1);
                Assert.Equal(frame.Count - 6, (frame[2] << 8) + frame[3]);
                Assert.Equal(CommandBuilder.Sum(frame.GetRange(0, frame.Count - 2), 1), (ushort)((frame[frame.Count - 2] << 8) + frame[frame.Count - 1]));
            }
        }

        [Fact]
        public void FramesCarryTheirArgumentsInOrder()
        {
            // Long read: type, address and length high first; a ParityMark Status read adds
            // 0xA1000000 to the address, which so leads the frame.
            Assert.Equal(new byte[] { (byte)PacketType.Status, 0xA1, 0x00, 0x12, 0x34, 0x01, 0x2C },
                Payload(CommandBuilder.BuildReadBlock(2701131776u + 0x1234, 300, PacketType.Status)));
            Assert.Equal(new byte[] { 0xA1, 0x02, 0x03, 0x04, 0x10, 0x20, 0x30 }, Payload(CommandBuilder.BuildSendFrameEa(Address, Data)));
            Assert.Equal(new byte[] { 0x40, 0x10, 0x20, 0x30 }, Payload(CommandBuilder.BuildSendFrameCa(0x40, Data)));
            Assert.Equal(new byte[] { 0xA1, 0x02, 0x03, 0x04, 12 }, Payload(CommandBuilder.BuildReadPaired(Address, 12)));
            Assert.Equal(new byte[] { 0x40, 128, 1 }, Payload(CommandBuilder.BuildSetSignal(0x40, 128, true)));
            Assert.Equal(new byte[] { 53, 8 }, Payload(CommandBuilder.BuildSetSpeed(53, 8)));
            Assert.Equal(new byte[] { 0xA1, 0x02, 0x03, 0x04, 0x01, 0x2C }, Payload(CommandBuilder.BuildReadRecords(Address, new byte[] { 0x01, 0x2C })));

            // Data blocks lead with their register; the wrapped block 3 carries the data's length
            // and sum around it.
            Assert.Equal(new byte[] { 5, 0xA1, 0x02, 0x03, 0x04, 0x10, 0x20, 0x30 }, Payload(CommandBuilder.BuildSendDataBlock5(Address, Data)));
            Assert.Equal(10, Payload(CommandBuilder.BuildSendDataBlock10(Address, Data))[0]);
            Assert.Equal(new byte[] { 0x83, 0xA1, 0x02, 0x03, 0x04, 0x00, 0x03, 0x10, 0x20, 0x30, 0x00, 0x60 }, Payload(CommandBuilder.BuildSendDataBlock3Wrapped(Address, Data)));

            // A write of more than 255 bytes (firmware 7 sends the whole buffer) keeps its length.
            DeviceConnection big = CommandBuilder.BuildSendDataBlock1(Address, new byte[1296]);
            Assert.Equal(1301, (big.command[2] << 8) + big.command[3]);
        }

        [Fact]
        public void FileChannelPacketsAreAnsweredByTheTypesReadDevicePropertiesChecks()
        {
            // ReadDeviceProperties takes the size reply by type 26 at byte 1.
            List<byte> size = PacketBuilder.CreateFileSizeRequest();
            Assert.Equal(new byte[] { 3, 25, 28 }, size);
            Assert.Equal(26, size[1] + 1);

            List<byte> api = PacketBuilder.CreateApiModeRequest();
            Assert.Equal(new byte[] { 4, PacketBuilder.ApiModeType, 1, (byte)(4 + PacketBuilder.ApiModeType + 1) }, api);
        }

        [Fact]
        public void RepliesAreSortedIntoTheAlarmsTheChannelsActOn()
        {
            // Nothing back: Alarm6, which FtdiInterface.Transfer retries and then recycles.
            Assert.Equal(AlarmCode.Alarm6, DeviceConnection.CheckReply(new List<byte>(), 0xEB));
            // Not a frame: Alarm7.
            Assert.Equal(AlarmCode.Alarm7, DeviceConnection.CheckReply(new List<byte> { 0x00, 0xEB, 0x00 }, 0xEB));
            Assert.Equal(AlarmCode.Alarm7, DeviceConnection.CheckReply(new List<byte> { 0x5A, 0xEB }, 0xEB));
            // Another reply code is the device's error reply, its code at byte 3: Alarm17.
            Assert.Equal(AlarmCode.Alarm17, DeviceConnection.CheckReply(new List<byte> { 0x5A, 0x21, 0x01, 0x03 }, 0xEB));
            Assert.Equal(AlarmCode.Alarm0, DeviceConnection.CheckReply(new List<byte> { 0x5A, 0xEB, 0x00 }, 0xEB));
            // Reply code 0 takes any reply; SetSpeed checks 'Z', 'w', 7 itself.
            Assert.Equal(AlarmCode.Alarm0, DeviceConnection.CheckReply(new List<byte> { 0x5A, 0x77, 0x07 }, 0));
        }

        [Fact]
        public void ClosedOrMissingChannelsReportTheErrorsTheirCallersMap()
        {
            // USB: the FTDI stand-in finds no device, so the channel stays closed.
            FtdiInterface usb = new FtdiInterface(new PortInfo(), 0);
            usb.Open(false);
            DeviceConnection request = CommandBuilder.BuildResetDevice();
            Assert.Empty(usb.ExchangeFrame(request, 10u, 2, 219));
            Assert.Equal(AlarmCode.Alarm5, usb.LastCommError);
            Assert.Empty(usb.ReadData(0, 2));
            Assert.Equal(AlarmCode.Alarm5, usb.LastCommError);

            // HID: no exchange before Open; Open fails without the Windows HID/kernel32 calls.
            PortInfo hidPort = new PortInfo();
            hidPort.Description = "/dev/null";
            hidPort.DeviceID = 7;
            UsbLoggerDevice hid = new UsbLoggerDevice(hidPort, false);
            Assert.Empty(hid.ExchangeFrame(CommandBuilder.BuildResetDevice(), 10u, 2, 219));
            Assert.Equal(AlarmCode.Alarm5, hid.LastCommError);
            hid.Open(false);
            Assert.Equal(AlarmCode.Alarm1, hid.LastCommError);
            Assert.False(hid.IsOpen());

            // A device in bootloader mode (no known product code) is refused as Alarm20, which
            // DraveFenHandle maps to HID_BOOTLOADER_MODE.
            hidPort.DeviceID = 0;
            UsbLoggerDevice boot = new UsbLoggerDevice(hidPort, false);
            boot.Open(false);
            Assert.Equal(AlarmCode.Alarm20, boot.LastCommError);

            // The HID scan's catch turns the missing hid.dll into FAILURE.
            List<PortInfo> ports = new List<PortInfo>();
            int scanned = 0;
            Assert.Equal(ERROR_CODES.FAILURE, PortScanner.EnumeratePorts(ports, ref scanned, COMMPORT_TYPE.HID, PORT_FLAGS.NONE));
            Assert.Empty(ports);
        }
    }
}
