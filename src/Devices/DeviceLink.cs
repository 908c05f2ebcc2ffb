/*
 * Presents a device reached through a handle and port number as a serial device. Each request is
 * built by CommandBuilder, sent with Transfer under a command number, and read back from the
 * connection's response. Connect parses interface info from the reply, and ReadData returns a copy
 * of the reply. SetSpeed checks the reply header, then records the current and previous speed, and
 * may start a one-shot timer whose handler swaps them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DraveFen.SDK.DraveFenIO;
using System.IO.Ports;
using System.Security;
using System.Security.Permissions;
using System.Management;
using System.Windows.Forms;
using System.Xml.Serialization;
using FTD2XX_NET;
using System.Timers;

namespace Devices
{
	class DeviceLink : SerialDeviceBase, IDisposable
	{
		DraveFen.SDK.DraveFenIO.DraveFenHandle comsHandle;
		uint portNumber;

		internal DeviceLink(DraveFen.SDK.DraveFenIO.DraveFenHandle handle, uint port)
		{
			ComsHandle = handle;
			PortNumber = port;

			ResetState();
		}

		#region Properties

		internal DraveFen.SDK.DraveFenIO.DraveFenHandle ComsHandle
		{
			get { return comsHandle; }
			set { comsHandle = value; }
		}

		internal uint PortNumber
		{
			get { return portNumber; }
			set { portNumber = value; }
		}

		#endregion Properties

		#region Methods

		internal override void Open(bool force = false)
		{
			// Opening only clears the last error to Alarm0 and stamps PortOpened with the local
			// time; the handle is not touched.
			LastCommError = AlarmCode.Alarm0;
			PortOpened = DateTime.Now;
		}

		#region Destructors

		//DESTRUCTORS
		~DeviceLink() { DisposeCore(false); }
		public override void Dispose() { DisposeCore(true); GC.SuppressFinalize(this); }

		/// <summary>
		/// The finalizer passes false and Dispose passes true; the Disposed flag makes a second
		/// call return at once.
		/// </summary>
		protected override void DisposeCore(bool disposing)
		{
			if (Disposed) return;

			Disposed = true;
		}

		#endregion Destructors

		internal override void Close()
		{
		}

		internal override void ForceClose()
		{
		}

		internal override int Connect(
			DraveFen.SDK.DraveFenIO.InterfaceInfo interfaceInfo,
			UInt16 dataType = 2)
		{
			DeviceConnection MData = CommandBuilder.BuildSetLedMode(LEDMode);

			try
			{
				Transfer(MData, /*DataType*/dataType, /*Command*/15, /*CommandModifier*/0);
				// Any code other than Alarm0 returns 1 without parsing; 0 is returned only after
				// ParseInterfaceInfo runs.
				if (LastCommError != AlarmCode.Alarm0)
				{
					ReportError(MData);
					MData.Dispose();

					return 1;
				}

				responseData = MData.response;
				ParseInterfaceInfo(interfaceInfo, MData);

				MData.Dispose();
			}
			catch
			{
				// Any exception maps to Alarm1 and returns 1; MData is disposed on this path as on
				// the others.
				LastCommError = AlarmCode.Alarm1;
				MData.Dispose();

				return 1;
			}

			return 0;
		}

		internal override byte[] ReadData(byte alarm = 0, UInt16 dataType = 2)
		{
			DeviceConnection MData = CommandBuilder.BuildReadStatus (alarm);
			Transfer (MData,		/*DataType (UInt16)*/	dataType,		/*Command*/			23,				System.Convert.ToByte ('k'));

			// The reply is copied into a new array before MData is disposed, so the caller gets
			// bytes that outlive the connection.
			List<byte> check = new List<byte>(MData.response.Count);
			check.AddRange(MData.response);
			MData.Dispose();
			return check.ToArray();
		}

		internal override bool IsConnectable()
		{
			return true;
		}

		internal override bool IsOpen()
		{
			return true;
		}

		internal override List<byte> ExchangeFrame (
			DeviceConnection connection,
			UInt32 command,
			UInt16 dataType, byte modifier = 0)
		{
			Transfer (connection, dataType, command, modifier);
			// Returns the connection's own response list, not a copy; the caller still owns and
			// disposes the connection.
			return connection.response;
		}

		internal override void Transfer(DeviceConnection connection,
			UInt16 dataType, UInt32 command = 0, byte modifier = 0)
		{
		}

		internal override AlarmCode SetSpeed(DraveFen.SDK.DraveFenIO.INTERFACE_SPEED speed , byte baudCode = 0 , byte resetDelay = 0 )
		{	
			// A baudCode of zero means derive it from speed; any nonzero value is sent as given.
			if (baudCode == 0)
			{
				baudCode = GetBaudCode (speed );
			}

			DeviceConnection msg = CommandBuilder.BuildSetSpeed (baudCode,
				resetDelay );
			
			
			Transfer (
				msg , 
				2, //DataType = 2
				12, // Command = 12
				0 );
			
			
			List<byte> check = new List<byte>( msg.response.Count );
			check.AddRange( msg.response );
			msg.Dispose();
			
			// The reply must begin with the bytes 0x5A, 0x77, 0x07; any other header reports
			// Alarm14 and leaves both speeds and the speed reset timer as they were.
			if (check.Count < 3 || check [0] != DeviceConnection.FrameStart || check [1] != 0x77 || check [2] != 0x07)
				return	AlarmCode.Alarm14;
			
			// Speeds change only after the header check passes.
			PreviousSpeed = CurrentSpeed;								//remember previous speed
			CurrentSpeed = (int) speed;	//update speed to what is to be set
			
			
			if (resetDelay != 0)
			{
				// resetDelay counts half-second units: 4 gives 2000 ms; the largest byte, 255,
				// gives 127.5 s.
				ResetSpeed = DateTime.Now.AddMilliseconds( resetDelay * 500 );
				
				System.Timers.Timer timer = new System.Timers.Timer( resetDelay * 500 );
				timer.Elapsed += new ElapsedEventHandler( OnResetElapsed );
				timer.AutoReset = false;
				timer.Enabled = true;
			}
			else
			{
				// DateTime.MinValue marks that no reset is pending.
				ResetSpeed = DateTime.MinValue;
			}
			
			return	AlarmCode.Alarm0;
			
		}
		
		internal void OnResetElapsed ( Object sender  , EventArgs e  )
		{
			// Without a SynchronizingObject, Elapsed runs on a thread pool thread; once disposed,
			// the speeds stay as they are.
			if (Disposed) return;
	
			
			
			// swap the speeds
			int tempSpeed = CurrentSpeed;
			int prevSpeed = PreviousSpeed;

			
			// Swapping rather than only restoring: current 3 and previous 1 become current 1 and
			// previous 3.
			CurrentSpeed =	prevSpeed;
			PreviousSpeed =	tempSpeed;
		}
		#endregion Methods
	}
}
