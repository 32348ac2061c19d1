/*
 * Clicks the Help menu items and then Exit on a shown main form. Dialogs records each modal
 * window, answering OK to the first two and Cancel to the licensing wizard, and Exit must dispose
 * the form.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace FileStat.Tests
{
	public class MenuTests
	{
		[Fact]
		public void HelpMenuOpensItsDialogsAndExitEndsTheProgram()
		{
			Form1 myForm = new Form1();
			myForm.Show();
			using (Dialogs myDialogs = new Dialogs())
			{
				Reach.Click(myForm, "menuAppHelp_Click");
				Reach.Click(myForm, "menuAbout_Click");
				myDialogs.Answer = "Cancel";
				Reach.Click(myForm, "menuRegister_Click");
				Assert.Equal(new[] {"Help file not found: Please make sure that FileMaid.chm is placed\nin the same directory as FileMaid.exe.",
					"About FileMaid", "Activate"}, myDialogs.Seen);
			}
			Reach.Click(myForm, "menuExit_Click");
			Assert.True(myForm.IsDisposed);
		}
	}
}
