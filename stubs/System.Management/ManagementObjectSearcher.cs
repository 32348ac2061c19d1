// Stand-in for WMI (System.Management), a Windows service that this machine lacks. It holds only
// the members FileMaid calls and answers from the running system: Win32_OperatingSystem gives
// Version (the system's own version), Win32_ComputerSystemProduct gives UUID (/etc/machine-id as
// 8-4-4-4-12). Built without a strong name so that it is loaded instead of Mono's own assembly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
	public class ManagementObjectSearcher
	{
		private string strClass;

		public ManagementObjectSearcher(string strQuery)
		{
			// "Select * From <class>": the class is the word after From
			string[] astrWords = strQuery.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
			strClass = astrWords[astrWords.Length - 1];
		}

		public IEnumerable Get()
		{
			List<ManagementObject> myObjects = new List<ManagementObject>();
			ManagementObject myObject = new ManagementObject();
			if (String.Compare(strClass, "Win32_OperatingSystem", true) == 0)
			{
				myObject.Properties["Version"] = Environment.OSVersion.Version.ToString();
				myObjects.Add(myObject);
			}
			else if (String.Compare(strClass, "Win32_ComputerSystemProduct", true) == 0)
			{
				string strId = File.ReadAllText("/etc/machine-id").Trim().ToUpper();
				myObject.Properties["UUID"] = strId.Substring(0, 8) + "-" + strId.Substring(8, 4) + "-"
					+ strId.Substring(12, 4) + "-" + strId.Substring(16, 4) + "-" + strId.Substring(20, 12);
				myObjects.Add(myObject);
			}
			return myObjects;
		}
	}

	public class ManagementObject
	{
		internal Dictionary<string, object> Properties = new Dictionary<string, object>();

		public object this[string strName]
		{
			get {return Properties[strName];}
		}
	}
}
