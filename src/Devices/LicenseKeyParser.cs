using System;
using System.Text;
using System.Globalization;

namespace Devices
{
	#region class LicenseKeyParser
	/// <summary>
	/// Builds and checks keys that pack a date, a delay in days, edition, revision, feature flags,
	/// license count and a CRC over those fields.
	/// </summary>
	internal class LicenseKeyParser
	{
		private UInt16 _month;
		private UInt16 _day;
		private UInt32 _dayOffset;
		private UInt16 _edition;
		private UInt16 _revision;
		private UInt16 _featureFlags;
		private UInt16 _licenseCount;
		private UInt16 _crc;
		private UInt16 _year = 2000;
		private String _key = String.Empty;
		
		internal const Int32 KeyLength = 24;
		/// <summary>
		/// The offset is stored as three hex digits (a high nibble plus a low byte), so 12 bits
		/// give a maximum of 4095.
		/// </summary>
		internal const UInt32 MaxDayOffset = 4095;

		#region ctors
		public LicenseKeyParser() { }
		#endregion

		public ErrorCode2 GenerateKey(DateTime startDate, UInt16 edition, UInt16 featureFlags, UInt16 licenseCount, Boolean delayedStart)
		{
			if (delayedStart)
			{
				// A delayed start must lie after now. Otherwise Framing is returned and no field
				// is changed.
				if (DateTime.Compare(startDate, DateTime.UtcNow) > 0)
				{
					// Midnight of the current UTC day, used as the base for the offset.
					DateTime c_1st_day_of_year = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, 0, 0, 0);
					TimeSpan date_diff = new TimeSpan(startDate.Ticks - c_1st_day_of_year.Ticks);

					// Counts whole days from that midnight, plus one. Convert.ToUInt32 rounds to
					// nearest. For example, a start exactly 10 days later gives 11.
					this._dayOffset = Convert.ToUInt32(date_diff.TotalDays + 1);
					if (this._dayOffset > MaxDayOffset)
					{
						// Cleared so a rejected offset is not left behind for a later CRC or key.
						this._dayOffset = 0;
						return ErrorCode2.Checksum;		// delay too high for TDF
					}//end if
				}//end if
				else
				{
					return ErrorCode2.Framing;		// delay must be >= 0
				}//end else

				this._year = (UInt16)startDate.Year;
				this._month = (UInt16)startDate.Month;
				this._day = (UInt16)startDate.Day;
			}//end if
			else
			{
				// Without a delay, the key is dated on the current UTC day.
				this._year = (UInt16)DateTime.UtcNow.Year;
				this._month = (UInt16)DateTime.UtcNow.Month;
				this._day = (UInt16)DateTime.UtcNow.Day;
			}

			this._edition = edition;
			this._featureFlags = featureFlags;
			this._licenseCount = licenseCount;
			
			// Force chip's operation mode to interval if the log reading is configured for
			// log-on-button, otherwise datasheet will indicate a 'log-on-button' and won't log on button.
			if (edition == 4)
				this._revision = 1;
			//end if

			this.CalculateCrc();

			// The CRC must already be computed here, because its two bytes are split across the
			// key. Year is written as an offset from 2000. The 12-bit day offset 0x123 is written
			// as the nibble 1 and the byte 0x23.
			this._key = String.Format(
					ResourceStrings.GetString(1),
					(this._year - 2000),
					this._month,
					this._revision,
					(this._edition & 0x00FF),
					this._licenseCount,
					((this._dayOffset >> 8) & 0x0F),
					((this._featureFlags >> 8) & 0x0F),
					(this._dayOffset & 0x00FF),
					(this._crc & 0x00FF),
					this._day,
					(this._featureFlags & 0x00FF),
					(this._crc >> 8));
			return ErrorCode2.NoError;
		}//end method

		/// <summary>
		/// A null key throws on Length. The length must be exactly 24. Each field is read from a
		/// fixed position, and any failure resets every field and returns its own code. The CRC is
		/// checked last because it is computed from all the fields parsed before it.
		/// </summary>
		public ErrorCode2 ValidateKey(String key)
		{
			ErrorCode2 c_error = ErrorCode2.Timeout;

			// check the string length
			if (key.Length < KeyLength)
				return ErrorCode2.Overrun;		// string too short
			else if (key.Length > KeyLength)
				return ErrorCode2.Parity;		// string too long

			String c_configsheet_part = key.Substring(0, 2);
			c_error = this.ParseYear(c_configsheet_part);

			if (c_error != ErrorCode2.NoError)
				return c_error;

			c_configsheet_part = key.Substring(2, 1);
			c_error = this.ParseMonth(c_configsheet_part);

			if (c_error != ErrorCode2.NoError)
				return c_error;

			c_configsheet_part = key.Substring(17, 2);
			c_error = this.ParseDay(c_configsheet_part);

			if (c_error != ErrorCode2.NoError)
				return c_error;

			// Three hex digits, from position 10 and then 12–13. For example, "1" + "23" gives
			// 0x123 = 291.
			c_configsheet_part = key.Substring(10, 1) + key.Substring(12, 2);
			c_error = this.ParseDayOffset(c_configsheet_part);

			if (c_error != ErrorCode2.NoError)
				return c_error;

			c_configsheet_part = key.Substring(5, 2);
			c_error = this.ParseEdition(c_configsheet_part);

			if (c_error != ErrorCode2.NoError)
				return c_error;

			c_configsheet_part = key.Substring(3, 1);
			c_error = this.ParseRevision(c_configsheet_part);

			if (c_error != ErrorCode2.NoError)
				return c_error;

			// Same layout as the day offset: one high hex digit, then two low ones.
			c_configsheet_part = key.Substring(11, 1) + key.Substring(20, 2);
			c_error = this.ParseFeatureFlags(c_configsheet_part);

			if (c_error != ErrorCode2.NoError)
				return c_error;

			c_configsheet_part = key.Substring(7, 2);
			c_error = this.ParseLicenseCount(c_configsheet_part);

			if (c_error != ErrorCode2.NoError)
				return c_error;

			// High byte at 22–23, low byte at 15–16. For example, "AB" + "CD" parses as 0xABCD.
			c_configsheet_part = key.Substring(22, 2) + key.Substring(15, 2);
			c_error = this.ParseCrc(c_configsheet_part);

			if (c_error != ErrorCode2.NoError)
				return c_error;

			// The key is stored only after every field and the CRC have passed.
			this._key = key;
			return ErrorCode2.NoError;
		}//end method

		#region parse methods
		private ErrorCode2 ParseYear(String value)
		{
			// The year is parsed as decimal, unlike the hex fields, then offset by 2000.
			if (!UInt16.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out this._year))
			{
				this.Reset();
				return ErrorCode2.Break;	// bad YEAR
			}//end if
			
			this._year += 2000;
			return ErrorCode2.NoError;
		}//end method

		private ErrorCode2 ParseMonth(String value)
		{
			if (!UInt16.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out this._month))
			{
				this.Reset();
				return ErrorCode2.Busy;	// bad MONTH
			}//end if
			return ErrorCode2.NoError;
		}//end method

		private ErrorCode2 ParseDay(String value)
		{
			if (!UInt16.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out this._day))
			{
				this.Reset();
				return ErrorCode2.Overflow;	// bad DAY
			}//end if
			return ErrorCode2.NoError;
		}//end method

		private ErrorCode2 ParseDayOffset(String value)
		{
			if (!UInt32.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out this._dayOffset))
			{
				this.Reset();
				return ErrorCode2.Underflow;	// bad delayed start
			}//end if
			return ErrorCode2.NoError;
		}//end method

		private ErrorCode2 ParseEdition(String value)
		{
			if (!UInt16.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out this._edition))
			{
				this.Reset();
				return ErrorCode2.InvalidCommand;	// bad edition
			}//end if
			return ErrorCode2.NoError;
		}//end method

		private ErrorCode2 ParseRevision(String value)
		{
			if (!UInt16.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out this._revision))
			{
				this.Reset();
				return ErrorCode2.InvalidLength;	// bad revision
			}//end if
			return ErrorCode2.NoError;
		}//end method

		private ErrorCode2 ParseFeatureFlags(String value)
		{
			if (!UInt16.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out this._featureFlags))
			{
				this.Reset();
				return ErrorCode2.InvalidAddress;	// bad feature flags
			}
			return ErrorCode2.NoError;
		}//end method

		private ErrorCode2 ParseLicenseCount(String value)
		{
			if (!UInt16.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out this._licenseCount))
			{
				this.Reset();
				return ErrorCode2.DeviceNotReady;	// bad license count
			}//end if
			return ErrorCode2.NoError;
		}//end method

		private ErrorCode2 ParseCrc(String value)
		{
			UInt16 c_received_crc = 0;

			if (!UInt16.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out c_received_crc))
			{
				this.Reset();
				return ErrorCode2.AccessDenied;	// bad crc
			}//end if

			// Recomputed from the just-parsed fields. Any changed field makes it differ from the
			// received value.
			this.CalculateCrc();

			if (c_received_crc != this._crc)
			{
				this.Reset();
				return ErrorCode2.Unsupported;	// configsheet crc is not equal
			}//end if
			return ErrorCode2.NoError;
		}//end method
		#endregion

		#region helper methods

		/// <summary>
		/// Clears every field after a failed parse so no half-parsed key remains. Year goes back to
		/// 2000, the base that parsed years are added to.
		/// </summary>
		private void Reset()
		{
			this._year = 2000;
			this._month = 0;
			this._day = 0;
			this._dayOffset = 0;
			this._edition = 0;
			this._revision = 0;
			this._featureFlags = 0;
			this._licenseCount = 0;
			this._crc = 0;
			this._key = String.Empty;
		}

		private void CalculateCrc()
		{
			// Fields are packed in a fixed order, two bytes each, except the four-byte day offset,
			// in BitConverter's machine byte order. Changing the order or the widths changes every
			// CRC.
			Byte[] c_crc_bytes = new Byte[18];		// 18 bytes in total to be crc
			Byte[] c_temp_bytes = new Byte[4];		// temporary space

			c_temp_bytes = BitConverter.GetBytes(this._year);
			c_crc_bytes[0] = c_temp_bytes[0];
			c_crc_bytes[1] = c_temp_bytes[1];
			
			c_temp_bytes = BitConverter.GetBytes(this._month);
			c_crc_bytes[2] = c_temp_bytes[0];
			c_crc_bytes[3] = c_temp_bytes[1];
			
			c_temp_bytes = BitConverter.GetBytes(this._day);
			c_crc_bytes[4] = c_temp_bytes[0];
			c_crc_bytes[5] = c_temp_bytes[1];

			c_temp_bytes = BitConverter.GetBytes(this._dayOffset);
			c_crc_bytes[6] = c_temp_bytes[0];
			c_crc_bytes[7] = c_temp_bytes[1];
			c_crc_bytes[8] = c_temp_bytes[2];
			c_crc_bytes[9] = c_temp_bytes[3];

			c_temp_bytes = BitConverter.GetBytes(this._revision);
			c_crc_bytes[10] = c_temp_bytes[0];
			c_crc_bytes[11] = c_temp_bytes[1];

			c_temp_bytes = BitConverter.GetBytes(this._edition);
			c_crc_bytes[12] = c_temp_bytes[0];
			c_crc_bytes[13] = c_temp_bytes[1];

			c_temp_bytes = BitConverter.GetBytes(this._featureFlags);
			c_crc_bytes[14] = c_temp_bytes[0];
			c_crc_bytes[15] = c_temp_bytes[1];

			c_temp_bytes = BitConverter.GetBytes(this._licenseCount);
			c_crc_bytes[16] = c_temp_bytes[0];
			c_crc_bytes[17] = c_temp_bytes[1];

			Byte[] crc = new Byte[2];
			// crc[0] is the low byte and crc[1] the high byte. For example, {0x34, 0x12} gives
			// 0x1234.
			crc = ByteConverter.CalculateCrc(c_crc_bytes);

			// store the calculated crc
			this._crc = (UInt16)((crc[1] << 8) + crc[0]);
		}
		#endregion
		
		#region public methods
		internal String GetKey()
		{
			return this._key;
		}//end method
		#endregion

		#region properties
		/// <summary>
		/// Raw values are cast to enums without any range check.
		/// </summary>
		internal CommandType Edition
		{
			get { return (CommandType)this._edition; }
		}//end prop

		internal UInt16 Revision
		{
			get { return this._revision; }
		}//end prop

		internal UInt16 FeatureFlags
		{
			get { return this._featureFlags; }
		}//end prop

		internal SwitchMode LicenseCount
		{
			get { return (SwitchMode)this._licenseCount; }
		}//end prop

		internal UInt16 Year
		{
			get { return this._year; }
		}

		internal UInt16 Month
		{
			get { return this._month; }
		}

		internal UInt16 Day
		{
			get { return this._day; }
		}

		internal UInt32 DayOffset
		{
			get { return this._dayOffset; }
		}
		#endregion

	}
	#endregion

}
