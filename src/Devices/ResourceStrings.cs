using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;

namespace Devices
{
    #region class ResourceStrings
    internal class ResourceStrings
    {
		internal static readonly byte[] stringBlob;

        static ResourceStrings()
        {
            if (stringBlob == null)
            {
                string res_name = "TG9nVGFnSU8zMCQ=";
                byte[] bytes = Convert.FromBase64String(res_name);
                res_name = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(res_name);
                stringBlob = StringBlobDecoder.Decode(97L, s);
            }
        }

		/// <summary>
		/// Each entry starts with a length prefix. A top bit of 0 means a one-byte length; bits 10
		/// mean two bytes (14-bit length); bits 11 mean four bytes (30-bit length). For example,
		/// 0x81 0x02 gives 258 bytes of UTF-16 text.
		/// </summary>
		internal static string GetString(int offset)
		{
			int length = 0;
			if ((stringBlob[offset] & 0x80) == 0)
			{
				length = stringBlob[offset];
				offset += 1;
			}
			else if ((stringBlob[offset] & 0x40) == 0)
			{
				length = ((stringBlob[offset] & 0x7f) << 8) +
							stringBlob[offset + 1];
				offset += 2;
			}//end if
			else
			{
				length = ((stringBlob[offset] & 0x3f) << 24) +
							(stringBlob[offset + 1] << 16) +
							(stringBlob[offset + 2] << 8) +
							stringBlob[offset + 3];
				offset += 4;
			}//end else

			if (length < 1)
				return String.Empty;
			
			string result = Encoding.Unicode.GetString(stringBlob, offset, length);

			// Interned, so repeated lookups share one instance.
			return String.Intern(result);
		}//end method
	}//end class
	#endregion
}
