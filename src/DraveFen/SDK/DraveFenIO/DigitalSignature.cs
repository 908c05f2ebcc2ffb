namespace DraveFen.SDK.DraveFenIO
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A signature for audit entries.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class DigitalSignature
    {

        private SIGNATURE_FLAGS signatureflags;
        private uint userid;
        private DateTime timestamp;
        private int timezone;
        private string username;
        private string fullname;
        private string description;
        private string email;
        private string issuer;
        private string signature;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public DigitalSignature()
		{
            // All strings start empty rather than null and the timestamp at DateTime.MinValue.
            signatureflags = SIGNATURE_FLAGS.NONE;
            userid = 0;
            timestamp = DateTime.MinValue;
            timezone = 0;
            username = "";
            fullname = "";
            description = "";
            email = "";
            issuer = "";
            signature = "";
		}

        /// <summary>
        /// Describes the signature.
        /// </summary>
        public SIGNATURE_FLAGS SignatureFlags
        {
            set { signatureflags = value; }
            get { return signatureflags; }
        }



        /// <summary>
        /// Numerical Identifier of the signer.
        /// </summary>
        public uint UserID
        {
            set { userid = value; }
            get { return userid; }
        }


        /// <summary>
        /// UTC time stamp on the signature.
        /// </summary>
        public DateTime TimeStamp
        {
            // The summary says UTC; TimeZone is kept apart so that local time can be rebuilt.
            set { timestamp = value; }
            get { return timestamp; }
        }


        /// <summary>
        /// Timezone for the timestamp.
        /// </summary>
        public int TimeZone
        {
            set { timezone = value; }
            get { return timezone; }
        }

        /// <summary>
        /// User Name of the signature person.
        /// </summary>
        public string UserName
        {
            set { username = value; }
            get { return username; }
        }


        /// <summary>
        /// The full name of the signer.
        /// </summary>
        public string FullName
        {
            set { fullname = value; }
            get { return fullname; }
        }
        
        /// <summary>
        /// Description of the computer on which the data was signed.
        /// </summary>
        public string Description
        {
            set { description = value; }
            get { return description; }
        }


        /// <summary>
        /// Email address of the signer.
        /// </summary>
        public string Email
        {
            set { email = value; }
            get { return email; }
        }

        /// <summary>
        /// String identifying who signed the signature.
        /// </summary>
        public string Issuer
        {
            set { issuer = value; }
            get { return issuer; }
        }

        /// <summary>
        /// Base64 encoded digital signature.
        /// </summary>
        public string Signature
        {
            // Kept as text; the Base64 is not decoded or checked here.
            set { signature = value; }
            get { return signature; }
        }



    }





}
