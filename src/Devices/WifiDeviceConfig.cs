/*
 * Translates the network settings of a UTRED30WIFI device between a raw configuration byte image
 * and a NetworkInfo object, in both directions. FirmwareProfile supplies each field as a pair:
 * element 0 is the byte offset and element 1 is the field length. ApplyConfig decodes RawData into
 * productInfo.NetworkInfo. SaveConfig runs the other way, writing every field and up to 20 packed
 * WPA slots, then a checksum. BuildPayload and CollectPayloadBytes produce that checksum from two
 * fixed regions of the image. Disconnect calls SaveConfig for WiFi devices before the session
 * ends.
 */
namespace Devices {

    //-------------------------------------------------------
    //|                  UTRED30WIFI Variant                |
    //-------------------------------------------------------

    using System;
    using System.Text;
    using System.Collections.Generic;
    using DraveFen.SDK.DraveFenIO;

    /// <summary>
    /// Handles only the WiFi variant; other device types get an empty NetworkInfo on load and
    /// nothing written on disconnect.
    /// </summary>
    internal class WifiDeviceConfig : AlertSettingsMapper {

        public WifiDeviceConfig() {
        }


        /// <summary>
        /// Reports that this variant's configuration image can be read in one bulk operation.
        /// </summary>
        protected override bool SupportsBulkRead() {
            return true;
        }


        /// <summary>
        /// Writes the network configuration back only for UTRED30WIFI devices, then returns the
        /// inherited ErrorCode whether or not a save happened.
        /// </summary>
        internal override ERROR_CODES Disconnect(FirmwareProfile profile, ProductInfo productInfo, DraveFenHandle handle) {
            if (productInfo.DeviceType == DEVICE_TYPE.UTRED30WIFI) {
                SaveConfig(profile, productInfo);
            }

            return ErrorCode;
        }


        /// <summary>
        /// Replaces NetworkInfo before the type check, so a non-WiFi device still ends up with a
        /// fresh, unpopulated NetworkInfo rather than stale data.
        /// </summary>
        internal override void ApplyConfig(FirmwareProfile profile, ref ProductInfo productInfo) {
            productInfo.NetworkInfo = new NetworkInfo();

            if (DeviceID != DEVICE_TYPE.UTRED30WIFI) {
                return;
            }

            // Multi-byte numeric fields other than the four addresses below are byte-swapped
            // before decoding; the address fields are read in stored order.
            productInfo.NetworkInfo.NetWorkConfig = (NETWORK_FLAGS)ByteConverter.Decode(ByteConverter.SwapEndian(GetByteRange(profile.NetworkConfigRange[0], profile.NetworkConfigRange[1], RawData)));
            productInfo.NetworkInfo.IPAddress = ByteConverter.ToUInt32(GetByteRange(profile.IPAddressRange[0], profile.IPAddressRange[1], RawData));
            productInfo.NetworkInfo.NetMask = ByteConverter.ToUInt32(GetByteRange(profile.NetMaskRange[0], profile.NetMaskRange[1], RawData));
            productInfo.NetworkInfo.Gateway = ByteConverter.ToUInt32(GetByteRange(profile.GatewayRange[0], profile.GatewayRange[1], RawData));
            productInfo.NetworkInfo.PrimaryDNS = ByteConverter.ToUInt32(GetByteRange(profile.PrimaryDnsRange[0], profile.PrimaryDnsRange[1], RawData));
            productInfo.NetworkInfo.AlternateDNS = ByteConverter.ToUInt32(GetByteRange(profile.AlternateDnsRange[0], profile.AlternateDnsRange[1], RawData));
            productInfo.NetworkInfo.MTU = (ushort)ByteConverter.Decode(ByteConverter.SwapEndian(GetByteRange(profile.MtuRange[0], profile.MtuRange[1], RawData)));
            productInfo.NetworkInfo.AlternateKey1 = ByteConverter.ToUInt32(ByteConverter.SwapEndian(GetByteRange(profile.AlternateKey1Range[0], profile.AlternateKey1Range[1], RawData)));
            productInfo.NetworkInfo.AlternateKey2 = ByteConverter.ToUInt32(ByteConverter.SwapEndian(GetByteRange(profile.AlternateKey2Range[0], profile.AlternateKey2Range[1], RawData)));
            productInfo.NetworkInfo.AlternateKey3 = ByteConverter.ToUInt32(ByteConverter.SwapEndian(GetByteRange(profile.AlternateKey3Range[0], profile.AlternateKey3Range[1], RawData)));
            productInfo.NetworkInfo.AlternateKey4 = ByteConverter.ToUInt32(ByteConverter.SwapEndian(GetByteRange(profile.AlternateKey4Range[0], profile.AlternateKey4Range[1], RawData)));
            productInfo.NetworkInfo.DefaultRounds = (short)ByteConverter.Decode(ByteConverter.SwapEndian(GetByteRange(profile.DefaultRoundsRange[0], profile.DefaultRoundsRange[1], RawData)));
            productInfo.NetworkInfo.WifiPower = (short)ByteConverter.Decode(ByteConverter.SwapEndian(GetByteRange(profile.WifiPowerRange[0], profile.WifiPowerRange[1], RawData)));
            productInfo.NetworkInfo.LTServerPort = (ushort)ByteConverter.Decode(ByteConverter.SwapEndian(GetByteRange(profile.ServerPortRange[0], profile.ServerPortRange[1], RawData)));
            productInfo.NetworkInfo.ReportInterval = (short)ByteConverter.Decode(ByteConverter.SwapEndian(GetByteRange(profile.ReportIntervalRange[0], profile.ReportIntervalRange[1], RawData)));
            productInfo.NetworkInfo.ReportIntervalBattery = (short)ByteConverter.Decode(ByteConverter.SwapEndian(GetByteRange(profile.ReportIntervalBatteryRange[0], profile.ReportIntervalBatteryRange[1], RawData)));
            // Text fields are null-terminated inside fixed-length regions; TakeUntilNull trims at
            // the first zero byte, and a null result leaves the property unset.
            byte[] b = ByteConverter.TakeUntilNull(GetByteRange(profile.ServerUrlRange[0], profile.ServerUrlRange[1], RawData));
            if (b != null) {
                productInfo.NetworkInfo.LTServerURL = Encoding.ASCII.GetString(b);
            }

            b = ByteConverter.TakeUntilNull(GetByteRange(profile.ServerUserNameRange[0], profile.ServerUserNameRange[1], RawData));
            if (b != null) {
                productInfo.NetworkInfo.ServerUserName = Encoding.ASCII.GetString(b);
            }

            b = ByteConverter.TakeUntilNull(GetByteRange(profile.ServerPasswordRange[0], profile.ServerPasswordRange[1], RawData));
            if (b != null) {
                productInfo.NetworkInfo.ServerPassword = Encoding.ASCII.GetString(b);
            }

            b = ByteConverter.TakeUntilNull(GetByteRange(profile.ServerIdRange[0], profile.ServerIdRange[1], RawData));
            if (b != null) {
                productInfo.NetworkInfo.ServerID = Encoding.ASCII.GetString(b);
            }

            b = ByteConverter.TakeUntilNull(GetByteRange(profile.UpdatePathRange[0], profile.UpdatePathRange[1], RawData));
            if (b != null) {
                productInfo.NetworkInfo.UpdatePath = Encoding.ASCII.GetString(b);
            }

            // The slot count is a single byte and is capped at 20 slots before any slot is read.
            int c = RawData[(int)profile.WpaCountRange[0]];
            if (c > 20) {
                c = 20;
            }
            if (c >= 0) {
                productInfo.NetworkInfo.WPASettings = new List<WPASetting>(c);
                // Slot d begins at SsidRange[0] + d * (SSID length + PSK length), with the PSK
                // right after the SSID. For example, with lengths 10 and 20, slot 2 starts 60
                // bytes past SsidRange[0] and its PSK at 70.
                for (uint d = 0; d < c; d++) {
                    WPASetting e = new WPASetting();

                    b = ByteConverter.TakeUntilNull(GetByteRange(profile.SsidRange[0] + ((profile.SsidRange[1] + profile.WpaPskRange[1]) * d), profile.SsidRange[1], RawData));
                    // A slot whose SSID yields null is skipped, so list positions can fall behind
                    // slot numbers. The PSK is kept as raw bytes of the full field length.
                    if (b != null) {
                        e.SSID = Encoding.ASCII.GetString(b);
                        e.WpaPsk = GetByteRange(profile.SsidRange[0] + ((profile.SsidRange[1] + profile.WpaPskRange[1]) * d) + profile.SsidRange[1], profile.WpaPskRange[1], RawData);
                        productInfo.NetworkInfo.WPASettings.Add(e);
                    }
                }
            }
        }


        /// <summary>
        /// Offers both a button start and a date-time start as combined flags.
        /// </summary>
        internal override START_METHOD GetStartMethod() {
            return START_METHOD.BUTTON | START_METHOD.DATE_TIME;
        }


        /// <summary>
        /// Delegates straight to ReadDayStats with the same profile and flags.
        /// </summary>
        internal override void SetDacControl(FirmwareProfile profile, DACONTROL_FLAGS flags) {
            ReadDayStats(profile, flags);
        }


        /// <summary>
        /// Sets the ENCRYPTION flag on the caller's object, so the flag is both written to the
        /// image and left set in productInfo.
        /// </summary>
        internal override void SaveConfig(FirmwareProfile profile, ProductInfo productInfo) {
            productInfo.NetworkInfo.NetWorkConfig |= NETWORK_FLAGS.ENCRYPTION;

            WriteBytes(profile.NetworkConfigRange[0], ByteConverter.SwapEndian(ByteConverter.Encode((uint)productInfo.NetworkInfo.NetWorkConfig, false)));
            WriteBytes(profile.IPAddressRange[0], ByteConverter.Encode(productInfo.NetworkInfo.IPAddress, true));
            WriteBytes(profile.NetMaskRange[0], ByteConverter.Encode(productInfo.NetworkInfo.NetMask, true));
            WriteBytes(profile.GatewayRange[0], ByteConverter.Encode(productInfo.NetworkInfo.Gateway, true));
            WriteBytes(profile.PrimaryDnsRange[0], ByteConverter.Encode(productInfo.NetworkInfo.PrimaryDNS, true));
            WriteBytes(profile.AlternateDnsRange[0], ByteConverter.Encode(productInfo.NetworkInfo.AlternateDNS, true));
            WriteBytes(profile.MtuRange[0], ByteConverter.SwapEndian(ByteConverter.Encode((ushort)productInfo.NetworkInfo.MTU, false)));
            WriteBytes(profile.AlternateKey1Range[0], ByteConverter.SwapEndian(ByteConverter.Encode(productInfo.NetworkInfo.AlternateKey1, true)));
            WriteBytes(profile.AlternateKey2Range[0], ByteConverter.SwapEndian(ByteConverter.Encode(productInfo.NetworkInfo.AlternateKey2, true)));
            WriteBytes(profile.AlternateKey3Range[0], ByteConverter.SwapEndian(ByteConverter.Encode(productInfo.NetworkInfo.AlternateKey3, true)));
            WriteBytes(profile.AlternateKey4Range[0], ByteConverter.SwapEndian(ByteConverter.Encode(productInfo.NetworkInfo.AlternateKey4, true)));
            WriteBytes(profile.DefaultRoundsRange[0], ByteConverter.SwapEndian(ByteConverter.Encode((uint)productInfo.NetworkInfo.DefaultRounds, false)));
            WriteBytes(profile.WifiPowerRange[0], ByteConverter.SwapEndian(ByteConverter.Encode((uint)productInfo.NetworkInfo.WifiPower, false)));
            WriteBytes(profile.ServerPortRange[0], ByteConverter.SwapEndian(ByteConverter.Encode(productInfo.NetworkInfo.LTServerPort, false)));
            WriteBytes(profile.ReportIntervalRange[0], ByteConverter.SwapEndian(ByteConverter.Encode((uint)productInfo.NetworkInfo.ReportInterval, false)));
            WriteBytes(profile.ReportIntervalBatteryRange[0], ByteConverter.SwapEndian(ByteConverter.Encode((uint)productInfo.NetworkInfo.ReportIntervalBattery, false)));

            // Strings at or over the field length are cut to length minus one so the terminating
            // zero still fits. For example, a 70-character URL in a 64-byte field keeps 63
            // characters plus the zero. The truncated value is also stored back into productInfo.
            if (productInfo.NetworkInfo.LTServerURL.Length >= profile.ServerUrlRange[1]) {
                productInfo.NetworkInfo.LTServerURL = productInfo.NetworkInfo.LTServerURL.Substring(0, (int)profile.ServerUrlRange[1] - 1);
            }
            // Encoding.ASCII replaces characters outside ASCII with '?', so the written bytes can
            // differ from the string.
            List<byte> b = new List<byte>(Encoding.ASCII.GetBytes(productInfo.NetworkInfo.LTServerURL));
            b.Add(0);
            WriteBytes(profile.ServerUrlRange[0], b.ToArray());

            if (productInfo.NetworkInfo.ServerUserName.Length >= profile.ServerUserNameRange[1]) {
                productInfo.NetworkInfo.ServerUserName = productInfo.NetworkInfo.ServerUserName.Substring(0, (int)profile.ServerUserNameRange[1] - 1);
            }
            b = new List<byte>(Encoding.ASCII.GetBytes(productInfo.NetworkInfo.ServerUserName));
            b.Add(0);
            WriteBytes(profile.ServerUserNameRange[0], b.ToArray());

            if (productInfo.NetworkInfo.ServerPassword.Length >= profile.ServerPasswordRange[1]) {
                productInfo.NetworkInfo.ServerPassword = productInfo.NetworkInfo.ServerPassword.Substring(0, (int)profile.ServerPasswordRange[1] - 1);
            }
            b = new List<byte>(Encoding.ASCII.GetBytes(productInfo.NetworkInfo.ServerPassword));
            b.Add(0);
            WriteBytes(profile.ServerPasswordRange[0], b.ToArray());

            if (productInfo.NetworkInfo.ServerID.Length >= profile.ServerIdRange[1]) {
                productInfo.NetworkInfo.ServerID = productInfo.NetworkInfo.ServerID.Substring(0, (int)profile.ServerIdRange[1] - 1);
            }
            b = new List<byte>(Encoding.ASCII.GetBytes(productInfo.NetworkInfo.ServerID));
            b.Add(0);
            WriteBytes(profile.ServerIdRange[0], b.ToArray());

            if (productInfo.NetworkInfo.UpdatePath.Length >= profile.UpdatePathRange[1]) {
                productInfo.NetworkInfo.UpdatePath = productInfo.NetworkInfo.UpdatePath.Substring(0, (int)profile.UpdatePathRange[1] - 1);
            }
            b = new List<byte>(Encoding.ASCII.GetBytes(productInfo.NetworkInfo.UpdatePath));
            b.Add(0);
            WriteBytes(profile.UpdatePathRange[0], b.ToArray());

            // c is the next slot to pack; accepted entries are written to consecutive slots from 0
            // regardless of their list position d.
            int c = 0;
            for (int d = 0; d < productInfo.NetworkInfo.WPASettings.Count; d++) {
                // The cap counts list entries examined, not slots written, so entries past index
                // 19 are ignored even if earlier ones were skipped.
                if (d == 20) {
                    break;
                }

                WPASetting e = productInfo.NetworkInfo.WPASettings[d];

                // Clear-text ssid + precomputed PSK.
                // Program both as they are
                if (e.SSID.Length > 0 && e.Password.Length == 0 && e.WpaPsk.Length == 32) {
                    if (e.SSID.Length >= profile.SsidRange[1]) {
                        e.SSID = e.SSID.Substring(0, (int)profile.SsidRange[1] - 1);
                    }
                    b = new List<byte>(Encoding.ASCII.GetBytes(e.SSID));
                    b.Add(0);
                    WriteBytes((uint)(profile.SsidRange[0] + ((profile.SsidRange[1] + profile.WpaPskRange[1]) * c)), b.ToArray());

                    WriteBytes((uint)(profile.SsidRange[0] + ((profile.SsidRange[1] + profile.WpaPskRange[1]) * c) + profile.SsidRange[1]), e.WpaPsk);
                    c++;
                }
                // Clear-text ssid + clear-text password.
                // Compute PSK and program it
                else if (e.SSID.Length > 0 && e.Password.Length > 0) {
                    if (e.SSID.Length >= profile.SsidRange[1]) {
                        e.SSID = e.SSID.Substring(0, (int)profile.SsidRange[1] - 1);
                    }

                    // The password is shortened to 63 characters before the PSK is derived, and
                    // the SSID is truncated first, so the PSK is computed from the exact SSID that
                    // gets written.
                    if (e.Password.Length > 63) {
                        e.Password = e.Password.Substring(0, 63);
                    }

                    e.WpaPsk = ByteConverter.ComputeWpaPsk(e.Password, e.SSID);

                    b = new List<byte>(Encoding.ASCII.GetBytes(e.SSID));
                    b.Add(0);
                    WriteBytes((uint)(profile.SsidRange[0] + ((profile.SsidRange[1] + profile.WpaPskRange[1]) * c)), b.ToArray());
                    WriteBytes((uint)(profile.SsidRange[0] + ((profile.SsidRange[1] + profile.WpaPskRange[1]) * c) + profile.SsidRange[1]), e.WpaPsk);
                    c++;
                }
                // Clear WPA settings
                else if (e.SSID.Length == 0 && e.Password.Length == 0) {
                    // Writes 32 zero bytes at slot c and the entry's PSK bytes after the SSID
                    // field. c does not advance, so a later packed entry writes over this same
                    // slot.
                    b = new List<byte>(new byte[32]);
                    WriteBytes((uint)(profile.SsidRange[0] + ((profile.SsidRange[1] + profile.WpaPskRange[1]) * c)), b.ToArray());

                    WriteBytes((uint)(profile.SsidRange[0] + ((profile.SsidRange[1] + profile.WpaPskRange[1]) * c) + profile.SsidRange[1]), e.WpaPsk);
                }
            }

            // The stored count is c, the number of slots actually packed. Entries that were
            // skipped or cleared do not count, and c never exceeds 20.
            WriteByte(profile.WpaCountRange[0], (byte)c);
            // Computed after every other write; BuildPayload with true reads PendingData rather
            // than RawData, and the result is stored at the checksum offset.
            WriteBytes(profile.ChecksumRange[0], BuildPayload(profile, true));
        }


        /// <summary>
        /// Returns the checksum of the bytes collected for the chosen image. It reads RawData by
        /// default and PendingData when usePending is true.
        /// </summary>
        internal override byte[] BuildPayload(FirmwareProfile profile, bool usePending = false) {
            return ByteConverter.ComputeChecksum(CollectPayloadBytes(profile, usePending).ToArray());
        }


        List<byte> CollectPayloadBytes(FirmwareProfile profile, bool usePending) {
            // Length of the second region: it starts at the count byte and ends where slot 7
            // begins, covering the count, any gap bytes and slots 0 through 6. For example, with
            // count at 100, SsidRange[0] at 101 and a slot size of 10, b = 70 + 101 - 100 = 71,
            // covering bytes 100 through 170.
            uint b = (profile.SsidRange[1] + profile.WpaPskRange[1]) * 7 + profile.SsidRange[0] - profile.WpaCountRange[0];

            List<byte> r = new List<byte>();
            // First region runs from the network config offset up to, but not including, the
            // checksum offset, so the checksum never covers itself.
            r.AddRange(GetByteRange(profile.NetworkConfigRange[0], profile.ChecksumRange[0] - profile.NetworkConfigRange[0], usePending ? PendingData : RawData));
            r.AddRange(GetByteRange(profile.WpaCountRange[0], b, usePending ? PendingData : RawData));
            return r;
        }
    }
}
