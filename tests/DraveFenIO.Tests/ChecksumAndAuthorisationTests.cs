/*
 * Checks byte-level helpers against known values: each CRC routine on one fixed input, the WPA PSK
 * derivation, the CRCs of a file container as DeviceFileFormat parses it, the refusal of bad reset
 * codes, and DeepCopy. The authorisation test reads the shared ReaderOptions singleton before the
 * calls and compares it after each one, so a refused code that still changed a setting would fail.
 */
using System.Collections.Generic;
using System.Text;
using Devices;
using DraveFen.SDK.DraveFenIO;
using Xunit;

namespace DraveFenIO.Tests
{
    public class ChecksumAndAuthorisationTests
    {
        /// <summary>
        /// The nine ASCII digits, the usual CRC check input, shared by every CRC assertion.
        /// </summary>
        private static readonly byte[] CheckInput = Encoding.ASCII.GetBytes("123456789");

        [Fact]
        public void EachCrcGivesThePublishedCheckValueOfItsPreset()
        {
            // Check values of "123456789" from the CRC catalogue, in each member's byte order.
            Assert.Equal(new byte[] { 0xBB, 0x3D }, ByteConverter.ComputeCrc16(CheckInput));             // CRC-16/ARC
            // Same value as ComputeCrc16 in the opposite byte order, so both orders are pinned
            // down.
            Assert.Equal(new byte[] { 0x3D, 0xBB }, ByteConverter.ComputeCrc(CheckInput));               // CRC-16/ARC
            Assert.Equal(new byte[] { 0x31, 0xC3 }, ByteConverter.GenerateCrc(CheckInput));              // CRC-16/XMODEM
            Assert.Equal(new byte[] { 0x89, 0x21 }, ByteConverter.GenerateReverseCRCArray(CheckInput));  // CRC-16/KERMIT
            Assert.Equal(new byte[] { 0x76, 0x5E, 0x76, 0x80 }, ByteConverter.ComputeCrc32(CheckInput)); // CRC-32/CKSUM
            Assert.Equal(new byte[] { 0x26, 0x39, 0xF4, 0xCB }, ByteConverter.CalculateCrc(CheckInput)); // CRC-32
        }

        [Fact]
        public void WpaPskIsTheIeeeTestVectorEvenForASaltShorterThanEightBytes()
        {
            // IEEE 802.11i, annex H.4: passphrase "password", SSID "IEEE".
            byte[] expected =
            {
                0xF4, 0x2C, 0x6F, 0xC5, 0x2D, 0xF0, 0xEB, 0xEF, 0x9E, 0xBB, 0x4B, 0x90, 0xB3, 0x8A, 0x5F, 0x90,
                0x2E, 0x83, 0xFE, 0x1B, 0x13, 0x5A, 0x70, 0xE2, 0x3A, 0xED, 0x76, 0x2E, 0x97, 0x10, 0xA1, 0x2E
            };
            // "IEEE" is only four bytes long, so this also proves the derivation accepts a salt
            // below eight bytes.
            Assert.Equal(expected, ByteConverter.ComputeWpaPsk("password", "IEEE"));
        }

        [Fact]
        public void FileContainerCrcsAsTheWriterLaysThemDownPassTheReader()
        {
            // The header as DeviceFileFormat.BuildFileData lays it down for a file version 3 image
            // (SavedFiles.Container): the CRCs run from the end of the tag, over the zero padding
            // the reader skips; the raw data section ends in its reversed CRC-32.
            DeviceFileFormat format = new DeviceFileFormat();
            List<byte> raw = new List<byte> { 1, 2, 3, 4, 5, 6, 7, 8 };
            // The raw section carries its own reversed CRC-32 as a trailer: eight data bytes plus
            // four CRC bytes give a 12-byte section.
            raw.AddRange(format.ReverseBytes(ByteConverter.ComputeCrc32(raw.ToArray())));
            List<byte> file = SavedFiles.Container(3u, raw);

            FileData parsed = new FileData();
            string message = string.Empty;
            Assert.Equal(ERROR_CODES.SUCCESS, new DeviceFileFormat().ParseFileData(file, ref parsed, ref message));

            List<byte> badHeader = new List<byte>(file);
            // Flipping a single bit at index 39 must make the header CRC fail.
            badHeader[39] ^= 0x01;
            Assert.Equal(ERROR_CODES.FILE_CHECKSUM_ERROR, new DeviceFileFormat().ParseFileData(badHeader, ref parsed, ref message));

            List<byte> badRaw = new List<byte>(file);
            // This assumes the raw section is the tail of the file: with 12 raw bytes, Count - 12
            // is its first byte.
            badRaw[file.Count - raw.Count] ^= 0x01;
            Assert.Equal(ERROR_CODES.FILE_CHECKSUM_ERROR, new DeviceFileFormat().ParseFileData(badRaw, ref parsed, ref message));
        }

        [Fact]
        public void ResetAuthorisationRefusesMalformedCodesAndWrongCrcsAndGrantsNothing()
        {
            // Instance is shared state, so its values are captured first and compared after every
            // refused code.
            ReaderOptions options = ReaderOptions.Instance;
            bool superUser = options.SuperUser;
            bool allowRestricted = options.AllowRestricted;
            byte resellerID = options.ResellerID;

            // Too short; too long; well formed with feature flag SUPERUSER but a CRC of 0000.
            foreach (string code in new[] { "2010-0001", "2010-0001-0000-0001-2000-00", "2010-0001-0000-0001-2000" })
            {
                string result = string.Empty;
                Assert.Equal(ERROR_CODES.AUTHORISATION_FAILED, ByteConverter.ResetAuthorisation(code, ref result));
                Assert.Equal(superUser, options.SuperUser);
                Assert.Equal(allowRestricted, options.AllowRestricted);
                Assert.Equal(resellerID, options.ResellerID);
            }
        }

        [Fact]
        public void DeepCopyGivesAnIndependentCopy()
        {
            ProductInfo original = new ProductInfo();
            original.SerialNumber = "A1";
            original.AlertThreshold[0] = 10.0;

            // The original is changed after copying; the copy keeps "A1" and 10.0 only if neither
            // the string nor the AlertThreshold array is shared.
            ProductInfo copy = ByteConverter.DeepCopy(original);
            original.SerialNumber = "B2";
            original.AlertThreshold[0] = 20.0;

            Assert.Equal("A1", copy.SerialNumber);
            Assert.Equal(10.0, copy.AlertThreshold[0]);
        }
    }
}
