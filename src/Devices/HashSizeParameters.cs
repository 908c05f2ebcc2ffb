using System;
using System.Text;
using System.Globalization;

namespace Devices
{
	#region class HashSizeParameters
	/// <summary>
	/// Key size is fixed to one of three values when the object is built.
	/// </summary>
	internal class HashSizeParameters : global::DraveFen.SDK.DraveFenIO.HashAlgorithmParameters
	{
		private Int32 _keySize;

		#region ctors
		/// <summary>
		/// Creates an instance using the specified key size.
		/// </summary>
		/// <param name="keySize">The key size, 8, 16 or 32.</param>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.ComponentModel.Browsable(false)]
		public HashSizeParameters(Int32 keySize)
			: base() 
		{
			// Assigns through KeySize, so the constructor throws on an invalid size too.
			this.KeySize = keySize;
		}
		#endregion
		
		#region properties
		/// <summary>
		/// Gets or sets the key size, must be 8, 16 or 32.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.ComponentModel.Browsable(false)]
		public Int32 KeySize
		{
			get { return this._keySize; }
			set
			{
				// Only 8, 16 or 32 are accepted. Any other value throws
				// ArgumentOutOfRangeException and leaves the previous size in place.
				switch (value)
				{
					case 8:
					case 16:
					case 32:
						this._keySize = value;
						break;

					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		/// <summary>
		/// Returns a text description of these parameters.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.ComponentModel.Browsable(false)]
		public override string ToString()
		{
			return String.Format(
				CultureInfo.InvariantCulture,
				ResourceStrings.GetString(159),
				GetType().Name, KeySize);
		}
		#endregion		

		#region private methods
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.ComponentModel.Browsable(false)]
		internal static HashSizeParameters FromStatus(PortStatus status)
		{
			// Closed maps to 8, Opening to 16 and Open to 32. Any other status returns null, so
			// callers must check the result.
			HashSizeParameters result = null;
			switch (status)
			{
				case PortStatus.Closed:
					result = new HashSizeParameters(8);
					break;

				case PortStatus.Opening:
					result = new HashSizeParameters(16);
					break;

				case PortStatus.Open:
					result = new HashSizeParameters(32);
					break;
			}

			return result;
		}
		#endregion
	}
	#endregion

}
