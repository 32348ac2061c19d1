/*
 * Exposes a ResourceManager for resources named ResourceFile in the executing assembly.
 */
using System.Resources;
using System.Reflection;

namespace FileStat
{
	public class ResourceReader
	{
		public ResourceManager rm;
		public ResourceReader()
		{
			rm = new ResourceManager("ResourceFile", Assembly.GetExecutingAssembly());
		}
	}
}
