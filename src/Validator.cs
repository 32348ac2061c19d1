using System;
using System.Management; 

namespace FileStat
{
	public class Validator
	{
		static public string strLicenseKey;
		static public string strSystemUUID;

        static Validator()
		{
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_ComputerSystemProduct"); 
            
            // If several rows come back, the last UUID wins; with none, strSystemUUID stays null.
            foreach (ManagementObject queryObj in searcher.Get()) 
            {
                strSystemUUID = (string)queryObj["UUID"];
            }
		}

		/// <summary>
		/// Gets the UUID of the computer
		/// </summary>
		static public string SystemUUID
		{
			get
			{
				return strSystemUUID;
			}
		}

		/// <summary>
		/// Gets the system key for registration (as a string)
		/// </summary>
		static public string SystemHash
		{
			get
			{
				// The 32 hex digits, without dashes, are XORed as four 8-digit words, giving a
				// decimal string of a 32-bit value. A UUID that is not 32 hex digits throws.
				UInt32 uiMyKey = (UInt32.Parse(strSystemUUID.Replace("-", "").Substring(0, 8), System.Globalization.NumberStyles.AllowHexSpecifier));
				uiMyKey ^= (UInt32.Parse(strSystemUUID.Replace("-", "").Substring(8, 8), System.Globalization.NumberStyles.AllowHexSpecifier));
				uiMyKey ^= (UInt32.Parse(strSystemUUID.Replace("-", "").Substring(16, 8), System.Globalization.NumberStyles.AllowHexSpecifier));
				uiMyKey ^= (UInt32.Parse(strSystemUUID.Replace("-", "").Substring(24, 8), System.Globalization.NumberStyles.AllowHexSpecifier));

				return uiMyKey.ToString();
			}
		}

		// Gets the system key as a number for user input validation
		static public uint UInt32_SystemHash
		{
			get
			{
				return UInt32.Parse(SystemHash);
			}
		}


	}
}
