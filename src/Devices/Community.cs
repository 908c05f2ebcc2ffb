using System;

namespace Devices
{
	#region class UserSession
	/// <summary>
	/// One shared session for the process. The private constructor stops other code from creating a
	/// second instance.
	/// </summary>
	internal sealed class UserSession
	{
		#region member declarations
		private Int32 _IUserID;
		private global::DraveFen.SDK.DraveFenIO.SIGNATURE_FLAGS _Signature;
		private global::DraveFen.SDK.DraveFenIO.AUTHORITY_FLAGS _Authority;
		private Boolean _LoggedOn;
		private Boolean _RequiredLogOn;
		#endregion

		#region CTORS
		// Private Ctor as part of Singleton pattern
		private UserSession()
		{
			// A new session starts as user 0, with no signature or authority flags, not logged on
			// and no log-on required.
			this.UserID = 0;
			this.SignatureFlags = DraveFen.SDK.DraveFenIO.SIGNATURE_FLAGS.NONE;
			this.Authority = DraveFen.SDK.DraveFenIO.AUTHORITY_FLAGS.NONE;
			this.LoggedOn = false;
			this.RequiredLogOn = false;
		}
		#endregion


		#region Singleton Pattern

		/// <summary>
		/// Created once, when the type is first initialized. Every read of Instance returns this
		/// same object, so a change made through one caller is seen by all.
		/// </summary>
		private static readonly UserSession _Instance = new UserSession();

		#endregion

		#region properties
		internal Int32 UserID { get { return this._IUserID; } set { this._IUserID = value; } }
		internal global::DraveFen.SDK.DraveFenIO.SIGNATURE_FLAGS SignatureFlags { get { return this._Signature; } set { this._Signature = value; } }
		internal global::DraveFen.SDK.DraveFenIO.AUTHORITY_FLAGS Authority { get { return this._Authority; } set { this._Authority = value; } }
		/// <summary>
		/// These setters do no checks. LoggedOn and RequiredLogOn can be set independently of each
		/// other and of UserID.
		/// </summary>
		internal Boolean LoggedOn { get { return this._LoggedOn; } set { this._LoggedOn = value; } }
		internal Boolean RequiredLogOn { get { return this._RequiredLogOn; } set { this._RequiredLogOn = value; } }

		// Property is part of the Singleton pattern
		internal static UserSession Instance
		{
			get
			{
				return UserSession._Instance;
			}
		}
		#endregion
	}
	#endregion

}

namespace DraveFen.SDK.DraveFenIO
{
	#region class BaseObject
	/// <summary>
	/// Base Class For All DraveFenIO Objects
	/// </summary>
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	[global::System.ComponentModel.Browsable(false)]
	public abstract class BaseObject
	{
		/// <summary>
		/// Holds the last reported error. Nothing in this class resets it between operations.
		/// </summary>
		private ERROR_CODES _ErrorCode;
		private String _ErrorDetails;
		/// <summary>
		/// Both flags start as false for every derived object.
		/// </summary>
		private Boolean _IgnoreUserExit = false;
		private Boolean _IsFeedback = false;
		/// <summary>
		/// Last In Memory Communication Feedback From The DravefenIO Mod
		/// </summary>
		public FeedBack Feedback;	// Error handling for returned object from DraveFenIO Time Stamp  module

		// Property
		/// <summary>
		/// The Error Code Equivalent Of The Last Exception
		/// </summary>
		public ERROR_CODES ErrorCode
		{
			get { return this._ErrorCode; }
			set { this._ErrorCode = value; }
		}

		/// <summary>
		/// String Representation Of The Last Exception
		/// </summary>
		public String ErrorDetails
		{
			get { return this._ErrorDetails; }
			set { this._ErrorDetails = value; }
		}

		/// <summary>
		/// Set to true to ignore user exit from confirmation dialog boxes
		/// </summary>
		public Boolean IgnoreUserExit 
		{
			get { return _IgnoreUserExit; }
			set { _IgnoreUserExit = value; }
		}

		/// <summary>
		/// Set to true to force internal use of the communication structures, not for use by the DraveFenIO library consumer
		/// </summary>
		public Boolean IsFeedback
		{
			get { return _IsFeedback; }
			set { _IsFeedback = value; }
		}
	}

	#endregion

}
