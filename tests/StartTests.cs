/*
 * Runs the program's start-up and its system hash against controlled inputs. The first test puts
 * two empty activation files beside the executable, lets a timer read the main form once it is
 * visible and close it, then checks the one warning box that Dialogs recorded. The second test
 * swaps the stored UUID and restores it afterwards.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using Xunit;

namespace FileStat.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainWarnsOfTwoActivationFilesThenShowsTheSearchTab()
		{
			string strAppPath = Path.GetDirectoryName(Application.ExecutablePath);
			string[] astrFaf = {Path.Combine(strAppPath, "test1.faf"), Path.Combine(strAppPath, "test2.faf")};
			string strTab = null;
			RSACryptoServiceProvider myCert = null;
			System.Drawing.Icon myIcon = null;
			// The timer polls every 100 ms and stops at the first visible Form1, so the form's
			// values are read only once.
			Timer myTimer = new Timer();
			myTimer.Interval = 100;
			myTimer.Tick += delegate
			{
				foreach (Form myForm in Application.OpenForms)
				{
					if (myForm is Form1 && myForm.Visible)
					{
						myTimer.Stop();
						strTab = Reach.Get<TabControl>(myForm, "tabCollection").SelectedTab.Text;
						myCert = Reach.Get<RSACryptoServiceProvider>(myForm, "cert");
						myIcon = myForm.Icon;
						myForm.Close();
						break;
					}
				}
			};
			try
			{
				File.WriteAllText(astrFaf[0], "");
				File.WriteAllText(astrFaf[1], "");
				myTimer.Start();
				using (Dialogs myDialogs = new Dialogs())
				{
					Reach.Call(typeof(Form1), "Main");
					Assert.Equal(new[] {"Multiple .faf files found: You have more than one FileMaid Activation File (.faf) in the current directory.\n"
						+ "Having more than one .faf file may break activation of the program"}, myDialogs.Seen);
				}
			}
			finally
			{
				myTimer.Dispose();
				File.Delete(astrFaf[0]);
				File.Delete(astrFaf[1]);
			}
			// The tick saved these values before it closed the form, so they can be checked after
			// the files are deleted.
			Assert.Equal("Search", strTab);
			Assert.Equal(1024, myCert.KeySize);
			Assert.Equal(16, myIcon.Width);
		}

		[Fact]
		public void SystemHashXorsTheFourWordsOfTheUuid()
		{
			string strSaved = Validator.SystemUUID;
			try
			{
				Validator.strSystemUUID = "FFFFFFFF-0000-1234-0000-12340000FF00";
				// FFFFFFFF ^ 00001234 ^ 00001234 ^ 0000FF00, as an unsigned decimal
				Assert.Equal("4294902015", Validator.SystemHash);
				Assert.Equal(4294902015u, Validator.UInt32_SystemHash);
				// A UUID with too few groups must make the hash throw. ThrowsAny also accepts
				// subclasses of ArgumentException.
				Validator.strSystemUUID = "FFFFFFFF-0000";
				Assert.ThrowsAny<ArgumentException>(() => Validator.SystemHash);
			}
			finally
			{
				Validator.strSystemUUID = strSaved;
			}
		}
	}
}
