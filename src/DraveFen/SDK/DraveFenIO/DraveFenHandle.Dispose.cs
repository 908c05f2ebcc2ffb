/*
 * Writes request bytes to the device over the handle's channel, and releases the channel and poll
 * timer through the standard dispose pattern.
 */
using System;
using System.Collections.Generic;
using Devices;

namespace DraveFen.SDK.DraveFenIO
{
	/// <summary>
	/// Contains all methods and objects related to a single DraveFen.
	/// </summary>
	public partial class DraveFenHandle : BaseObject, IDisposable
	{
        internal ERROR_CODES SendRequest(uint bytesToSend, List<byte> data)
        {
            try
            {
                // The write result is stored in ErrorCode and also returned; an exception skips
                // this step and leaves ErrorCode unchanged.
                ErrorCode = Device.WriteBytesAt(Channel, data, bytesToSend);
                return ErrorCode;
            }
            catch
            {
                return ERROR_CODES.FAILURE;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        protected virtual void Dispose(bool disposing)
        {
            // Once Disposed is set, any further call does nothing.
            if (!Disposed)
            {
                if (disposing)
                {
                    if (Channel != null)
                    {
                        Channel.Dispose();
                    }

                    if (PollTimer != null)
                    {
                        PollTimer.Dispose();
                    }
                }

                Disposed = true;
            }
        }

        ~DraveFenHandle()
        {
            // Passing false skips Channel and PollTimer, so a finalizer run only marks the handle
            // disposed.
            Dispose(false);
        }
	}
}
