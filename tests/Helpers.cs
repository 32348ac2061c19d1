using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FileStat.Tests
{
	/// <summary>
	/// Reaches the program's private members the way its own event handlers use them.
	/// </summary>
	static class Reach
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		public static object Call(object myObject, string strName, params object[] args)
		{
			Type myType = myObject as Type ?? myObject.GetType();
			try
			{
				return myType.GetMethod(strName, All).Invoke(myObject is Type ? null : myObject, args);
			}
			catch (TargetInvocationException ex)
			{
				throw ex.InnerException;
			}
		}

		public static T Get<T>(object myObject, string strName)
		{
			return (T)myObject.GetType().GetField(strName, All).GetValue(myObject);
		}

		public static void Click(object myObject, string strHandler)
		{
			Call(myObject, strHandler, null, EventArgs.Empty);
		}

		/// <summary>
		/// Runs the UI thread's messages until the condition holds or the time is up.
		/// </summary>
		public static bool Pump(Func<bool> until, int iMilliseconds = 10000)
		{
			DateTime dateEnd = DateTime.Now.AddMilliseconds(iMilliseconds);
			while (!until() && DateTime.Now < dateEnd)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return until();
		}

		/// <summary>
		/// Searches as butStart_Click does and waits for the form's final update.
		/// </summary>
		public static void Search(Form1 myForm, string strPath, bool bByAccess)
		{
			Get<TextBox>(myForm, "textPath").Text = strPath;
			Get<RadioButton>(myForm, bByAccess ? "radioAccess" : "radioModify").Checked = true;
			Get<DateTimePicker>(myForm, bByAccess ? "dateAccess" : "dateModify").Value = OldTree.Cutoff;
			Click(myForm, "butStart_Click");
			Assert.True(Pump(() => !myForm.bThreadAlive && myForm.myResult.myDataSet != null));
		}

		/// <summary>
		/// Shows the form, searches, then opens the Delete/Export tab, where the tree's selection
		/// fills the list.
		/// </summary>
		public static void Browse(Form1 myForm, string strPath)
		{
			myForm.Show();
			Search(myForm, strPath, true);
			Get<TabControl>(myForm, "tabCollection").SelectedIndex = 1;
			Assert.True(Pump(() => myForm.listView1.Items.Count > 0));
		}

		/// <summary>
		/// Browses the results of an OldTree and opens its folder "sub".
		/// </summary>
		public static FolderInfoObject BrowseSub(Form1 myForm, string strPath)
		{
			Browse(myForm, strPath);
			FolderInfoObject mySub = (FolderInfoObject)myForm.treeView1.Nodes[0].Nodes[0];
			myForm.treeView1.SelectedNode = mySub;
			return mySub;
		}
	}

	/// <summary>
	/// Answers the modal dialogs (message boxes, About) that open while it lives, by clicking the
	/// button named by the answer, and keeps "caption: text" of each.
	/// </summary>
	class Dialogs : IDisposable
	{
		public List<string> Seen = new List<string>();
		public string Answer;
		private System.Windows.Forms.Timer myTimer = new System.Windows.Forms.Timer();
		private HashSet<Form> myAnswered = new HashSet<Form>();

		public Dialogs(string strAnswer = "OK")
		{
			Answer = strAnswer;
			myTimer.Interval = 100;
			myTimer.Tick += Tick;
			myTimer.Start();
		}

		private void Tick(object sender, EventArgs e)
		{
			List<Form> myForms = new List<Form>();
			foreach (Form myForm in Application.OpenForms)
			{
				myForms.Add(myForm);
			}
			foreach (Form myForm in myForms)
			{
				if (!myForm.Modal || !myForm.IsHandleCreated || !myForm.Visible || myAnswered.Contains(myForm))
				{
					continue;
				}
				myAnswered.Add(myForm);
				FieldInfo myText = myForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				lock (Seen)
				{
					Seen.Add(myForm.Text + (myText == null ? "" : ": " + myText.GetValue(myForm)));
				}
				string strAnswer = Answer;
				myForm.BeginInvoke(new MethodInvoker(delegate
				{
					foreach (Control myControl in myForm.Controls)
					{
						if (myControl is Button && myControl.Text.Replace("&", "") == strAnswer)
						{
							((Button)myControl).PerformClick();
						}
					}
				}));
			}
		}

		public void Dispose()
		{
			myTimer.Dispose();
		}
	}

	/// <summary>
	/// A small tree of files in a temporary folder, with old and recent access and modify times:
	///   a.txt b.txt (old), h.bak (accessed long ago, modified now), g.ini (accessed now, modified long ago)
	///   sub/c.txt sub/d.log (old), sub/nested/e.dat (old), recent/r.txt (now), empty/
	/// </summary>
	class OldTree : IDisposable
	{
		public static readonly DateTime Cutoff = new DateTime(2025, 1, 1);
		public static readonly DateTime Old = new DateTime(2020, 3, 4, 5, 6, 7);
		public string Root;

		public OldTree()
		{
			Root = Path.Combine(Path.GetTempPath(), "FileMaidTest" + Guid.NewGuid().ToString("N"), "root");
			Add("a.txt", 3000, Old, Old);
			Add("b.txt", 1500, Old, Old);
			Add("h.bak", 200, Old, DateTime.Now);
			Add("g.ini", 300, DateTime.Now, Old);
			Add("sub/c.txt", 2048, Old, Old);
			Add("sub/d.log", 100, Old, Old);
			Add("sub/nested/e.dat", 500, Old, Old);
			Add("recent/r.txt", 10, DateTime.Now, DateTime.Now);
			Directory.CreateDirectory(Path.Combine(Root, "empty"));
		}

		/// <summary>
		/// Adds an old file to the root whose path is too long for the shell, which gives it no
		/// icon and no type name.
		/// </summary>
		public void AddLongName()
		{
			Add(new string('x', 250) + ".xyz", 400, Old, Old);
		}

		public string this[string strName]
		{
			get {return Path.Combine(Root, strName);}
		}

		private void Add(string strName, int iSize, DateTime dateAccess, DateTime dateModify)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(this[strName]));
			File.WriteAllBytes(this[strName], new byte[iSize]);
			File.SetLastWriteTime(this[strName], dateModify);
			File.SetLastAccessTime(this[strName], dateAccess);
		}

		public void Dispose()
		{
			Directory.Delete(Path.GetDirectoryName(Root), true);
		}
	}
}
