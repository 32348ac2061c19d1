using System;
using System.Drawing;
using System.Windows.Forms;

namespace FileStat
{
	/// <summary>
	/// Shows the product name and maker, closed by OK.
	/// </summary>
	public class About : Form
	{
		private Label labelProduct;
		private Label labelMaker;
		private Button buttonOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public About()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.labelProduct = new System.Windows.Forms.Label();
			this.labelMaker = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelProduct
			// 
			this.labelProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelProduct.Location = new System.Drawing.Point(16, 16);
			this.labelProduct.Name = "labelProduct";
			this.labelProduct.Size = new System.Drawing.Size(264, 24);
			this.labelProduct.TabIndex = 0;
			this.labelProduct.Text = "FileMaid 1.0";
			// 
			// labelMaker
			// 
			this.labelMaker.Location = new System.Drawing.Point(16, 48);
			this.labelMaker.Name = "labelMaker";
			this.labelMaker.Size = new System.Drawing.Size(264, 24);
			this.labelMaker.TabIndex = 1;
			this.labelMaker.Text = "CyraVel Corporation";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(104, 88);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(88, 24);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "OK";
			// 
			// About
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(296, 128);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.labelMaker);
			this.Controls.Add(this.labelProduct);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About FileMaid";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
