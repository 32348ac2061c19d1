using System.Threading;

namespace FileStat
{
	/// <summary>
	///This is a simple implementation to start a thread of execution.
	/// </summary>
	public class SimpleThread
	{
	// Declare the delegate.
		public delegate void Start(Form1 o);
	
	// Create the Thread factory method.
		// Wrap the work target in a local class.
		private class Args
		{
			public Form1 o;
			public Start s;
			public void work()
			{
				s(o);
			}
		}
		/// <summary>
		/// The thread is returned unstarted; the caller must call Start.
		/// </summary>
		public static System.Threading.Thread CreateThread(Start s, Form1 arg)
		{
			Args a = new Args(); 
			a.o = arg;
			a.s = s;
			Thread t = new Thread(new System.Threading.ThreadStart(a.work));
			return t;
		}
	}
}
