/*
 * Runs a license activation wizard in one dialog whose pages are group boxes stacked at the same
 * position and size, with one shown at a time. The Next and Back handlers read which box is
 * visible to choose the step: purchase notice, then EULA and key entry, then a choice of automatic
 * or manual activation, then the result. licenseOK checks the key locally and stores it back into
 * Validator.strLicenseKey, which later steps read together with Validator.SystemHash. Automatic
 * activation fetches a page over HTTP, reads status fields from HTML comments and writes an
 * activation file beside the executable, while manual activation only shows the request URL.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Diagnostics;

namespace FileStat
{
	/// <summary>
	/// Summary description for Activate.
	/// </summary>
	public class Activate : Form
	{
		/// <summary>
		/// Numeric values of the four key parts, filled in the constructor when a stored key exists
		/// and refilled by licenseOK before its XOR check.
		/// </summary>
		int				[]	intLicenseCode;
		/// <summary>
		/// licenseOK clears and rebuilds this from the text boxes on every check, so it never keeps
		/// parts from an earlier attempt.
		/// </summary>
		string				strLicenseKey;			// Holds license key as string
		/// <summary>
		/// Index i holds the box for key part i, so loops over parts and boxes line up.
		/// </summary>
		TextBox				[]	myTextBoxes;		// Holds license key as text
		private RadioButton radioActivate1;
		private RadioButton radioActivate2;
		private Button buttonNext;
		private Button buttonCancel;
		private Button buttonBack;
		private GroupBox groupBoxChooseMethod;
		private GroupBox groupBoxAutomatic;
		private GroupBox groupBoxManual;
		private Label label1;
		private TextBox textBoxActivateURL;
		private Label label2;
		private GroupBox groupBoxResult;
		private Label label3;
		private Label label4;
		private ListBox listBoxEULA;
		private Label label5;
		private Label label6;
		private Label label7;
		private TextBox textCode4;
		private TextBox textCode3;
		private TextBox textCode2;
		private Label labelEnterCode;
		private TextBox textCode1;
		private RadioButton radioEULAAccept;
		private RadioButton radioEULANoAccept;
		private GroupBox groupBoxLicense;
		private GroupBox groupBoxPurchase;
		private LinkLabel linkLabel1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Activate()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Start on the purchase page and hide every other page, because they all share one
			// location and would overlap.
			groupBoxPurchase.Visible	= true;
			groupBoxLicense.Visible		= false;
			groupBoxChooseMethod.Visible=false;
			groupBoxAutomatic.Visible	=false;
			groupBoxManual.Visible		= false;
			groupBoxResult.Visible		= false;
			buttonCancel.Enabled		= true;
			buttonNext.Enabled			= true;
			buttonBack.Enabled			= false;
			buttonNext.Text				= "Next";

			strLicenseKey				= Validator.strLicenseKey;

			intLicenseCode				= new int[4];
			myTextBoxes					= new TextBox[4];
			myTextBoxes[0]				= textCode1;
			myTextBoxes[1]				= textCode2;
			myTextBoxes[2]				= textCode3;
			myTextBoxes[3]				= textCode4;

			// The boxes are filled only when the stored key splits into exactly four parts, and
			// cleared otherwise. Setting Text here fires the TextChanged handlers, which strip
			// non-digits and move focus.
			string	[] strCode			= Validator.strLicenseKey.Split("-".ToCharArray());

			for (int i = 0; i < 4; i++)
			{
				if (strCode.Length == 4)
				{
					intLicenseCode[i]	= Int32.Parse(strCode[i]);
					myTextBoxes[i].Text	= strCode[i];
				}
				else
					myTextBoxes[i].Text	= "";
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.radioActivate1 = new System.Windows.Forms.RadioButton();
			this.radioActivate2 = new System.Windows.Forms.RadioButton();
			this.groupBoxChooseMethod = new System.Windows.Forms.GroupBox();
			this.groupBoxManual = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxActivateURL = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBoxAutomatic = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonBack = new System.Windows.Forms.Button();
			this.groupBoxResult = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBoxPurchase = new System.Windows.Forms.GroupBox();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.listBoxEULA = new System.Windows.Forms.ListBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.textCode4 = new System.Windows.Forms.TextBox();
			this.textCode3 = new System.Windows.Forms.TextBox();
			this.textCode2 = new System.Windows.Forms.TextBox();
			this.labelEnterCode = new System.Windows.Forms.Label();
			this.textCode1 = new System.Windows.Forms.TextBox();
			this.radioEULAAccept = new System.Windows.Forms.RadioButton();
			this.radioEULANoAccept = new System.Windows.Forms.RadioButton();
			this.groupBoxLicense = new System.Windows.Forms.GroupBox();
			this.groupBoxChooseMethod.SuspendLayout();
			this.groupBoxManual.SuspendLayout();
			this.groupBoxAutomatic.SuspendLayout();
			this.groupBoxResult.SuspendLayout();
			this.groupBoxPurchase.SuspendLayout();
			this.groupBoxLicense.SuspendLayout();
			this.SuspendLayout();
			// 
			// radioActivate1
			// 
			this.radioActivate1.Checked = true;
			this.radioActivate1.Location = new System.Drawing.Point(24, 24);
			this.radioActivate1.Name = "radioActivate1";
			this.radioActivate1.Size = new System.Drawing.Size(408, 40);
			this.radioActivate1.TabIndex = 0;
			this.radioActivate1.TabStop = true;
			this.radioActivate1.Text = "Automatic activation: I wish to activate automatically over the Internet from thi" +
				"s machine.";
			// 
			// radioActivate2
			// 
			this.radioActivate2.Location = new System.Drawing.Point(24, 88);
			this.radioActivate2.Name = "radioActivate2";
			this.radioActivate2.Size = new System.Drawing.Size(408, 72);
			this.radioActivate2.TabIndex = 1;
			this.radioActivate2.Text = "Manual activation: This machine is not connected to the Internet. I wish to retri" +
				"eve the activation code manually using another computer with Internet connectiv" +
				"ity.";
			// 
			// groupBoxChooseMethod
			// 
			this.groupBoxChooseMethod.Controls.Add(this.radioActivate1);
			this.groupBoxChooseMethod.Controls.Add(this.radioActivate2);
			this.groupBoxChooseMethod.Location = new System.Drawing.Point(16, 8);
			this.groupBoxChooseMethod.Name = "groupBoxChooseMethod";
			this.groupBoxChooseMethod.Size = new System.Drawing.Size(448, 272);
			this.groupBoxChooseMethod.TabIndex = 2;
			this.groupBoxChooseMethod.TabStop = false;
			this.groupBoxChooseMethod.Text = "Choose activation method";
			// 
			// groupBoxManual
			// 
			this.groupBoxManual.Controls.Add(this.label2);
			this.groupBoxManual.Controls.Add(this.textBoxActivateURL);
			this.groupBoxManual.Controls.Add(this.label1);
			this.groupBoxManual.Location = new System.Drawing.Point(16, 8);
			this.groupBoxManual.Name = "groupBoxManual";
			this.groupBoxManual.Size = new System.Drawing.Size(448, 272);
			this.groupBoxManual.TabIndex = 6;
			this.groupBoxManual.TabStop = false;
			this.groupBoxManual.Text = "Manual activation";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 112);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(408, 32);
			this.label2.TabIndex = 2;
			this.label2.Text = "Copy the file to the same directory as FileMaid.exe to activate the program.";
			// 
			// textBoxActivateURL
			// 
			this.textBoxActivateURL.Location = new System.Drawing.Point(24, 72);
			this.textBoxActivateURL.Name = "textBoxActivateURL";
			this.textBoxActivateURL.ReadOnly = true;
			this.textBoxActivateURL.Size = new System.Drawing.Size(400, 22);
			this.textBoxActivateURL.TabIndex = 1;
			this.textBoxActivateURL.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(408, 40);
			this.label1.TabIndex = 0;
			this.label1.Text = "Use a computer with Internet connectivity. Enter the following URL in the Interne" +
				"t browser to download your FileMaid Activation File:";
			// 
			// groupBoxAutomatic
			// 
			this.groupBoxAutomatic.Controls.Add(this.label4);
			this.groupBoxAutomatic.Location = new System.Drawing.Point(16, 8);
			this.groupBoxAutomatic.Name = "groupBoxAutomatic";
			this.groupBoxAutomatic.Size = new System.Drawing.Size(448, 272);
			this.groupBoxAutomatic.TabIndex = 2;
			this.groupBoxAutomatic.TabStop = false;
			this.groupBoxAutomatic.Text = "Automatic activation";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(24, 32);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(408, 120);
			this.label4.TabIndex = 1;
			this.label4.Text = "Trying to activate the software automatically over the Internet. Please wait.";
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(392, 296);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(72, 24);
			this.buttonNext.TabIndex = 3;
			this.buttonNext.Text = "Next";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(200, 296);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonBack
			// 
			this.buttonBack.Location = new System.Drawing.Point(296, 296);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(72, 24);
			this.buttonBack.TabIndex = 5;
			this.buttonBack.Text = "Back";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			// 
			// groupBoxResult
			// 
			this.groupBoxResult.Controls.Add(this.label3);
			this.groupBoxResult.Location = new System.Drawing.Point(16, 8);
			this.groupBoxResult.Name = "groupBoxResult";
			this.groupBoxResult.Size = new System.Drawing.Size(448, 272);
			this.groupBoxResult.TabIndex = 7;
			this.groupBoxResult.TabStop = false;
			this.groupBoxResult.Text = "Activation status";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(400, 232);
			this.label3.TabIndex = 0;
			this.label3.Text = "The software is now activated. Please enjoy the full functionality of FileMaid." +
				"\n\nNotice that the license key and activation file may only be used on one " +
				"computer. Consult the help file for further information on licensing of this so" +
				"ftware.";
			// 
			// groupBoxPurchase
			// 
			this.groupBoxPurchase.Controls.Add(this.linkLabel1);
			this.groupBoxPurchase.Location = new System.Drawing.Point(16, 8);
			this.groupBoxPurchase.Name = "groupBoxPurchase";
			this.groupBoxPurchase.Size = new System.Drawing.Size(448, 272);
			this.groupBoxPurchase.TabIndex = 25;
			this.groupBoxPurchase.TabStop = false;
			this.groupBoxPurchase.Text = "Purchase license";
			// 
			// linkLabel1
			// 
			this.linkLabel1.Location = new System.Drawing.Point(24, 32);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(416, 224);
			this.linkLabel1.TabIndex = 1;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "You must purchase a license to use the full functionality of the program.\n\nVisi" +
				"t CyraVel Corporation to see a list of acknowledged software vendors.\n\nCli" +
				"ck Next to enter the license key.";
			this.linkLabel1.Links.Add(81, 23, "http://CyraVel.example/Software.aspx?app=FileMaid");
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// listBoxEULA
			// 
			this.listBoxEULA.HorizontalScrollbar = true;
			this.listBoxEULA.ItemHeight = 16;
			this.listBoxEULA.Items.AddRange(new object[] {
															  "END-USER LICENSE AGREEMENT FOR CYRAVEL SOFTWARE",
															  "",
															  "IMPORTANT—READ CAREFULLY: This End-User License Agreement (“EULA”) is a legal",
															  "agreement between you (either an individual or a single entity) and CyraVel",
															  "Corporation for the CyraVel software accompanying this EULA, which includes",
															  "computer software and may include associated media, printed materials, and “online”",
															  "or electronic documentation (“SOFTWARE PRODUCT” or “SOFTWARE”). By exercising",
															  "your rights to make and use copies of the SOFTWARE PRODUCT, you agree to be bound",
															  "by the terms of this EULA. If you do not agree to the terms of this EULA, you may not",
															  "use the SOFTWARE PRODUCT.",
															  "",
															  "SOFTWARE PRODUCT LICENSE",
															  "The SOFTWARE PRODUCT is protected by copyright laws and international copyright",
															  "treaties, as well as other intellectual property laws and treaties. The SOFTWARE",
															  "PRODUCT is licensed, not sold.",
															  "",
															  "1. GRANT OF LICENSE",
															  "This EULA grants you the following rights:",
															  "•\tInstallation and Use.",
															  "\tThis EULA allows you to install and use one copy of the SOFTWARE PRODUCT.",
															  "•\tReproduction and Distribution.",
															  "\tYou may reproduce and distribute an unlimited",
															  "\tnumber of copies of the SOFTWARE PRODUCT;  provided that each copy shall",
															  "\tbe a true and complete copy, including all copyright and trademark notices,",
															  "\tand shall be accompanied by a copy of this EULA.",
															  "",
															  "2. DESCRIPTION OF OTHER RIGHTS AND LIMITATIONS. ",
															  "•\tLimitations on Reverse Engineering, Decompilation, and Disassembly.",
															  "\tYou may not reverse engineer, decompile, or disassemble the SOFTWARE",
															  "\tPRODUCT, except and only to the extent that such activity is expressly",
															  "\tpermitted by applicable law notwithstanding this limitation.",
															  "•\tSeparation of Components.",
															  "\tThe SOFTWARE PRODUCT is licensed as a single product. Its component",
															  "\tparts may not be separated for use on more than one computer.",
															  "•\tSoftware Transfer.",
															  "\tYou may permanently transfer all of your rights under this EULA, provided",
															  "\tthe recipient agrees to the terms of this EULA.",
															  "",
															  "3. COPYRIGHT",
															  "All title and copyrights in and to the SOFTWARE PRODUCT (including but not limited to",
															  "any images and text incorporated into the SOFTWARE PRODUCT), and any copies of",
															  "the SOFTWARE PRODUCT are owned by CyraVel or its suppliers. The SOFTWARE",
															  "PRODUCT is protected by copyright laws and international treaty provisions. Therefore,",
															  "you must treat the SOFTWARE PRODUCT like any other copyrighted material.",
															  "",
															  "4. NO WARRANTY",
															  "NO WARRANTIES. CyraVel expressly disclaims any warranty for the SOFTWARE",
															  "PRODUCT. The SOFTWARE PRODUCT and any related documentation is provided “as is”",
															  "without warranty of any kind, either express or implied, including, without limitation, the",
															  "implied warranties or merchantability, fitness for a particular purpose, or",
															  "noninfringement. The entire risk arising out of use or performance of the SOFTWARE",
															  "PRODUCT remains with you.",
															  "LIMITATION OF LIABILITY.  CyraVel's entire liability and your exclusive remedy",
															  "under this EULA shall not exceed five dollars (US$5.00).",
															  "NO LIABILITY FOR CONSEQUENTIAL DAMAGES. In no event shall CyraVel or its",
															  "suppliers be liable for any damages whatsoever (including, without limitation, damages",
															  "for loss of business profits, business interruption, loss of business information, or any",
															  "other pecuniary loss) arising out of the use of or inability to use this CyraVel",
															  "product, even if CyraVel has been advised of the possibility of such damages.",
															  "Because some states/jurisdictions do not allow the exclusion or limitation of liability",
															  "for consequential or incidental damages, the above limitation may not apply to you.",
															  ""});
			this.listBoxEULA.Location = new System.Drawing.Point(24, 24);
			this.listBoxEULA.Name = "listBoxEULA";
			this.listBoxEULA.Size = new System.Drawing.Size(400, 164);
			this.listBoxEULA.TabIndex = 8;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(278, 232);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(8, 16);
			this.label5.TabIndex = 23;
			this.label5.Text = "-";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(354, 232);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(8, 16);
			this.label6.TabIndex = 22;
			this.label6.Text = "-";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(202, 232);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(8, 16);
			this.label7.TabIndex = 21;
			this.label7.Text = "-";
			// 
			// textCode4
			// 
			this.textCode4.Location = new System.Drawing.Point(364, 232);
			this.textCode4.MaxLength = 5;
			this.textCode4.Name = "textCode4";
			this.textCode4.ReadOnly = true;
			this.textCode4.Size = new System.Drawing.Size(64, 22);
			this.textCode4.TabIndex = 19;
			this.textCode4.Text = "";
			this.textCode4.TextChanged += new System.EventHandler(this.textCode4_TextChanged);
			// 
			// textCode3
			// 
			this.textCode3.Location = new System.Drawing.Point(288, 232);
			this.textCode3.MaxLength = 5;
			this.textCode3.Name = "textCode3";
			this.textCode3.ReadOnly = true;
			this.textCode3.Size = new System.Drawing.Size(64, 22);
			this.textCode3.TabIndex = 18;
			this.textCode3.Text = "";
			this.textCode3.TextChanged += new System.EventHandler(this.textCode3_TextChanged);
			// 
			// textCode2
			// 
			this.textCode2.Location = new System.Drawing.Point(212, 232);
			this.textCode2.MaxLength = 5;
			this.textCode2.Name = "textCode2";
			this.textCode2.ReadOnly = true;
			this.textCode2.Size = new System.Drawing.Size(64, 22);
			this.textCode2.TabIndex = 17;
			this.textCode2.Text = "";
			this.textCode2.TextChanged += new System.EventHandler(this.textCode2_TextChanged);
			// 
			// labelEnterCode
			// 
			this.labelEnterCode.Location = new System.Drawing.Point(24, 232);
			this.labelEnterCode.Name = "labelEnterCode";
			this.labelEnterCode.Size = new System.Drawing.Size(128, 26);
			this.labelEnterCode.TabIndex = 16;
			this.labelEnterCode.Text = "Enter license key:";
			// 
			// textCode1
			// 
			this.textCode1.Location = new System.Drawing.Point(136, 232);
			this.textCode1.MaxLength = 5;
			this.textCode1.Name = "textCode1";
			this.textCode1.ReadOnly = true;
			this.textCode1.Size = new System.Drawing.Size(64, 22);
			this.textCode1.TabIndex = 15;
			this.textCode1.Text = "";
			this.textCode1.TextChanged += new System.EventHandler(this.textCode1_TextChanged);
			// 
			// radioEULAAccept
			// 
			this.radioEULAAccept.Location = new System.Drawing.Point(224, 200);
			this.radioEULAAccept.Name = "radioEULAAccept";
			this.radioEULAAccept.Size = new System.Drawing.Size(136, 16);
			this.radioEULAAccept.TabIndex = 14;
			this.radioEULAAccept.Text = "I accept the EULA";
			this.radioEULAAccept.CheckedChanged += new System.EventHandler(this.radioEULAAccept_CheckedChanged);
			// 
			// radioEULANoAccept
			// 
			this.radioEULANoAccept.Checked = true;
			this.radioEULANoAccept.Location = new System.Drawing.Point(24, 200);
			this.radioEULANoAccept.Name = "radioEULANoAccept";
			this.radioEULANoAccept.Size = new System.Drawing.Size(184, 16);
			this.radioEULANoAccept.TabIndex = 13;
			this.radioEULANoAccept.TabStop = true;
			this.radioEULANoAccept.Text = "I do not accept the EULA";
			// 
			// groupBoxLicense
			// 
			this.groupBoxLicense.Controls.Add(this.listBoxEULA);
			this.groupBoxLicense.Controls.Add(this.radioEULANoAccept);
			this.groupBoxLicense.Controls.Add(this.radioEULAAccept);
			this.groupBoxLicense.Controls.Add(this.textCode1);
			this.groupBoxLicense.Controls.Add(this.labelEnterCode);
			this.groupBoxLicense.Controls.Add(this.textCode2);
			this.groupBoxLicense.Controls.Add(this.textCode3);
			this.groupBoxLicense.Controls.Add(this.textCode4);
			this.groupBoxLicense.Controls.Add(this.label7);
			this.groupBoxLicense.Controls.Add(this.label6);
			this.groupBoxLicense.Controls.Add(this.label5);
			this.groupBoxLicense.Location = new System.Drawing.Point(16, 8);
			this.groupBoxLicense.Name = "groupBoxLicense";
			this.groupBoxLicense.Size = new System.Drawing.Size(448, 272);
			this.groupBoxLicense.TabIndex = 24;
			this.groupBoxLicense.TabStop = false;
			this.groupBoxLicense.Text = "Enter license key";
			// 
			// Activate
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(482, 338);
			this.Controls.Add(this.groupBoxResult);
			this.Controls.Add(this.groupBoxChooseMethod);
			this.Controls.Add(this.groupBoxManual);
			this.Controls.Add(this.groupBoxAutomatic);
			this.Controls.Add(this.buttonBack);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonNext);
			this.Controls.Add(this.groupBoxLicense);
			this.Controls.Add(this.groupBoxPurchase);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Activate";
			this.ShowInTaskbar = false;
			this.Text = "Activate";
			this.groupBoxChooseMethod.ResumeLayout(false);
			this.groupBoxManual.ResumeLayout(false);
			this.groupBoxAutomatic.ResumeLayout(false);
			this.groupBoxResult.ResumeLayout(false);
			this.groupBoxPurchase.ResumeLayout(false);
			this.groupBoxLicense.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The branches test pages in order and act on the first visible one, so each step must
		/// hide its own page before showing the next.
		/// </summary>
		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			if (groupBoxPurchase.Visible)
			{
				groupBoxPurchase.Visible		= false;
				groupBoxLicense.Visible			= true;
				buttonBack.Enabled				= true;
				// Next stays disabled until the EULA is accepted, and
				// radioEULAAccept_CheckedChanged toggles it afterwards.
				if (radioEULANoAccept.Checked)
					buttonNext.Enabled				= false;
				else
					buttonNext.Enabled				= true;
				Update();
			}
			else if (groupBoxLicense.Visible)
			{
				if (licenseOK())
				{
					groupBoxLicense.Visible			= false;
					groupBoxChooseMethod.Visible	= true;

					Update();
				}
			}
			else if (groupBoxChooseMethod.Visible)
			{
				buttonBack.Enabled				= true;
				groupBoxChooseMethod.Visible	= false;
				if (radioActivate1.Checked)
				{
					groupBoxAutomatic.Visible		= true;
					buttonNext.Enabled				= false;
					buttonBack.Enabled				= false;
					// Update repaints now so the waiting page appears before the blocking network
					// call in ActivateCode freezes the UI thread.
					Update();
					if (ActivateCode(Validator.SystemHash + Validator.strLicenseKey))
						ProductActivated();
					else
					{
						// ActivateCode has already shown the reason for failure, so the wizard
						// goes back to key entry, where the user can correct the key.
						groupBoxAutomatic.Visible		= false;
						groupBoxLicense.Visible			= true;
						buttonNext.Enabled				= true;
						buttonBack.Enabled				= true;
						Update();
					}
				}
				else
				{
					// The manual path only displays the request URL. Pressing Finish then reaches
					// the groupBoxManual branch and closes the dialog.
					textBoxActivateURL.Text	= "http://CyraVel.example/Activation.aspx?License=" + Validator.strLicenseKey + "&Signature=" + Validator.SystemHash;
					groupBoxManual.Visible	= true;
					buttonNext.Text			= "Finish";
				}
			}
			else if (groupBoxManual.Visible)
			{
				Close();
			}
			else if (groupBoxResult.Visible)
			{
				Close();
			}

		}

		/// <summary>
		/// Each branch undoes one Next step, using the same visible-page test.
		/// </summary>
		private void buttonBack_Click(object sender, System.EventArgs e)
		{
			if (groupBoxLicense.Visible==true)
			{
				groupBoxLicense.Visible	= false;
				groupBoxPurchase.Visible		= true;
				buttonBack.Enabled		= false;
				buttonNext.Enabled		= true;
			}
			else if (groupBoxChooseMethod.Visible==true)
			{
				groupBoxChooseMethod.Visible	= false;
				groupBoxLicense.Visible			= true;
			}
			else if (groupBoxAutomatic.Visible==true)
			{
				groupBoxAutomatic.Visible		= false;
				groupBoxChooseMethod.Visible	= true;
				buttonNext.Enabled				= true;
			}
			else if (groupBoxManual.Visible==true)
			{
				groupBoxManual.Visible			= false;
				groupBoxChooseMethod.Visible	= true;
				// Restores the label that the manual page changed to Finish.
				buttonNext.Text					= "Next";
			}
		}
	
		/// <summary>
		/// Cancel is disabled, so Finish is the only way out. The next click reaches the
		/// groupBoxResult branch in buttonNext_Click and closes the dialog.
		/// </summary>
		private void ProductActivated()
		{
			groupBoxManual.Visible			= false;
			groupBoxAutomatic.Visible		= false;
			groupBoxResult.Visible			= true;				
			buttonNext.Text					= "Finish";
			buttonNext.Enabled				= true;
			buttonBack.Enabled				= false;
			buttonCancel.Enabled			= false;
		}

		bool ActivateCode(string strActivate)
		{
			try
			{
				HttpWebRequest httpWebRequest	= (HttpWebRequest)WebRequest.Create("http://CyraVel.example/Activation.aspx?License=" + Validator.strLicenseKey + "&Signature=" + Validator.SystemHash);
				httpWebRequest.KeepAlive		= false;

				HttpWebResponse httpWebResponse	= (HttpWebResponse)httpWebRequest.GetResponse();
				Stream stream					= httpWebResponse.GetResponseStream();
				string strBuffer				= "";
				StreamReader streamRead			= new StreamReader(stream);
				char[] readBuff					= new Char[256];
				// Reads the response 256 characters at a time and appends each chunk, stopping
				// when Read returns 0 at the end of the stream.
				int count						= streamRead.Read(readBuff, 0, 256);
			
				while (count > 0) 
				{                      
					String outputData			= new String(readBuff, 0, count);
					strBuffer					+= outputData;
					count						= streamRead.Read(readBuff, 0, 256);
				}                

				if (strBuffer.Length == 0)
				{
					MessageBox.Show("Error retrieving activation file.\nPlease check your Internet connection or\ntry again later.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

				// The server status is taken from an HTML comment marker in the body, using
				// GetHtmlData.
				String strStatus				= GetHtmlData(strBuffer, "Status");

				switch (strStatus)
				{
					case "KeyInvalid":
					{
						MessageBox.Show("The key is invalid. Please check that the key is typed correctly\nor contact your vendor.", "Invalid key", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}	
					case "KeyActivatedWrongSignature":
					{
						MessageBox.Show("The key has already been activated using another computer.\nYou must purchase a new key to use FileMaid on this system.\nSee licensing in the help file for further information.", "Key already in use", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
					case "KeyDisabled":
					{
						MessageBox.Show("The key has been disabled due to misuse.\nContact CyraVel Corporation for further information.", "Key disabled", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
					// Both statuses count as success and write the activation file from the same
					// response body.
					case "KeyActivated":
					case "KeyOK":
					{
						CreateActivationFile(strBuffer);
						return true;
					}	
				}

				// Any other status value returns false without showing a message.
				return false;
			}
			catch(Exception ex)
			{
				// Request, read and parsing exceptions all end here, including any thrown by
				// GetHtmlData.
				MessageBox.Show("Error connecting to the activation server. Please check your Internet connectivity or try again later.\n\nError message: " + ex.Message, "Connection error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		private bool CreateActivationFile(string strBody)
		{
			try
			{
				string strCode			= GetHtmlData(strBody, "ActivationCode");
				Process	myProcess		= System.Diagnostics.Process.GetCurrentProcess();
				// Keeps the executable's directory up to and including the last separator, so the
				// file name can be appended directly.
				string strPath			= Application.ExecutablePath.Substring(0,Application.ExecutablePath.LastIndexOf(Path.DirectorySeparatorChar)+1);

				// Passing false overwrites any earlier file for the same key instead of appending
				// to it.
				StreamWriter writer		= new StreamWriter(strPath + Validator.strLicenseKey + ".faf", false);
				writer.Write("[LicenseKey]\r\n" + Validator.strLicenseKey + "\r\n[ActivationCode]\r\n" + strCode);
				writer.Close();
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Takes the text between "&lt;!--" plus strItem plus one separator character, and the next
		/// "--&gt;". For example, "&lt;!--Status:KeyOK--&gt;" with "Status" gives a start of
		/// 0+6+5=11 and an end of 16, so the result is the 5 characters "KeyOK".
		/// </summary>
		string GetHtmlData(string strBody, string strItem)
		{
			string	strData		= "";
			if (strBody.Length == 0)
				return strData;

			int	nPos			= strBody.IndexOf("<!--" + strItem);
			strData				= strBody.Substring(nPos + strItem.Length + 5, strBody.IndexOf("-->", nPos) - (nPos + strItem.Length + 5));

			return strData;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void radioEULAAccept_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioEULAAccept.Checked)
			{
				textCode1.ReadOnly	= false;
				textCode2.ReadOnly	= false;
				textCode3.ReadOnly	= false;
				textCode4.ReadOnly	= false;
				buttonNext.Enabled	= true;
			}
			else
			{
				textCode1.ReadOnly	= true;
				textCode2.ReadOnly	= true;
				textCode3.ReadOnly	= true;
				textCode4.ReadOnly	= true;
				buttonNext.Enabled	= false;
			}
		}

		/// <summary>
		/// A key passes when each box holds 5 digits and the first three XOR to the fourth. For
		/// example, 12345-00001-00000-12344 passes because 12345^1^0=12344.
		/// </summary>
		bool licenseOK()
		{
			// Key must consist of 4 5 character numbers
			// The three vectors xxxxx - yyyy - zzzz should XOR to the forth vector, i.e. xxxxx ^yyyy^zzzz==wwww

			bool			licenseOKFlag = true;
			strLicenseKey	= "";
			for (int i=0; i<4; i++)
			{
				if (myTextBoxes[i].Text.Length != 5)
					licenseOKFlag	= false;
				else
				{
					strLicenseKey	+= myTextBoxes[i].Text + "-";
					intLicenseCode[i]= Int32.Parse(myTextBoxes[i].Text);
				}
			}
			if (licenseOKFlag == false)
			{
				MessageBox.Show("All 4 numbers in the license key must contain 5 digits", "Invalid key", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			if (((intLicenseCode[0] ^ intLicenseCode[1] ^ intLicenseCode[2]) != intLicenseCode[3]))
			{
				MessageBox.Show("The license key you entered is not valid", "Invalid key", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			// Removes the trailing dash that the loop adds after the last part before the key is
			// published.
			Validator.strLicenseKey = strLicenseKey.Substring(0, strLicenseKey.Length-1);
			return true;
		}

		/// <summary>
		/// Reassigning Text inside its own handler raises TextChanged again only if the value
		/// changed, and the second pass finds only digits, so the recursion stops.
		/// </summary>
		private void textCode1_TextChanged(object sender, System.EventArgs e)
		{
			textCode1.Text	= ValidateText(textCode1.Text);
			if (textCode1.Text.Length == 5)
				textCode2.Focus();
		}

		private void textCode2_TextChanged(object sender, System.EventArgs e)
		{
			textCode2.Text	= ValidateText(textCode2.Text);
			if (textCode2.Text.Length == 5)
				textCode3.Focus();		
		
		}

		private void textCode3_TextChanged(object sender, System.EventArgs e)
		{
			textCode3.Text	= ValidateText(textCode3.Text);
			if (textCode3.Text.Length == 5)
				textCode4.Focus();		
		}

		private void textCode4_TextChanged(object sender, System.EventArgs e)
		{
			textCode4.Text	= ValidateText(textCode4.Text);
			if (textCode4.Text.Length == 5)
				buttonNext.Focus();	
		}

		/// <summary>
		/// Keeps only the characters Char.IsNumber accepts, so "12a34" becomes "1234".
		/// </summary>
		private string ValidateText(string strInput)
		{
			string	strTemp		= "";
			foreach (char c in strInput.ToCharArray())
			{
				if (Char.IsNumber(c))
					strTemp	+= c.ToString();
			}
			return strTemp;
		}

		/// <summary>
		/// Opens the LinkData registered for the link area in InitializeComponent with the shell's
		/// default handler.
		/// </summary>
		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string strTarget	= e.Link.LinkData as string;
			System.Diagnostics.Process.Start(strTarget);
		}
	}
}
