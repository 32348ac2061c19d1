using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace FileStat.Tests
{
	public class LicensingTests
	{
		/// <summary>
		/// A key the wizard accepts, used by every test that goes past the licence page.
		/// </summary>
		private const string Key = "12345-54321-11111-53103";

		/// <summary>
		/// Opens the wizard as Help > Licensing does and goes to the licence page with the EULA accepted.
		/// </summary>
		private static Activate OpenAtLicencePage()
		{
			Validator.strLicenseKey = "";
			Activate myWizard = new Activate();
			myWizard.Show();
			Reach.Click(myWizard, "buttonNext_Click");
			// The code boxes stay read-only until the EULA is accepted.
			Assert.True(Reach.Get<TextBox>(myWizard, "textCode1").ReadOnly);
			Reach.Get<RadioButton>(myWizard, "radioEULAAccept").Checked = true;
			Assert.False(Reach.Get<TextBox>(myWizard, "textCode1").ReadOnly);
			return myWizard;
		}

		private static void EnterKey(Activate myWizard, string strKey)
		{
			// The key must have four dash-separated parts; with fewer, the loop fails on a missing
			// index.
			string[] astrParts = strKey.Split('-');
			for (int i = 0; i < 4; i++)
			{
				Reach.Get<TextBox>(myWizard, "textCode" + (i + 1)).Text = astrParts[i];
			}
			Reach.Click(myWizard, "buttonNext_Click");
		}

		private static bool Shows(Activate myWizard, string strGroup)
		{
			return Reach.Get<GroupBox>(myWizard, strGroup).Visible;
		}

		[Fact]
		public void LicenceKeyMustBeFourFiveDigitPartsThatXor()
		{
			using (Activate myWizard = OpenAtLicencePage())
			using (Dialogs myDialogs = new Dialogs())
			{
				TextBox myCode1 = Reach.Get<TextBox>(myWizard, "textCode1");
				// The first box keeps only digits, so "1a2-45" becomes "1245".
				myCode1.Text = "1a2-45";
				Assert.Equal("1245", myCode1.Text);
				// A four-digit part is rejected for its length, and the next key is rejected as
				// not valid. Each gives one message, and the wizard stays on the licence page with
				// no key stored.
				EnterKey(myWizard, "12345-5432-11111-53103");
				EnterKey(myWizard, "12345-54321-11111-11111");
				Assert.Equal(new[] {"Invalid key: All 4 numbers in the license key must contain 5 digits",
					"Invalid key: The license key you entered is not valid"}, myDialogs.Seen);
				Assert.True(Shows(myWizard, "groupBoxLicense"));
				Assert.Equal("", Validator.strLicenseKey);

				EnterKey(myWizard, Key);
				Assert.Equal(Key, Validator.strLicenseKey);
				Assert.True(Shows(myWizard, "groupBoxChooseMethod"));
				// No further message appears once a valid key is accepted.
				Assert.Equal(2, myDialogs.Seen.Count);
			}
		}

		[Fact]
		public void AutomaticActivationIsRefusedByTheServerStandIn()
		{
			TcpListener myFree = new TcpListener(IPAddress.Loopback, 0);
			myFree.Start();
			int iPort = ((IPEndPoint)myFree.LocalEndpoint).Port;
			myFree.Stop();
			Process myServer = Process.Start(new ProcessStartInfo(
				Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ActivationServer.exe"), iPort.ToString()) {UseShellExecute = false});
			IWebProxy mySavedProxy = WebRequest.DefaultWebProxy;
			string strFaf = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Key + ".faf");
			try
			{
				// The server starts in another process, so the test polls until it accepts a
				// connection.
				Assert.True(Reach.Pump(delegate
				{
					try
					{
						new TcpClient("127.0.0.1", iPort).Close();
						return true;
					}
					catch (SocketException)
					{
						return false;
					}
				}));
				WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + iPort);
				using (Activate myWizard = OpenAtLicencePage())
				using (Dialogs myDialogs = new Dialogs())
				{
					EnterKey(myWizard, Key);
					Reach.Click(myWizard, "buttonNext_Click");
					Assert.Equal(new[] {"Invalid key: The key is invalid. Please check that the key is typed correctly\nor contact your vendor."},
						myDialogs.Seen);
					Assert.True(Shows(myWizard, "groupBoxLicense"));
					Assert.False(Shows(myWizard, "groupBoxResult"));
				}
				// A refused activation writes no activation file.
				Assert.False(File.Exists(strFaf));
			}
			finally
			{
				// The default proxy is put back and the server is stopped, even if an assertion
				// failed.
				WebRequest.DefaultWebProxy = mySavedProxy;
				myServer.Kill();
				File.Delete(strFaf);
			}
		}

		[Fact]
		public void ManualActivationShowsTheUrlWithKeyAndSignature()
		{
			using (Activate myWizard = OpenAtLicencePage())
			{
				EnterKey(myWizard, Key);
				Reach.Get<RadioButton>(myWizard, "radioActivate2").Checked = true;
				Reach.Click(myWizard, "buttonNext_Click");
				Assert.True(Shows(myWizard, "groupBoxManual"));
				// The URL carries the key and Validator.SystemHash as its License and Signature
				// parameters.
				Assert.Equal("http://CyraVel.example/Activation.aspx?License=" + Key + "&Signature=" + Validator.SystemHash,
					Reach.Get<TextBox>(myWizard, "textBoxActivateURL").Text);
				Assert.Equal("Finish", Reach.Get<Button>(myWizard, "buttonNext").Text);
				// On the manual page Next reads Finish, and clicking it hides the wizard.
				Reach.Click(myWizard, "buttonNext_Click");
				Assert.False(myWizard.Visible);
			}
		}
	}
}
