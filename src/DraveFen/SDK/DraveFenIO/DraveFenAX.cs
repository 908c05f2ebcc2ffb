/*
 * Wraps a logger device library for COM callers: it finds ports, reads a device's settings and
 * readings into an XmlDocument, and writes edited settings back to the device. Search must run
 * first, because it fills the port list whose positions the other methods take as indexes. Each
 * device method opens a handle, attaches it to a listed port, checks that the interface reports a
 * device, and reads the product record. It then returns a numeric code, where 0 means success.
 * Serialize and Deserialize map ProductInfo fields to and from attributes on the comm, info, alert
 * and sensor elements, storing times as seconds and thresholds as values times 10000.
 */
namespace DraveFen.SDK.DraveFenIO {
	using System;
	using System.Runtime.InteropServices;
	using System.Collections.Generic;
	using System.Xml;
	using System.Linq;

	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class DraveFenAX {
		/// <summary>
		/// Holds the version string that FileVersion reports. It is set once in the constructor.
		/// </summary>
		private string m_FileVersion;

		private const int SLEEPTIME = 10 * 1000;//10 seconds
		
		/// <summary>
		/// Holds the ports found by the last Search, serial ports first and then USB ports. It
		/// stays null until Search runs, and Configure, Download and GetConfigInfo all index into
		/// it.
		/// </summary>
		private List<PortInfo> m_InterfaceList;

		public DraveFenAX() {
			m_FileVersion = "3.1.8.1";
		}

		/// <summary>
		/// Returns the version text fixed by the constructor. It needs no device and no prior
		/// Search.
		/// </summary>
		[ComVisible(true)]
		public string FileVersion() {
			return m_FileVersion;
		}

		/// <summary>
		/// Rebuilds m_InterfaceList, then asks the library for serial ports and USB ports in that
		/// order. Each group is added only when its call succeeds and reports a nonzero amount. For
		/// example, two serial ports and one USB port give indexes 0 and 1 for serial, index 2 for
		/// USB, and a return value of 3.
		/// </summary>
		[ComVisible(true)]
		public UInt16 Search() {
			if (m_InterfaceList == null) {
				m_InterfaceList = new List<PortInfo>();
			} else {
				m_InterfaceList.Clear();
			}

			List<PortInfo> portList = new List<PortInfo>();
			List<PortInfo> usbList = new List<PortInfo>();

			int commportAmount = 0;
			if (DraveFenIO.LT_GetPortInfo(portList, ref commportAmount, COMMPORT_TYPE.SERIAL) == ERROR_CODES.SUCCESS) {
				if (commportAmount > 0) {
					m_InterfaceList.AddRange(portList);
				}
			}
			// The amount is reset between the two queries, so a USB count can never be mistaken
			// for the serial count.
			commportAmount = 0;
			if (DraveFenIO.LT_GetPortInfo(usbList, ref commportAmount, COMMPORT_TYPE.USB) == ERROR_CODES.SUCCESS) {
				if (commportAmount > 0) {
					m_InterfaceList.AddRange(usbList);
				}
			}
			return (UInt16)m_InterfaceList.Count;
		}

		/// <summary>
		/// Writes edited settings from the document back to the logger. It reads the port index
		/// from the comm element, confirms that the logger's serial number matches the document's
		/// channelserial, applies the document with Deserialize, and sends the result with
		/// LT_SetInfo. Search must have run first so that the index refers to a listed port.
		/// </summary>
		[ComVisible(true)]
		public ushort Configure(XmlDocument doc) {
			if (doc == null) {
				return (ushort)ActiveX_Results.FILE_IS_NULL;
			}

			ERROR_CODES err_code = ERROR_CODES.SUCCESS;
			short index = -1;

			// The port index comes from the document's comm element rather than from a parameter.
			// Convert.ToInt16 throws if the attribute is empty or not a number, and nothing in
			// this method catches that exception.
			index = Convert.ToInt16(doc.GetElementById("comm").GetAttribute("index"));
			if (index < 0 || index >= this.m_InterfaceList.Count) {
				return (ushort)ActiveX_Results.WRONG_INDEX;
			}

			DraveFenHandle handle = DraveFenIO.LT_OpenAccess();
			if (handle == null) {
				return (ushort)ActiveX_Results.HANDLE_IS_NULL;
			}

			err_code = DraveFenIO.LT_AttachIO(handle, m_InterfaceList[index]);
			if (err_code != ERROR_CODES.SUCCESS) {
				return (ushort)ActiveX_Results.INTERFACE_ERROR;
			}

			//Get interface info
			InterfaceInfo interf_info = new InterfaceInfo();
			err_code = DraveFenIO.LT_GetInterface(handle, ref interf_info);
			if (err_code != ERROR_CODES.SUCCESS) {
				DraveFenIO.LT_CloseIO(handle);
				return (ushort)ActiveX_Results.INTERFACE_ERROR;
			}
			// A status of NONE from the interface means no logger is attached, so the method stops
			// here with NO_DRAVEFEN.
			if (interf_info.StatusFlags.HasFlag(INTERFACE_STATUS.NONE)) {
				DraveFenIO.LT_CloseIO(handle);
				return (ushort)ActiveX_Results.NO_DRAVEFEN;
			}


			//Get product info
			ProductInfo product_info = new ProductInfo();
			// Reads the current product record first, so that Deserialize only overwrites the
			// fields the document carries and LT_SetInfo sends back a complete record.
			err_code = DraveFenIO.LT_GetInfo(handle, ref product_info, SENSOR_SCALE.CELSIUS);
			if (err_code != ERROR_CODES.SUCCESS) {
				DraveFenIO.LT_CloseIO(handle);
				return (ushort)ActiveX_Results.NO_INFO;
			}

			//Check if the serial hasn't been changed

			if (doc.GetElementById("info").GetAttribute("channelserial") != product_info.SerialNumber) {
				DraveFenIO.LT_CloseIO(handle);
				return (ushort)ActiveX_Results.WRONG_SERIALNUMBER;
			}

			// Deserialize edits product_info in place. LT_SetInfo is called only when that
			// succeeds; otherwise the handle is closed and DESERIALIZE_ERROR is returned.
			if (Deserialize(doc, ref product_info) == true) {
				err_code = DraveFenIO.LT_SetInfo(handle, product_info);
			} else {
				DraveFenIO.LT_CloseIO(handle);
				return (ushort)ActiveX_Results.DESERIALIZE_ERROR;
			}

			if (err_code != ERROR_CODES.SUCCESS) {
				DraveFenIO.LT_CloseIO(handle);
				return (ushort)ActiveX_Results.CONFIGURATION_ERROR;
			}
			DraveFenIO.LT_CloseIO(handle);

			return 0;
		}

		/// <summary>
		/// Reads the logger's settings and stored readings into the document. It adds a logfile
		/// element that holds the raw log bytes as Base64. The port is chosen by the comm element's
		/// index attribute, just as in Configure.
		/// </summary>
		[ComVisible(true)]
		public ushort Download(ushort index, XmlDocument doc) {
			if (doc == null) {
				return (ushort)ActiveX_Results.FILE_IS_NULL;
			}

			short commport = -1;
			XmlElement masterElement = doc.GetElementById("comm");
			commport = Convert.ToInt16(masterElement.GetAttribute("index"));
			if (commport < 0 || commport >= this.m_InterfaceList.Count) {
				return (ushort)ActiveX_Results.WRONG_INDEX;
			}
			DraveFenHandle handle = DraveFenIO.LT_OpenAccess();
			if (handle == null) {
				return (ushort)ActiveX_Results.HANDLE_IS_NULL;
			}

			if (DraveFenIO.LT_AttachIO(handle, m_InterfaceList[commport]) != ERROR_CODES.SUCCESS) {
				return (ushort)ActiveX_Results.INTERFACE_ERROR;
			}
			//Get interface info
			InterfaceInfo interf_info = new InterfaceInfo();
			if (DraveFenIO.LT_GetInterface(handle, ref interf_info) != ERROR_CODES.SUCCESS) {
				DraveFenIO.LT_CloseIO(handle);
				return (ushort)ActiveX_Results.INTERFACE_ERROR;
			}
			if (interf_info.StatusFlags.HasFlag(INTERFACE_STATUS.NONE)) {
				DraveFenIO.LT_CloseIO(handle);
				return (ushort)ActiveX_Results.NO_DRAVEFEN;
			}
			//Get product info
			ProductInfo product_info = new ProductInfo();
			// Uses LT_GetData, unlike the LT_GetInfo call in Configure. This record supplies the
			// reading counts and first and last reading times that Serialize writes when
			// HasReadings is true.
			if (DraveFenIO.LT_GetData(handle, ref product_info, SENSOR_SCALE.CELSIUS) != ERROR_CODES.SUCCESS) {
				DraveFenIO.LT_CloseIO(handle);
				return (ushort)ActiveX_Results.NO_INFO;
			}

			// A logger that holds no readings gives NO_READINGS, and nothing is written to the
			// document.
			if (product_info.NumOfReadings == 0) {
				DraveFenIO.LT_CloseIO(handle);
				return (ushort)ActiveX_Results.NO_READINGS;
			}
			try {
				// HasReadings is true here, so Serialize also adds the reading times, the
				// statistic element and an empty logfile element.
				if (Serialize(ref doc, product_info, (ushort)commport, true, 0) == false) {
					DraveFenIO.LT_CloseIO(handle);
					return (ushort)ActiveX_Results.SERIALIZE_ERROR;
				}
				List<Byte> allData = new List<byte>();
				// LT_WriteFileData fills allData with the raw log bytes. An empty list would give
				// an empty Base64 string.
				if (DraveFenIO.LT_WriteFileData(handle, ref allData) != ERROR_CODES.SUCCESS) {
					DraveFenIO.LT_CloseIO(handle);
					return (ushort)ActiveX_Results.SERIALIZE_ERROR;
				}
				// Reuses the logfile element when it can be found by id; otherwise a new one is
				// created. Its own logfile attribute receives the Base64 text.
				XmlElement LogBinElement = doc.GetElementById("logfile");
				if (LogBinElement == null) {
					LogBinElement = doc.CreateElement("logfile");
				}
				LogBinElement.SetAttribute("logfile", Convert.ToBase64String(allData.ToArray()));
				// AppendChild moves a node that is already in the tree, so a reused logfile
				// element ends up as the last child of comm.
				XmlNode docNode2 = masterElement.AppendChild(LogBinElement);
				masterElement.SetAttribute("configured", "0");
			} catch {
				DraveFenIO.LT_CloseIO(handle);
				return (ushort)ActiveX_Results.TRY_ERROR;
			}
			DraveFenIO.LT_CloseIO(handle);

			return 0;
		}

		/// <summary>
		/// Reads only the logger's settings into the document, without readings. Unlike Configure
		/// and Download, it takes the port index from its parameter. Because HasReadings is false,
		/// Serialize leaves out the reading times, the statistic element and the logfile element.
		/// </summary>
		[ComVisible(true)]
		public ushort GetConfigInfo(ushort index, XmlDocument doc) {
			if (doc == null) {
				return (ushort)ActiveX_Results.FILE_IS_NULL;
			}
			// The parameter is unsigned, so only the upper bound can reject it. An index equal to
			// the list's Count, such as 3 when Search returned 3, gives WRONG_INDEX.
			if (index < 0 || index >= this.m_InterfaceList.Count) {
				return (ushort)ActiveX_Results.WRONG_INDEX;
			}

			DraveFenHandle handle = DraveFenIO.LT_OpenAccess();
			if (handle == null) {
				return (ushort)ActiveX_Results.HANDLE_IS_NULL;
			}

			if (DraveFenIO.LT_AttachIO(handle, m_InterfaceList[index]) != ERROR_CODES.SUCCESS) {
				return (ushort)ActiveX_Results.INTERFACE_ERROR;
			}
			//Get interface info
			InterfaceInfo interf_info = new InterfaceInfo();
			if (DraveFenIO.LT_GetInterface(handle, ref interf_info) != ERROR_CODES.SUCCESS) {
				DraveFenIO.LT_CloseIO(handle);
				return (ushort)ActiveX_Results.INTERFACE_ERROR;
			}
			if (interf_info.StatusFlags.HasFlag(INTERFACE_STATUS.NONE)) {
				DraveFenIO.LT_CloseIO(handle);
				return (ushort)ActiveX_Results.NO_DRAVEFEN;
			}
			//Get product info
			ProductInfo product_info = new ProductInfo();
			if (DraveFenIO.LT_GetData(handle, ref product_info, SENSOR_SCALE.CELSIUS) != ERROR_CODES.SUCCESS) {
				DraveFenIO.LT_CloseIO(handle);
				return (ushort)ActiveX_Results.NO_INFO;
			}

			try {
				if (Serialize(ref doc, product_info, index, false, 0) == false) {
					DraveFenIO.LT_CloseIO(handle);
					return (ushort)ActiveX_Results.SERIALIZE_ERROR;
				}
			} catch {
				DraveFenIO.LT_CloseIO(handle);
				return (ushort)ActiveX_Results.TRY_ERROR;
			}
			DraveFenIO.LT_CloseIO(handle);

			return 0;
		}

		/// <summary>
		/// Failure codes returned to COM callers as ushort. Success is 0, which is not a member, so
		/// every member starts at 1.
		/// </summary>
		public enum ActiveX_Results : int {
			FILE_IS_NULL = 1,
			WRONG_INDEX = 2,
			HANDLE_IS_NULL = 3,
			SPEED_ERROR = 4,
			INTERFACE_ERROR = 5,
			NO_DRAVEFEN = 6,
			NO_INFO = 7,
			SERIALIZE_ERROR = 8,
			TRY_ERROR = 9,
			NO_READINGS = 10,
			TEMPPATH_ERROR = 11,
			FILESAVE_ERROR = 12,
			XMLAPPEND_ERROR = 13,
			WRONG_SERIALNUMBER = 14,
			DESERIALIZE_ERROR = 15,
			CONFIGURATION_ERROR = 16,
		}

		/*Serialize a productinfo object to given xml document*/
		public bool Serialize(ref XmlDocument DocXML, ProductInfo DraveFen, UInt16 Index, bool HasReadings, UInt16 Configured, bool isConfiguring = false) {
			XmlElement MasterElement = DocXML.GetElementById("comm");
			if (MasterElement == null) {
				MasterElement = DocXML.CreateElement("comm");
			}
			//Common element
			MasterElement.SetAttribute("index", DraveFen.TimeZone.ToString());
			if (isConfiguring) {
				MasterElement.SetAttribute("pcachinesettimezone", TimeZoneInfo.Local.Id);
			}
			// A set daylight flag is written as 2 and a clear flag as 1.
			MasterElement.SetAttribute("settimezone", (DraveFen.DeviceFlags.HasFlag(DEVICE_FLAGS.TIMEZONE_DAYLIGHT)) ? "2" : "1");
			MasterElement.SetAttribute("index", Index.ToString());
			MasterElement.SetAttribute("numofstarts", DraveFen.NumberOfStarts.ToString());
			// maxstarts is one more than the current start count. For example, 4 starts give
			// maxstarts 5.
			MasterElement.SetAttribute("maxstarts", (DraveFen.NumberOfStarts + 1).ToString());
			MasterElement.SetAttribute("remark", "");
			MasterElement.SetAttribute("locked", "0");
			MasterElement.SetAttribute("configured", "0");
			XmlElement Element;
			//Info element
			Element = DocXML.GetElementById("info");
			if (Element == null) {
				Element = DocXML.CreateElement("info");
			}

			Element.SetAttribute("model", ((int)DraveFen.DeviceModel).ToString());
			Element.SetAttribute("deviceflags", ((uint)DraveFen.DeviceFlags).ToString());
			Element.SetAttribute("numofstarts", DraveFen.NumberOfStarts.ToString());
			Element.SetAttribute("maxstarts", (DraveFen.NumberOfStarts + 1).ToString());
			// Battery is split into three bands: below 250 gives changebattery 0, 250 to 269 gives
			// 1, and 270 or more gives 2. For example, 260 falls in the middle band and writes 1.
			if (DraveFen.Battery < 250) {
				Element.SetAttribute("changebattery", "0");
			} else if (DraveFen.Battery < 270) {
				Element.SetAttribute("changebattery", "1");
			} else {
				Element.SetAttribute("changebattery", "2");
			}
			// readerhugger becomes true only when lease control is on and no starts remain.
			// hasnotstarted is always written as its opposite.
			bool readerhugger = false;
			if (DraveFen.DeviceFlags.HasFlag(DEVICE_FLAGS.LEASE_CONTROL)) {
				if (DraveFen.StartsRemaining == 0) {
					readerhugger = true;
				}
			}
			Element.SetAttribute("readerhugger", ((readerhugger) ? "1" : "0"));
			if (DraveFen.DeviceFlags.HasFlag(DEVICE_FLAGS.LOGGING_CURRENTLY)) {
				Element.SetAttribute("islogging", "1");
			} else {
				Element.SetAttribute("islogging", "0");
			}
			Element.SetAttribute("hasnotstarted", ((readerhugger) ? "0" : "1"));
			Element.SetAttribute("battery", DraveFen.Battery.ToString());
			Element.SetAttribute("batteryvoltage", DraveFen.BatteryVoltage.ToString());
			Element.SetAttribute("timezoneoffset", DraveFen.ClockOffset.ToString());
			Element.SetAttribute("daytimezoneoffset", DraveFen.TimeZone.ToString());
			Element.SetAttribute("startmethod", ((uint)DraveFen.StartMethod).ToString());
			Element.SetAttribute("startmethodsupport", ((uint)DraveFen.StartMethodSupported).ToString());
			Element.SetAttribute("numofstarts", DraveFen.NumberOfStarts.ToString());
			Element.SetAttribute("maxstartsonlogger", DraveFen.MaxStartsConfig.ToString());
			Element.SetAttribute("loggerleasemaxstart", DraveFen.StartsRemaining.ToString());
			// Times held in milliseconds are written as whole seconds using integer division, so
			// 1500 ms becomes 1. Deserialize multiplies these values by 1000 again.
			Element.SetAttribute("startdelaytimesec", (DraveFen.StartDelay / 1000).ToString());
			Element.SetAttribute("logintervalsec", (DraveFen.LogInterval / 1000).ToString());
			Element.SetAttribute("mininterval", (DraveFen.MinLogInterval / 1000).ToString());
			Element.SetAttribute("maxinterval", (DraveFen.MaxLogInterval / 1000).ToString());
			Element.SetAttribute("maxreadingperstart", DraveFen.MaxReadings.ToString());
			Element.SetAttribute("maxstopdelaytime", DraveFen.MaxStartDelay.ToString());
			Element.SetAttribute("startyear", DraveFen.NextStart.Year.ToString());
			Element.SetAttribute("startmonth", DraveFen.NextStart.Month.ToString());
			Element.SetAttribute("startday", DraveFen.NextStart.Day.ToString());
			Element.SetAttribute("starthour", DraveFen.NextStart.Hour.ToString());
			Element.SetAttribute("startminute", DraveFen.NextStart.Minute.ToString());
			Element.SetAttribute("startsecond", DraveFen.NextStart.Second.ToString());
			Element.SetAttribute("startmillisecond", DraveFen.NextStart.Millisecond.ToString());
			Element.SetAttribute("stoptimeyear", DraveFen.Finish.Year.ToString());
			Element.SetAttribute("stoptimemonth", DraveFen.Finish.Month.ToString());
			Element.SetAttribute("stoptimeday", DraveFen.Finish.Day.ToString());
			Element.SetAttribute("stoptimehour", DraveFen.Finish.Hour.ToString());
			Element.SetAttribute("stoptimeminute", DraveFen.Finish.Minute.ToString());
			Element.SetAttribute("stoptimesecond", DraveFen.Finish.Second.ToString());
			Element.SetAttribute("stoptimemillisecond", DraveFen.Finish.Millisecond.ToString());
			Element.SetAttribute("numofreadingperstart", DraveFen.NumReadingsConfig.ToString());
			Element.SetAttribute("channelnamelength", DraveFen.MaxChannelInfo.ToString());
			Element.SetAttribute("passwordlength", DraveFen.MaxPassword.ToString());
			Element.SetAttribute("trackpointname", DraveFen.MaxUserInfo.ToString());
			Element.SetAttribute("channelnumber", DraveFen.ChannelID.ToString());
			// When ChannelInfo is empty, the logger serial is written in its full-length form.
			// Configure later compares this attribute with the logger's SerialNumber.
			if (DraveFen.ChannelInfo == string.Empty) {
				Element.SetAttribute("channelserial", GetFullLengthLoggerSerialNo(DraveFen.SerialNumber));
			} else {
				Element.SetAttribute("channelserial", DraveFen.ChannelInfo);
			}
			Element.SetAttribute("devicetype", DraveFen.DeviceType.ToString("X"));
			Element.SetAttribute("cursoraddress", DraveFen.UserInfo);
			Element.SetAttribute("version", DraveFen.Version);
			Element.SetAttribute("maxsensornumber", DraveFen.MaxNumberSensors.ToString());
			Element.SetAttribute("number_sensor_struct", DraveFen.NumSensorStructs.ToString());
			// The first and last reading times are written only when readings exist. The first
			// reading is written twice under two attribute prefixes with the same values.
			if (HasReadings) {
				Element.SetAttribute("firstreadingyear", DraveFen.FirstReading.Year.ToString());
				Element.SetAttribute("firstreadingmonth", DraveFen.FirstReading.Month.ToString());
				Element.SetAttribute("firstreadingday", DraveFen.FirstReading.Day.ToString());
				Element.SetAttribute("firstreadinghour", DraveFen.FirstReading.Hour.ToString());
				Element.SetAttribute("firstreadingminute", DraveFen.FirstReading.Minute.ToString());
				Element.SetAttribute("firstreadingsecond", DraveFen.FirstReading.Second.ToString());
				Element.SetAttribute("firstreadingmillisecond", DraveFen.FirstReading.Millisecond.ToString());
				Element.SetAttribute("firstreadingeufyear", DraveFen.FirstReading.Year.ToString());
				Element.SetAttribute("firstreadingeufmonth", DraveFen.FirstReading.Month.ToString());
				Element.SetAttribute("firstreadingeufday", DraveFen.FirstReading.Day.ToString());
				Element.SetAttribute("firstreadingeufhour", DraveFen.FirstReading.Hour.ToString());
				Element.SetAttribute("firstreadingeufminute", DraveFen.FirstReading.Minute.ToString());
				Element.SetAttribute("firstreadingeufsecond", DraveFen.FirstReading.Second.ToString());
				Element.SetAttribute("firstreadingeufmillisecond", DraveFen.FirstReading.Millisecond.ToString());
				Element.SetAttribute("lastreadingyear", DraveFen.LastReading.Year.ToString());
				Element.SetAttribute("lastreadingmonth", DraveFen.LastReading.Month.ToString());
				Element.SetAttribute("lastreadingday", DraveFen.LastReading.Day.ToString());
				Element.SetAttribute("lastreadinghour", DraveFen.LastReading.Hour.ToString());
				Element.SetAttribute("lastreadingminute", DraveFen.LastReading.Minute.ToString());
				Element.SetAttribute("lastreadingsecond", DraveFen.LastReading.Second.ToString());
				Element.SetAttribute("lastreadingmillisecond", DraveFen.LastReading.Millisecond.ToString());
			}
			Element.SetAttribute("readingflag", DraveFen.ReadingsFlag.ToString());
			Element.SetAttribute("prestartreadingnumber", DraveFen.NumPrestartReadings.ToString());
			Element.SetAttribute("startedreadingnumber", DraveFen.NumStartedReadings.ToString());
			Element.SetAttribute("totalreadingnumber", DraveFen.NumOfReadings.ToString());
			Element.SetAttribute("number_reading_struct", DraveFen.NumReadingStructs.ToString());
			Element.SetAttribute("datadownloadyear", DraveFen.Downloaded.Year.ToString());
			Element.SetAttribute("datadownloadmonth", DraveFen.Downloaded.Month.ToString());
			Element.SetAttribute("datadownloadday", DraveFen.Downloaded.Day.ToString());
			Element.SetAttribute("datadownloadhour", DraveFen.Downloaded.Hour.ToString());
			Element.SetAttribute("datadownloadminute", DraveFen.Downloaded.Minute.ToString());
			Element.SetAttribute("datadownloadsecond", DraveFen.Downloaded.Second.ToString());
			Element.SetAttribute("datadownloadmillisecond", DraveFen.Downloaded.Millisecond.ToString());
			Element.SetAttribute("datadownloadzonearea", DraveFen.DownloadedTimeZone.ToString());
			Element.SetAttribute("pcmachinezonearea", TimeZoneInfo.Local.Id);
			Element.SetAttribute("durationlimit", DraveFen.DurationLimit.ToString());
			Element.SetAttribute("maximumdurationlimit", DraveFen.MaxDurationLimit.ToString());
			Element.SetAttribute("maximumstartdelay", DraveFen.MaxStartDelay.ToString());
			Element.SetAttribute("dayremainlife", DraveFen.DaysRemainLife.ToString());
			Element.SetAttribute("dacontrolflag", ((ushort)DraveFen.DAControl).ToString());
			Element.SetAttribute("extraflags", ((uint)DraveFen.ExtraFlags).ToString());
			Element.SetAttribute("clockoffsetdisplay", DraveFen.DisplayClockOffset.ToString());
			Element.SetAttribute("codepage", DraveFen.CodePage.ToString());

			XmlNode Appendix = MasterElement.AppendChild(Element);
			if (HasReadings) {
				//General Statistics
				Element = DocXML.GetElementById("statistic");
				if (Element == null) {
					Element = DocXML.CreateElement("statistic");
				}
				// Both times are shifted by DownloadedTimeZone, read as minutes, before
				// formatting. The format's hh is the 12-hour clock.
				Element.SetAttribute("firstreading", DraveFen.FirstReading.AddMinutes(DraveFen.DownloadedTimeZone).ToString("dd-MM-yyyy hh:mm:ss"));
				Element.SetAttribute("lastreading", DraveFen.LastReading.AddMinutes(DraveFen.DownloadedTimeZone).ToString("dd-MM-yyyy hh:mm:ss"));
				string high = "false";
				string low = "false";
				// An alarm counts as raised when any sensor's first statistics entry has a high or
				// low alarm event. Sensors without statistics are skipped.
				foreach (ProductSensor sensor in DraveFen.Sensors) {
					if (sensor.Statistics.Count > 0) {
						if (sensor.Statistics[0].HighAlarmEventsCount > 0) {
							high = "true";
						}
						if (sensor.Statistics[0].LowAlarmEventsCount > 0) {
							low = "true";
						}
					}
				}
				Element.SetAttribute("isactsensoralarmhigh", high);
				Element.SetAttribute("isactsensoralarmlow", low);
				MasterElement.AppendChild(Element);
			}
			//Alert
			for (int alert_index = 0; alert_index < 3; alert_index++) {
				string element_id = string.Format("aletcontrol{0}", alert_index);
				Element = DocXML.GetElementById(element_id);
				if (Element == null) {
					// The fallback name contains slashes and colons, which are not allowed in XML
					// names, so XmlConvert.EncodeName escapes them before CreateElement.
					element_id = string.Format("/{0}:aletcontrol{0}/:/g", alert_index);
					Element = DocXML.CreateElement(XmlConvert.EncodeName(element_id));
				}
				Element.SetAttribute("index", alert_index.ToString());
				Element.SetAttribute("control", ((byte)DraveFen.AlertControl[alert_index]).ToString());
				Element.SetAttribute("delay", DraveFen.AlertDelay[alert_index].ToString());
				// Thresholds are stored as the value times 10000, so 25.5 is written as 255000.
				// Deserialize divides by 10000 to restore the value.
				Element.SetAttribute("threshold", (DraveFen.AlertThreshold[alert_index] * 10000).ToString());
				XmlNode alert_appendix = MasterElement.AppendChild(Element);
			}

			//Sensors
			for (int sensor_index = 0; sensor_index < (int)DraveFen.NumSensorStructs; sensor_index++) {
				string element_id = string.Format("sensor{0}", sensor_index);
				Element = DocXML.GetElementById(element_id);
				if (Element == null) {
					element_id = string.Format("/{0}:sensor{0}/:/g", sensor_index);
					Element = DocXML.CreateElement(XmlConvert.EncodeName(element_id));
				}
				Element.SetAttribute("index", sensor_index.ToString());
				Element.SetAttribute("units", ((uint)DraveFen.Sensors[sensor_index].MeasurementUnits).ToString());
				Element.SetAttribute("maxnonconsecalertdelay", DraveFen.Sensors[sensor_index].MaxNonConsecAlertDelay.ToString());
				Element.SetAttribute("maxconsecalertdelay", DraveFen.Sensors[sensor_index].MaxConsecAlertDelay.ToString());
				Element.SetAttribute("sensortype", DraveFen.Sensors[sensor_index].DeviceType.ToString());
				Element.SetAttribute("consecalertdelay", DraveFen.Sensors[sensor_index].ConsecutiveAlertDelay.ToString());
				Element.SetAttribute("nonconsecalertdelay", DraveFen.Sensors[sensor_index].NonConsecutiveAlertDelay.ToString());
				Element.SetAttribute("deviceflags", ((uint)DraveFen.Sensors[sensor_index].SensorFlags).ToString());
				Element.SetAttribute("numofdecimalpoints", DraveFen.Sensors[sensor_index].NumDecimalPoints.ToString());
				// Rated, limit and alarm bounds use the same ×10000 scaling as the alert
				// thresholds. Only the alarm bounds are read back by Deserialize.
				Element.SetAttribute("upperrated", (DraveFen.Sensors[sensor_index].UpperRated * 10000).ToString());
				Element.SetAttribute("upperlimit", (DraveFen.Sensors[sensor_index].UpperLimit * 10000).ToString());
				Element.SetAttribute("upperalarm", (DraveFen.Sensors[sensor_index].UpperAlert * 10000).ToString());
				Element.SetAttribute("lowerrated", (DraveFen.Sensors[sensor_index].LowerRated * 10000).ToString());
				Element.SetAttribute("lowerlimit", (DraveFen.Sensors[sensor_index].LowerLimit * 10000).ToString());
				Element.SetAttribute("loweralarm", (DraveFen.Sensors[sensor_index].LowerAlert * 10000).ToString());
				XmlNode sensor_appendix = MasterElement.AppendChild(Element);
			}

			MasterElement.SetAttribute("remark", "");
			MasterElement.SetAttribute("locked", "0");

			//logfile Element will only be available of there is persists readings in the logger.
			if (HasReadings) {
				Element = DocXML.GetElementById("logfile");
				if (Element == null) {
					Element = DocXML.CreateElement("logfile");
				}
				XmlNode LogBinElement2 = MasterElement.AppendChild(Element);
			}

			// An XmlDocument accepts only one root element, so appending a newly created comm to a
			// document that already has a root throws. The callers report that exception as
			// TRY_ERROR.
			XmlNode docNode = DocXML.AppendChild(MasterElement);
			return true;
		}

		/*Deserialize a xml document to given productinfo object*/
		public bool Deserialize(XmlDocument DocXML, ref ProductInfo DraveFen) {
			// Any missing attribute or unparsable number lands in the catch and returns false.
			// Fields assigned before the failure stay changed in DraveFen, but Configure only
			// writes to the logger when this returns true.
			try {
				/*Comm Element*/
				XmlElement MasterElement = DocXML.GetElementById("comm");
				// GetAttribute returns an empty string for a missing attribute, and the Convert
				// calls throw on an empty string. Every info attribute read below is therefore
				// required.
				XmlElement Element = DocXML.GetElementById("info");
				DraveFen.UserInfo = Element.GetAttribute("cursoraddress");
				DraveFen.NumReadingsConfig = Convert.ToUInt32(Element.GetAttribute("numofreadingperstart"));
				// Seconds from the document are turned back into the milliseconds the record
				// holds. For example, 60 becomes 60000.
				DraveFen.LogInterval = Convert.ToUInt32(Element.GetAttribute("logintervalsec")) * 1000; //Seconds
				DraveFen.DAControl = (DACONTROL_FLAGS)Convert.ToUInt16(Element.GetAttribute("dacontrolflag"));
				DraveFen.StartMethod = (START_METHOD)Convert.ToUInt16(Element.GetAttribute("startmethod"));
				DraveFen.StartDelay = Convert.ToUInt32(Element.GetAttribute("startdelaytimesec")) * 1000;//Seconds
				DraveFen.ExtraFlags = (EXTRA_FLAGS)Convert.ToUInt32(Element.GetAttribute("extraflags"));
				DraveFen.DeviceFlags = (DEVICE_FLAGS)Convert.ToUInt16(Element.GetAttribute("deviceflags"));
				DraveFen.NextStart = new DateTime(
					Convert.ToInt32(Element.GetAttribute("startyear")),
					Convert.ToInt32(Element.GetAttribute("startmonth")),
					Convert.ToInt32(Element.GetAttribute("startday")),
					Convert.ToInt32(Element.GetAttribute("starthour")),
					Convert.ToInt32(Element.GetAttribute("startminute")),
					Convert.ToInt32(Element.GetAttribute("startsecond")),
					Convert.ToInt32(Element.GetAttribute("startmillisecond"))
				);
				DraveFen.CodePage = Convert.ToUInt32(Element.GetAttribute("codepage"));
				// The four reading counters are all set to zero, so the record handed to
				// LT_SetInfo carries no reading counts.
				DraveFen.NumStartedReadings = DraveFen.NumPrestartReadings = DraveFen.NumOfReadings = DraveFen.NumReadingStructs = 0;

				/*Alert Element*/
				for (int alert_index = 0; alert_index < 3; alert_index++) {
					string element_id = string.Format("aletcontrol{0}", alert_index);
					Element = DocXML.GetElementById(element_id);
					if (Element != null) {
						DraveFen.AlertControl[alert_index] = (ALERT_CONTROL)Convert.ToByte(Element.GetAttribute("control"));
						DraveFen.AlertDelay[alert_index] = Convert.ToUInt16(Element.GetAttribute("delay"));
						DraveFen.AlertThreshold[alert_index] = Convert.ToDouble(Element.GetAttribute("threshold")) / 10000;
					}
				}

				/*Sensor Element*/
				for (int sensor_index = 0; sensor_index < (int)DraveFen.MaxNumberSensors; sensor_index++) {
					string element_id = string.Format("sensor{0}", sensor_index);
					Element = DocXML.GetElementById(element_id);
					if (Element != null) {
						// Divides by 10000 to undo the scaling in Serialize, so 255000 becomes
						// 25.5.
						DraveFen.Sensors[sensor_index].UpperAlert = Convert.ToDouble(Element.GetAttribute("upperalarm")) / 10000;
						DraveFen.Sensors[sensor_index].LowerAlert = Convert.ToDouble(Element.GetAttribute("loweralarm")) / 10000;
						DraveFen.Sensors[sensor_index].NonConsecutiveAlertDelay = Convert.ToUInt16(Element.GetAttribute("nonconsecalertdelay"));
						DraveFen.Sensors[sensor_index].ConsecutiveAlertDelay = Convert.ToUInt16(Element.GetAttribute("consecalertdelay"));
						DraveFen.Sensors[sensor_index].SensorFlags = (SENSOR_FLAGS)Convert.ToUInt16(Element.GetAttribute("deviceflags"));
						DraveFen.Sensors[sensor_index].MeasurementUnits = (SENSOR_SCALE)Convert.ToUInt16(Element.GetAttribute("units"));
					}
				}
			} catch {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the input unchanged when it is null, empty, or does not start with a letter.
		/// Otherwise it appends two check characters, and the input must then be at least 10
		/// characters long.
		/// </summary>
		public static string GetFullLengthLoggerSerialNo(string loggerSerialNo) {
			// Converts a 10 character logger serial number to 12 characters with the two checksum digits appended.
			if (string.IsNullOrEmpty(loggerSerialNo) || !char.IsLetter(loggerSerialNo[0])) {
				return loggerSerialNo;
			}

			var ret = loggerSerialNo;
			long checksum = 0;
			// Each character is weighted by its position from 1, after subtracting 48, the code of
			// '0'. Letters add more; 'A' counts as 17.
			for (int i = 0; i < 10; i++) {
				int c = loggerSerialNo[i];
				c -= 48;
				checksum += c * (i + 1);
			}

			// A remainder from 0 to 9 maps to '0' to '9' by adding 48, and 10 to 35 maps to 'A' to
			// 'Z' by adding 55. For example, "A000000000" sums to 17, which gives 'H'.
			long rem = checksum % 36;
			if (rem < 10) {
				rem += 48;
			} else {
				rem += 55;
			}

			var digit1 = (char)rem;
			ret += digit1;
			checksum = 0;
			// The second check character covers the first eleven characters, including the first
			// check character. Continuing the example: 17 + 24 × 11 = 281, and 281 % 36 = 29,
			// which gives 'T', producing "A000000000HT".
			for (int i = 0; i < 11; i++) {
				int c = ret[i];
				c -= 48;
				checksum += c * (i + 1);
			}

			rem = checksum % 36;
			if (rem < 10) {
				rem += 48;
			} else {
				rem += 55;
			}

			var digit2 = (char)rem;
			ret += digit2;

			return ret;
		}
	}
}
