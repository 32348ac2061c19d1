// Stand-in for the activation server, a licence server that can't be had here. It listens on
// 127.0.0.1 at the port given as its argument and answers every request, whatever it is sent, with
// a page whose Status is KeyInvalid. It never activates a key. FileMaid reaches it as its HTTP
// proxy (http_proxy=http://127.0.0.1:<port>).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace FileStat.Stubs
{
	public class ActivationServer
	{
		public static void Main(string[] astrArgs)
		{
			TcpListener myListener = new TcpListener(IPAddress.Loopback, Int32.Parse(astrArgs[0]));
			myListener.Start();
			while (true)
			{
				using (TcpClient myClient = myListener.AcceptTcpClient())
				{
					try
					{
						Answer(myClient.GetStream());
					}
					catch (IOException)
					{
						// the client hung up before the answer
					}
				}
			}
		}

		private static void Answer(NetworkStream myStream)
		{
			// Read the request line and headers up to the blank line; their content does not matter
			StreamReader myReader = new StreamReader(myStream, Encoding.ASCII);
			string strLine = myReader.ReadLine();
			while (!String.IsNullOrEmpty(strLine))
			{
				strLine = myReader.ReadLine();
			}
			byte[] bBody = Encoding.ASCII.GetBytes("<html><body><!--Status:KeyInvalid--></body></html>");
			byte[] bHead = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: text/html\r\nContent-Length: "
				+ bBody.Length + "\r\nConnection: close\r\n\r\n");
			myStream.Write(bHead, 0, bHead.Length);
			myStream.Write(bBody, 0, bBody.Length);
			myStream.Flush();
		}
	}
}
