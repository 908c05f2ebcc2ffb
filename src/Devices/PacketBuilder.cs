using System.Collections.Generic;

namespace Devices
{
    /// <summary>
    /// Builds the packets written into the logger's file channel (DraveFenHandle.ReadDeviceProperties).
    /// A packet is its total length, the packet type, the payload and the low byte of the sum of
    /// the bytes before it. The logger answers with the type plus one: a file size request (25)
    /// gets 26 with the table size in bytes 2 to 5, low first.
    /// </summary>
    internal static class PacketBuilder
    {
        internal const byte ApiModeType = 0x17;

        internal const byte FileSizeType = 0x19;

        /// <summary>
        /// Switches the file channel to API mode (payload 1 = on).
        /// </summary>
        internal static List<byte> CreateApiModeRequest()
        {
            return CreatePacket(ApiModeType, 1);
        }

        /// <summary>
        /// Asks for the size of the property table.
        /// </summary>
        internal static List<byte> CreateFileSizeRequest()
        {
            return CreatePacket(FileSizeType);
        }

        private static List<byte> CreatePacket(byte type, params byte[] payload)
        {
            List<byte> packet = new List<byte>(payload.Length + 3);
            packet.Add((byte)(payload.Length + 3));
            packet.Add(type);
            packet.AddRange(payload);
            packet.Add((byte)CommandBuilder.Sum(packet, 0));
            return packet;
        }
    }
}
