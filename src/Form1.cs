/*
 * Implements the main window of a Windows Forms tool that finds files not accessed, or not
 * modified, since a chosen date. It summarizes those files by extension and lets the user check
 * files and folders to export their names or delete them, optionally after a backup. Main checks
 * the OS version through WMI before it shows the form. butStart_Click builds a fresh Result in
 * ResetControls and runs SearchThread.Go on a new thread; UpdateForm, when given progress -1,
 * fills the summary grid and the folder tree. Check state lives in FolderInfoObject nodes
 * (CheckedState, FilesChecked) and in FileInfoObject.Selected, and the AfterCheck and ItemCheck
 * handlers keep the tree and the list in step. Export and delete walk the tree recursively and are
 * gated by CheckActivation, which verifies a signed activation file against an embedded RSA key.
 */
namespace FileStat {
	using System;
	using System.Drawing;
	using System.Collections;
	using System.IO;
	using System.ComponentModel;
	using System.Data;
	using System.Windows.Forms;
	using System.Threading;
	using System.Diagnostics;
	using System.Management;
	using System.Security.Cryptography;

	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form {
		// Define the delegates we're going to need for asynchronous
		// method calls.
		private delegate void UpdateGridDelegate ();
		private delegate void UpdateFormDelegate(string strStat, string strNumber, string strSize, int intProgress);

		/// <summary>
		/// Public RSA key, loaded in the constructor from the embedded "Certificate" resource;
		/// CheckActivation verifies activation signatures against it.
		/// </summary>
		private RSACryptoServiceProvider cert;

		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.DateTimePicker dateAccess;
		private System.Windows.Forms.DateTimePicker dateModify;
		private System.Windows.Forms.Button butStart;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textNumber;
		private System.Windows.Forms.TextBox textSize;
		private System.Windows.Forms.RadioButton radioAccess;
		private System.Windows.Forms.RadioButton radioModify;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label labelStat;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.Label labelModify;
		private System.Windows.Forms.Label labelAccess;
		private System.Windows.Forms.Button butBrowse;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textPath;
		private System.Windows.Forms.TabControl tabCollection;
		private System.Windows.Forms.TabPage tabSearch;
		private System.Windows.Forms.TabPage tabDelete;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.ColumnHeader colSize;
		private System.Windows.Forms.ColumnHeader colDateAccessed;
		private System.Windows.Forms.ColumnHeader colDateModified;
		private System.Windows.Forms.Label labelResult;
		private System.Windows.Forms.Label labelSelect;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		/// <summary>
		/// Summary table built by MakeTable and filled in UpdateForm; it is passed into each new
		/// Result by ResetControls.
		/// </summary>
		private DataTable myTable;
		/// <summary>
		/// Worker thread running SearchThread.Go; it is aborted by Cancel and on close when
		/// bThreadAlive is set.
		/// </summary>
		private Thread searchThread;
		private ListViewColumnSorter lvwColumnSorter;
		private TextBox textCurrentPath;
		private CheckBox checkBackup;
		private TextBox textBackupFolder;
		private Button butBackupFolder;
		public StatusBar statusBar2;
		private StatusBarPanel statusBarPanel1;
		private StatusBarPanel statusBarPanel2;
		/// <summary>
		/// Kept in fields so the handlers can be detached with -= while code changes check states,
		/// which stops programmatic changes from being counted as user clicks.
		/// </summary>
		private System.Windows.Forms.ItemCheckEventHandler itemCheckEventHandler;
		private System.Windows.Forms.TreeViewEventHandler afterCheckEventHandler;
		private MainMenu mainMenu1;
		private MenuItem menuFile;
		private MenuItem menuExit;
		private MenuItem menuView;
		private MenuItem menuDetails;
		private MenuItem menuList;
		private ContextMenu contextMenu1;
		private MenuItem menuItem8;
		private MenuItem menuItemName;
		private MenuItem menuItemExtension;
		private MenuItem menuItemType;
		private MenuItem menuItemSize;
		private MenuItem menuItemAccess;
		private MenuItem menuItemModify;
		private HelpProvider helpProvider1;
		private ColumnHeader colExtension;
		private ColumnHeader colType;
		private Button butExport;
		private Button butDelete;
		private MenuItem menuSort;
		private MenuItem menuHelp;
		private MenuItem menuAppHelp;
		private MenuItem menuRegister;
		private MenuItem menuUpdate;
		private MenuItem menuAbout;

		/// <summary>
		/// Holds the search parameters and results for the current run; ResetControls replaces it
		/// before every search, and export and delete reuse its decFileNumber and decFileSize
		/// counters as running totals.
		/// </summary>
		public Result myResult = new Result();
		public bool bThreadAlive;
		/// <summary>
		/// Started by PopulateTreeView after each completed search and aborted by ResetControls
		/// before the next one.
		/// </summary>
		private System.Threading.Thread updateStatBarThread;
		#region Designer Code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private GroupBox groupDates;
		private GroupBox groupSearch;
		private GroupBox groupExport;
		private GroupBox groupDelete;
		private ImageList imageStateList;
		private OpenFileDialog openFileDialog1;
		private SaveFileDialog saveFileDialog1;
		private System.ComponentModel.IContainer components;
		// define its color property
		public static Color colSomeChecked = Color.DarkGray;
		public TreeView treeView1;
		public CustomListView listView1;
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
					// The status-bar thread is aborted here only when disposing with a non-null
					// components container.
					if(updateStatBarThread != null) 
					{
						updateStatBarThread.Abort();
					}
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		public Form1() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			dateAccess.Value = System.DateTime.Now;
			dateModify.Value = System.DateTime.Now;
			lvwColumnSorter = new ListViewColumnSorter();
			listView1.ListViewItemSorter = lvwColumnSorter;
			// Loads three checkbox images from the "FileStat.Images" resource; only the first two
			// (unchecked, checked) go into the list view's StateImageList.
			imageStateList = new ImageList();
			System.Resources.ResourceManager resource = 
				new System.Resources.ResourceManager("FileStat.Images",
				System.Reflection.Assembly.GetExecutingAssembly());
			imageStateList.Images.Add((Image)resource.GetObject("checkbox.bmp"));
			imageStateList.Images.Add((Image)resource.GetObject("checkbox_checked.bmp"));
			imageStateList.Images.Add((Image)resource.GetObject("checkbox_somechecked.bmp"));
			listView1.StateImageList = new ImageList();
			listView1.StateImageList.Images.Add(imageStateList.Images[0]);
			listView1.StateImageList.Images.Add(imageStateList.Images[1]);
			// The small image list starts empty and is refilled with one icon per row each time
			// PopulateListView builds a folder's rows.
			listView1.SmallImageList = new System.Windows.Forms.ImageList();
			listView1.SmallImageList.ImageSize = new System.Drawing.Size(16, 16);
			listView1.SmallImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			listView1.SmallImageList.TransparentColor = Color.Transparent;
			// save the EventHandler lest later we want to detach it again
			afterCheckEventHandler = 
				new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCheck);
			// AfterCheck is wired here rather than in InitializeComponent so the handler instance
			// is kept in afterCheckEventHandler for later detaching.
			treeView1.AfterCheck += afterCheckEventHandler;
			itemCheckEventHandler =	
				new ItemCheckEventHandler(listView1_ItemCheck);
			listView1.ItemCheck += itemCheckEventHandler;
			resource = new System.Resources.ResourceManager("FileStat.Certificate",
				System.Reflection.Assembly.GetExecutingAssembly());
			cert = new RSACryptoServiceProvider();
			// The key XML comes from an embedded resource; if the resource is missing or malformed
			// the constructor throws and the form is not created.
			cert.FromXmlString((string)resource.GetObject("Certificate"));
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
            this.dateAccess = new System.Windows.Forms.DateTimePicker();
            this.dateModify = new System.Windows.Forms.DateTimePicker();
            this.labelModify = new System.Windows.Forms.Label();
            this.labelAccess = new System.Windows.Forms.Label();
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            this.butStart = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.textNumber = new System.Windows.Forms.TextBox();
            this.textSize = new System.Windows.Forms.TextBox();
            this.radioAccess = new System.Windows.Forms.RadioButton();
            this.radioModify = new System.Windows.Forms.RadioButton();
            this.groupDates = new System.Windows.Forms.GroupBox();
            this.butCancel = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelStat = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.tabCollection = new System.Windows.Forms.TabControl();
            this.tabSearch = new System.Windows.Forms.TabPage();
            this.groupSearch = new System.Windows.Forms.GroupBox();
            this.butBrowse = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.textPath = new System.Windows.Forms.TextBox();
            this.tabDelete = new System.Windows.Forms.TabPage();
            this.textCurrentPath = new System.Windows.Forms.TextBox();
            this.groupExport = new System.Windows.Forms.GroupBox();
            this.butExport = new System.Windows.Forms.Button();
            this.statusBar2 = new System.Windows.Forms.StatusBar();
            this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
            this.groupDelete = new System.Windows.Forms.GroupBox();
            this.checkBackup = new System.Windows.Forms.CheckBox();
            this.textBackupFolder = new System.Windows.Forms.TextBox();
            this.butBackupFolder = new System.Windows.Forms.Button();
            this.butDelete = new System.Windows.Forms.Button();
            this.labelSelect = new System.Windows.Forms.Label();
            this.labelResult = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.listView1 = new FileStat.CustomListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colSize = new System.Windows.Forms.ColumnHeader();
            this.colExtension = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colDateAccessed = new System.Windows.Forms.ColumnHeader();
            this.colDateModified = new System.Windows.Forms.ColumnHeader();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuFile = new System.Windows.Forms.MenuItem();
            this.menuExit = new System.Windows.Forms.MenuItem();
            this.menuView = new System.Windows.Forms.MenuItem();
            this.menuDetails = new System.Windows.Forms.MenuItem();
            this.menuList = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuSort = new System.Windows.Forms.MenuItem();
            this.menuItemName = new System.Windows.Forms.MenuItem();
            this.menuItemSize = new System.Windows.Forms.MenuItem();
            this.menuItemExtension = new System.Windows.Forms.MenuItem();
            this.menuItemType = new System.Windows.Forms.MenuItem();
            this.menuItemAccess = new System.Windows.Forms.MenuItem();
            this.menuItemModify = new System.Windows.Forms.MenuItem();
            this.menuHelp = new System.Windows.Forms.MenuItem();
            this.menuAppHelp = new System.Windows.Forms.MenuItem();
            this.menuRegister = new System.Windows.Forms.MenuItem();
            this.menuUpdate = new System.Windows.Forms.MenuItem();
            this.menuAbout = new System.Windows.Forms.MenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.groupDates.SuspendLayout();
            this.tabCollection.SuspendLayout();
            this.tabSearch.SuspendLayout();
            this.groupSearch.SuspendLayout();
            this.tabDelete.SuspendLayout();
            this.groupExport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
            this.groupDelete.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dateAccess
            // 
            this.dateAccess.Location = new System.Drawing.Point(40, 56);
            this.dateAccess.Name = "dateAccess";
            this.dateAccess.Size = new System.Drawing.Size(168, 22);
            this.dateAccess.TabIndex = 6;
            // 
            // dateModify
            // 
            this.dateModify.Enabled = false;
            this.dateModify.Location = new System.Drawing.Point(40, 144);
            this.dateModify.Name = "dateModify";
            this.dateModify.Size = new System.Drawing.Size(168, 22);
            this.dateModify.TabIndex = 8;
            this.dateModify.TabStop = false;
            // 
            // labelModify
            // 
            this.labelModify.Enabled = false;
            this.labelModify.Location = new System.Drawing.Point(40, 104);
            this.labelModify.Name = "labelModify";
            this.labelModify.Size = new System.Drawing.Size(168, 32);
            this.labelModify.TabIndex = 6;
            this.labelModify.Text = "Find files that have not been modified since:";
            // 
            // labelAccess
            // 
            this.labelAccess.Location = new System.Drawing.Point(40, 16);
            this.labelAccess.Name = "labelAccess";
            this.labelAccess.Size = new System.Drawing.Size(168, 32);
            this.labelAccess.TabIndex = 7;
            this.labelAccess.Text = "Find files that have not been accessed since:";
            // 
            // dataGrid1
            // 
            this.dataGrid1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dataGrid1.CaptionText = "Total summary";
            this.dataGrid1.DataMember = "";
            this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid1.Location = new System.Drawing.Point(256, 16);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.PreferredColumnWidth = 100;
            this.dataGrid1.Size = new System.Drawing.Size(302, 510);
            this.dataGrid1.TabIndex = 11;
            this.dataGrid1.TabStop = false;
            // 
            // butStart
            // 
            this.butStart.Location = new System.Drawing.Point(32, 328);
            this.butStart.Name = "butStart";
            this.butStart.Size = new System.Drawing.Size(88, 24);
            this.butStart.TabIndex = 9;
            this.butStart.Text = "Find files";
            this.butStart.Click += new System.EventHandler(this.butStart_Click);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(48, 376);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(80, 16);
            this.label5.TabIndex = 17;
            this.label5.Text = "Files found:";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(48, 416);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(72, 16);
            this.label6.TabIndex = 18;
            this.label6.Text = "Data (MB):";
            // 
            // textNumber
            // 
            this.textNumber.Location = new System.Drawing.Point(136, 376);
            this.textNumber.Name = "textNumber";
            this.textNumber.ReadOnly = true;
            this.textNumber.Size = new System.Drawing.Size(80, 22);
            this.textNumber.TabIndex = 19;
            this.textNumber.TabStop = false;
            this.textNumber.Text = "";
            // 
            // textSize
            // 
            this.textSize.Location = new System.Drawing.Point(136, 416);
            this.textSize.Name = "textSize";
            this.textSize.ReadOnly = true;
            this.textSize.Size = new System.Drawing.Size(80, 22);
            this.textSize.TabIndex = 20;
            this.textSize.TabStop = false;
            this.textSize.Text = "";
            // 
            // radioAccess
            // 
            this.radioAccess.Checked = true;
            this.radioAccess.Location = new System.Drawing.Point(16, 59);
            this.radioAccess.Name = "radioAccess";
            this.radioAccess.Size = new System.Drawing.Size(16, 16);
            this.radioAccess.TabIndex = 5;
            this.radioAccess.TabStop = true;
            this.radioAccess.CheckedChanged += new System.EventHandler(this.radioAccess_CheckedChanged);
            // 
            // radioModify
            // 
            this.radioModify.Location = new System.Drawing.Point(16, 147);
            this.radioModify.Name = "radioModify";
            this.radioModify.Size = new System.Drawing.Size(16, 16);
            this.radioModify.TabIndex = 7;
            this.radioModify.CheckedChanged += new System.EventHandler(this.radioModify_CheckedChanged);
            // 
            // groupDates
            // 
            this.groupDates.Controls.Add(this.dateModify);
            this.groupDates.Controls.Add(this.dateAccess);
            this.groupDates.Controls.Add(this.labelModify);
            this.groupDates.Controls.Add(this.radioModify);
            this.groupDates.Controls.Add(this.labelAccess);
            this.groupDates.Controls.Add(this.radioAccess);
            this.groupDates.Location = new System.Drawing.Point(16, 128);
            this.groupDates.Name = "groupDates";
            this.groupDates.Size = new System.Drawing.Size(224, 184);
            this.groupDates.TabIndex = 4;
            this.groupDates.TabStop = false;
            // 
            // butCancel
            // 
            this.butCancel.Location = new System.Drawing.Point(136, 328);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(88, 24);
            this.butCancel.TabIndex = 10;
            this.butCancel.Text = "Cancel";
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(16, 488);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(224, 16);
            this.progressBar1.TabIndex = 23;
            // 
            // labelStat
            // 
            this.labelStat.Location = new System.Drawing.Point(16, 456);
            this.labelStat.Name = "labelStat";
            this.labelStat.Size = new System.Drawing.Size(224, 16);
            this.labelStat.TabIndex = 24;
            this.labelStat.Text = "Status: Not running";
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.SelectedPath = "C:\\";
            this.folderBrowserDialog1.ShowNewFolderButton = false;
            // 
            // tabCollection
            // 
            this.tabCollection.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tabCollection.Controls.Add(this.tabSearch);
            this.tabCollection.Controls.Add(this.tabDelete);
            this.tabCollection.Location = new System.Drawing.Point(8, 8);
            this.tabCollection.Name = "tabCollection";
            this.tabCollection.SelectedIndex = 0;
            this.tabCollection.Size = new System.Drawing.Size(572, 564);
            this.tabCollection.TabIndex = 0;
            this.tabCollection.SelectedIndexChanged += new System.EventHandler(this.tabCollection_SelectedIndexChanged);
            // 
            // tabSearch
            // 
            this.tabSearch.Controls.Add(this.groupSearch);
            this.tabSearch.Controls.Add(this.groupDates);
            this.tabSearch.Controls.Add(this.labelStat);
            this.tabSearch.Controls.Add(this.progressBar1);
            this.tabSearch.Controls.Add(this.butCancel);
            this.tabSearch.Controls.Add(this.butStart);
            this.tabSearch.Controls.Add(this.dataGrid1);
            this.tabSearch.Controls.Add(this.textSize);
            this.tabSearch.Controls.Add(this.textNumber);
            this.tabSearch.Controls.Add(this.label6);
            this.tabSearch.Controls.Add(this.label5);
            this.tabSearch.Location = new System.Drawing.Point(4, 25);
            this.tabSearch.Name = "tabSearch";
            this.tabSearch.Size = new System.Drawing.Size(564, 535);
            this.tabSearch.TabIndex = 0;
            this.tabSearch.Text = "Search";
            // 
            // groupSearch
            // 
            this.groupSearch.Controls.Add(this.butBrowse);
            this.groupSearch.Controls.Add(this.label3);
            this.groupSearch.Controls.Add(this.textPath);
            this.groupSearch.Location = new System.Drawing.Point(16, 8);
            this.groupSearch.Name = "groupSearch";
            this.groupSearch.Size = new System.Drawing.Size(224, 112);
            this.groupSearch.TabIndex = 1;
            this.groupSearch.TabStop = false;
            // 
            // butBrowse
            // 
            this.butBrowse.Location = new System.Drawing.Point(16, 72);
            this.butBrowse.Name = "butBrowse";
            this.butBrowse.Size = new System.Drawing.Size(72, 24);
            this.butBrowse.TabIndex = 3;
            this.butBrowse.Text = "Browse";
            this.butBrowse.Click += new System.EventHandler(this.butBrowse_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(168, 16);
            this.label3.TabIndex = 9;
            this.label3.Text = "Search path:";
            // 
            // textPath
            // 
            this.textPath.Location = new System.Drawing.Point(16, 40);
            this.textPath.Name = "textPath";
            this.textPath.Size = new System.Drawing.Size(192, 22);
            this.textPath.TabIndex = 2;
            this.textPath.Text = "";
            // 
            // tabDelete
            // 
            this.tabDelete.Controls.Add(this.textCurrentPath);
            this.tabDelete.Controls.Add(this.groupExport);
            this.tabDelete.Controls.Add(this.statusBar2);
            this.tabDelete.Controls.Add(this.groupDelete);
            this.tabDelete.Controls.Add(this.labelSelect);
            this.tabDelete.Controls.Add(this.labelResult);
            this.tabDelete.Controls.Add(this.panel1);
            this.tabDelete.Location = new System.Drawing.Point(4, 25);
            this.tabDelete.Name = "tabDelete";
            this.tabDelete.Size = new System.Drawing.Size(564, 535);
            this.tabDelete.TabIndex = 1;
            this.tabDelete.Text = "Delete/Export";
            this.tabDelete.Click += new System.EventHandler(this.tabDelete_Click);
            // 
            // textCurrentPath
            // 
            this.textCurrentPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.textCurrentPath.Location = new System.Drawing.Point(8, 72);
            this.textCurrentPath.Name = "textCurrentPath";
            this.textCurrentPath.ReadOnly = true;
            this.textCurrentPath.Size = new System.Drawing.Size(548, 22);
            this.textCurrentPath.TabIndex = 1;
            this.textCurrentPath.Text = "";
            // 
            // groupExport
            // 
            this.groupExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.groupExport.Controls.Add(this.butExport);
            this.groupExport.Enabled = false;
            this.groupExport.Location = new System.Drawing.Point(280, 403);
            this.groupExport.Name = "groupExport";
            this.groupExport.Size = new System.Drawing.Size(280, 128);
            this.groupExport.TabIndex = 13;
            this.groupExport.TabStop = false;
            this.groupExport.Text = "Export selected filenames";
            // 
            // butExport
            // 
            this.butExport.Location = new System.Drawing.Point(16, 56);
            this.butExport.Name = "butExport";
            this.butExport.Size = new System.Drawing.Size(80, 24);
            this.butExport.TabIndex = 8;
            this.butExport.Text = "Export";
            this.butExport.Click += new System.EventHandler(this.butExport_Click);
            // 
            // statusBar2
            // 
            this.statusBar2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusBar2.Dock = System.Windows.Forms.DockStyle.None;
            this.statusBar2.Location = new System.Drawing.Point(8, 371);
            this.statusBar2.Name = "statusBar2";
            this.statusBar2.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanel1,
            this.statusBarPanel2});
            this.statusBar2.ShowPanels = true;
            this.statusBar2.Size = new System.Drawing.Size(548, 24);
            this.statusBar2.SizingGrip = false;
            this.statusBar2.TabIndex = 12;
            this.statusBar2.Text = "statusBar2";
            // 
            // statusBarPanel1
            // 
            this.statusBarPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.statusBarPanel1.MinWidth = 220;
            this.statusBarPanel1.ToolTipText = "Files present in current folder";
            this.statusBarPanel1.Width = 266;
            // 
            // statusBarPanel2
            // 
            this.statusBarPanel2.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.statusBarPanel2.MinWidth = 220;
            this.statusBarPanel2.ToolTipText = "Files selected in current folder";
            this.statusBarPanel2.Width = 266;
            // 
            // groupDelete
            // 
            this.groupDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.groupDelete.Controls.Add(this.checkBackup);
            this.groupDelete.Controls.Add(this.textBackupFolder);
            this.groupDelete.Controls.Add(this.butBackupFolder);
            this.groupDelete.Controls.Add(this.butDelete);
            this.groupDelete.Enabled = false;
            this.groupDelete.Location = new System.Drawing.Point(8, 403);
            this.groupDelete.Name = "groupDelete";
            this.groupDelete.Size = new System.Drawing.Size(264, 128);
            this.groupDelete.TabIndex = 11;
            this.groupDelete.TabStop = false;
            this.groupDelete.Text = "Delete selected files";
            // 
            // checkBackup
            // 
            this.checkBackup.Location = new System.Drawing.Point(16, 29);
            this.checkBackup.Name = "checkBackup";
            this.checkBackup.Size = new System.Drawing.Size(232, 19);
            this.checkBackup.TabIndex = 4;
            this.checkBackup.Text = "Backup files before deletion";
            this.checkBackup.CheckedChanged += new System.EventHandler(this.checkBackup_CheckedChanged);
            // 
            // textBackupFolder
            // 
            this.textBackupFolder.Enabled = false;
            this.textBackupFolder.Location = new System.Drawing.Point(16, 56);
            this.textBackupFolder.Name = "textBackupFolder";
            this.textBackupFolder.Size = new System.Drawing.Size(136, 22);
            this.textBackupFolder.TabIndex = 5;
            this.textBackupFolder.Text = "";
            // 
            // butBackupFolder
            // 
            this.butBackupFolder.Enabled = false;
            this.butBackupFolder.Location = new System.Drawing.Point(168, 56);
            this.butBackupFolder.Name = "butBackupFolder";
            this.butBackupFolder.Size = new System.Drawing.Size(80, 24);
            this.butBackupFolder.TabIndex = 6;
            this.butBackupFolder.Text = "Browse";
            this.butBackupFolder.Click += new System.EventHandler(this.butBackupFolder_Click);
            // 
            // butDelete
            // 
            this.butDelete.Location = new System.Drawing.Point(16, 88);
            this.butDelete.Name = "butDelete";
            this.butDelete.Size = new System.Drawing.Size(80, 24);
            this.butDelete.TabIndex = 7;
            this.butDelete.Text = "Delete";
            this.butDelete.Click += new System.EventHandler(this.butDelete_Click);
            // 
            // labelSelect
            // 
            this.labelSelect.Location = new System.Drawing.Point(8, 48);
            this.labelSelect.Name = "labelSelect";
            this.labelSelect.Size = new System.Drawing.Size(496, 24);
            this.labelSelect.TabIndex = 6;
            this.labelSelect.Text = "Click to select the check box of any file or folder you want to delete.";
            // 
            // labelResult
            // 
            this.labelResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelResult.Location = new System.Drawing.Point(8, 16);
            this.labelResult.Name = "labelResult";
            this.labelResult.Size = new System.Drawing.Size(496, 24);
            this.labelResult.TabIndex = 5;
            this.labelResult.Text = "You must perform a search from the \"Search\" tab before you can delete files.";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.listView1);
            this.panel1.Controls.Add(this.splitter1);
            this.panel1.Controls.Add(this.treeView1);
            this.panel1.Location = new System.Drawing.Point(8, 96);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(548, 275);
            this.panel1.TabIndex = 3;
            // 
            // listView1
            // 
            this.listView1.AllowColumnReorder = true;
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colSize,
            this.colExtension,
            this.colType,
            this.colDateAccessed,
            this.colDateModified});
            this.listView1.ContextMenu = this.contextMenu1;
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new System.Drawing.Point(187, 0);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(361, 275);
            this.listView1.TabIndex = 3;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
            this.listView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDown);
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            this.listView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.Column_Click);
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 130;
            // 
            // colSize
            // 
            this.colSize.Text = "Size";
            this.colSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colSize.Width = 93;
            // 
            // colExtension
            // 
            this.colExtension.Text = "Extension";
            this.colExtension.Width = 71;
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 113;
            // 
            // colDateAccessed
            // 
            this.colDateAccessed.Text = "Accessed";
            this.colDateAccessed.Width = 140;
            // 
            // colDateModified
            // 
            this.colDateModified.Text = "Modified";
            this.colDateModified.Width = 140;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(184, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 275);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // treeView1
            // 
            this.treeView1.CheckBoxes = true;
            this.treeView1.ContextMenu = this.contextMenu1;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeView1.ImageIndex = -1;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = -1;
            this.treeView1.Size = new System.Drawing.Size(184, 275);
            this.treeView1.TabIndex = 2;
            this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Extension";
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFile,
            this.menuView,
            this.menuHelp});
            // 
            // menuFile
            // 
            this.menuFile.Index = 0;
            this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuExit});
            this.menuFile.Text = "&File";
            // 
            // menuExit
            // 
            this.menuExit.Index = 0;
            this.menuExit.Text = "E&xit";
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // menuView
            // 
            this.menuView.Index = 1;
            this.menuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuDetails,
            this.menuList,
            this.menuItem8,
            this.menuSort});
            this.menuView.Text = "&View";
            // 
            // menuDetails
            // 
            this.menuDetails.Checked = true;
            this.menuDetails.Index = 0;
            this.menuDetails.RadioCheck = true;
            this.menuDetails.Text = "&Details";
            this.menuDetails.Click += new System.EventHandler(this.menuDetails_Click);
            // 
            // menuList
            // 
            this.menuList.Index = 1;
            this.menuList.RadioCheck = true;
            this.menuList.Text = "&List";
            this.menuList.Click += new System.EventHandler(this.menuList_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 2;
            this.menuItem8.Text = "-";
            // 
            // menuSort
            // 
            this.menuSort.Index = 3;
            this.menuSort.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemName,
            this.menuItemSize,
            this.menuItemExtension,
            this.menuItemType,
            this.menuItemAccess,
            this.menuItemModify});
            this.menuSort.Text = "&Sort files by";
            // 
            // menuItemName
            // 
            this.menuItemName.Checked = true;
            this.menuItemName.Index = 0;
            this.menuItemName.RadioCheck = true;
            this.menuItemName.Text = "&Name";
            this.menuItemName.Click += new System.EventHandler(this.menuItemSort_Click);
            // 
            // menuItemSize
            // 
            this.menuItemSize.Index = 1;
            this.menuItemSize.RadioCheck = true;
            this.menuItemSize.Text = "&Size";
            this.menuItemSize.Click += new System.EventHandler(this.menuItemSort_Click);
            // 
            // menuItemExtension
            // 
            this.menuItemExtension.Index = 2;
            this.menuItemExtension.RadioCheck = true;
            this.menuItemExtension.Text = "&Extension";
            this.menuItemExtension.Click += new System.EventHandler(this.menuItemSort_Click);
            // 
            // menuItemType
            // 
            this.menuItemType.Index = 3;
            this.menuItemType.RadioCheck = true;
            this.menuItemType.Text = "&Type";
            this.menuItemType.Click += new System.EventHandler(this.menuItemSort_Click);
            // 
            // menuItemAccess
            // 
            this.menuItemAccess.Index = 4;
            this.menuItemAccess.RadioCheck = true;
            this.menuItemAccess.Text = "&Access date";
            this.menuItemAccess.Click += new System.EventHandler(this.menuItemSort_Click);
            // 
            // menuItemModify
            // 
            this.menuItemModify.Index = 5;
            this.menuItemModify.RadioCheck = true;
            this.menuItemModify.Text = "&Modify date";
            this.menuItemModify.Click += new System.EventHandler(this.menuItemSort_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.Index = 2;
            this.menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuAppHelp,
            this.menuRegister,
            this.menuUpdate,
            this.menuAbout});
            this.menuHelp.Text = "&Help";
            // 
            // menuAppHelp
            // 
            this.menuAppHelp.Index = 0;
            this.menuAppHelp.Text = "FileMaid &Help";
            this.menuAppHelp.Click += new System.EventHandler(this.menuAppHelp_Click);
            // 
            // menuRegister
            // 
            this.menuRegister.Index = 1;
            this.menuRegister.Text = "&Licensing";
            this.menuRegister.Click += new System.EventHandler(this.menuRegister_Click);
            // 
            // menuUpdate
            // 
            this.menuUpdate.Index = 2;
            this.menuUpdate.Text = "Check for &updates";
            this.menuUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuAbout
            // 
            this.menuAbout.Index = 3;
            this.menuAbout.Text = "&About";
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // Form1
            // 
            this.AcceptButton = this.butStart;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(592, 585);
            this.Controls.Add(this.tabCollection);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu1;
            this.MinimumSize = new System.Drawing.Size(500, 617);
            this.Name = "Form1";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "FileMaid 1.0 - CyraVel Corporation";
            this.Closed += new System.EventHandler(this.Form1_Closed);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.groupDates.ResumeLayout(false);
            this.tabCollection.ResumeLayout(false);
            this.tabSearch.ResumeLayout(false);
            this.groupSearch.ResumeLayout(false);
            this.tabDelete.ResumeLayout(false);
            this.groupExport.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
            this.groupDelete.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() {
			bool bOK = false;
			try {
				// check Windows version
				string strVer = "0";
				// Asks WMI for the OS version; if several objects came back, the last Version read
				// would win.
				ManagementObjectSearcher searcher = 
					new ManagementObjectSearcher("Select * From Win32_OperatingSystem");            
				foreach (ManagementObject queryObj in searcher.Get()) {
					strVer = (string)queryObj["Version"];
				}
				// Only the part before the first dot is compared, so a version string such as
				// "4.x" gives 4 and is rejected. If WMI returns nothing, strVer stays "0" and is
				// rejected the same way.
				if (int.Parse(strVer.Split('.')[0]) < 5) {
					MessageBox.Show("Only Windows 2000 or later is supported",
						"Incompatible OS Version", MessageBoxButtons.OK,
						MessageBoxIcon.Error);
					bOK = false;
				} else {
					bOK = true;
				}
			} catch(Exception e) {
				MessageBox.Show(
					"WMI must be running.\n\nError: " + e.Message,
					"WMI error", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
				bOK = false;
			}
			// Directory of the executable including its trailing separator, for example "C:\Apps\"
			// for "C:\Apps\Tool.exe".
			string appPath = Application.ExecutablePath.Substring(0,
				Application.ExecutablePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
			string[] files = Directory.GetFiles(appPath, "*.faf");
			// GetUpperBound(0) > 0 means two or more .faf files. This is only a warning; the form
			// still starts.
			if (files != null && files.GetUpperBound(0) > 0 ) {
				MessageBox.Show(
					"You have more than one FileMaid Activation File (.faf) in the current directory.\n" +
					"Having more than one .faf file may break activation of the program", 
					"Multiple .faf files found", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
			if(bOK) {
				Application.Run(new Form1());
			}
		}
		private void Form1_Closed(object sender, System.EventArgs e)
		{
			// bThreadAlive is read but not set by the Start handler; within this class it is
			// cleared only by butCancel_Click.
			if(bThreadAlive) {
				searchThread.Abort();
			}
		}

		// Establish autoentering of Enter Key:
		private void tabCollection_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Enter starts a search only on the Search tab; on the Delete/Export tab no button
			// takes Enter.
			if(tabCollection.SelectedIndex == 0) {
				this.AcceptButton = butStart;
			}
			if(tabCollection.SelectedIndex == 1) {
				this.AcceptButton = null;
			}
		}

		private void menuDetails_Click(object sender, System.EventArgs e)
		{
			menuDetails.Checked = true;
			menuList.Checked = false;
			listView1.View = System.Windows.Forms.View.Details;
		}

		private void menuList_Click(object sender, System.EventArgs e)
		{
			menuDetails.Checked = false;
			menuList.Checked = true;
			listView1.View = System.Windows.Forms.View.List;
		}

		private void menuItemSort_Click(object sender, System.EventArgs e)
		{
			// The menu text minus its accelerator "&" ("&Access date" becomes "Access date")
			// selects the case in itemSort.
			itemSort(((MenuItem)sender).Text.Replace("&", ""), menuSort);
		}
		/// <summary>
		/// Click handler for the Expand/Collapse items that treeView1_MouseDown creates; it acts on
		/// SelectedNode, which that handler has just moved to the node under the mouse.
		/// </summary>
		private void menuItemCollapse_Click(object sender, System.EventArgs e)
		{
			treeView1.BeginUpdate();
			// Strips "&" so "E&xpand" compares equal to "Expand".
			string strCommand = ((MenuItem)sender).Text.Replace("&", "");
			if(strCommand == "Expand") {
				treeView1.SelectedNode.ExpandAll();
			}
			if(strCommand == "Collapse") {
				treeView1.SelectedNode.Collapse();
			}
			treeView1.EndUpdate();
		}
		/// <summary>
		/// Unchecks every sort item, then maps the label to the list column index (0 Name through 5
		/// Modified, the order of listView1's columns) and always sorts ascending. An unknown label
		/// leaves the sorter as it was but still clears the checks and re-sorts.
		/// </summary>
		private void itemSort(string strSort, MenuItem myItem)
		{
			for(int i=0; i<myItem.MenuItems.Count; i++){
				myItem.MenuItems[i].Checked = false;
			}
			switch(strSort) {
				case "Name":
					lvwColumnSorter.SortColumn = 0;
					lvwColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
					menuSort.MenuItems[0].Checked = true;
					break;
				case "Size":
					lvwColumnSorter.SortColumn = 1;
					lvwColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
					menuSort.MenuItems[1].Checked = true;
					break;
				case "Extension":
					lvwColumnSorter.SortColumn = 2;
					lvwColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
					menuSort.MenuItems[2].Checked = true;
					break;
				case "Type":
					lvwColumnSorter.SortColumn = 3;
					lvwColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
					menuSort.MenuItems[3].Checked = true;
					break;
				case "Access date":
					lvwColumnSorter.SortColumn = 4;
					lvwColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
					menuSort.MenuItems[4].Checked = true;
					break;
				case "Modify date":
					lvwColumnSorter.SortColumn = 5;
					lvwColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
					menuSort.MenuItems[5].Checked = true;
					break;
			}
			// Re-sorts the current rows using lvwColumnSorter's updated SortColumn and Order.
			listView1.Sort();
		}

		private void menuAbout_Click(object sender, System.EventArgs e)
		{
			About myAbout = new About();
			myAbout.ShowDialog();
		}

		private void menuAppHelp_Click(object sender, System.EventArgs e)
		{
			try{
				if(File.Exists("FileMaid.chm")) {
					Process.Start("FileMaid.chm");
				} else {
					MessageBox.Show("Please make sure that FileMaid.chm is placed\nin the same directory as FileMaid.exe.",
						"Help file not found",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
			} catch(Exception) {
				MessageBox.Show(
					"Error occurred opening help file.", 
					"Error", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		private void menuRegister_Click(object sender, System.EventArgs e)
		{
			// When activation checks out only a message is shown; otherwise the activation dialog
			// opens.
			if(CheckActivation()) {
				MessageBox.Show("This version of FileMaid is activated.",
					"Activation status",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Information);
			} else {
				// clean if running 7-day evaluation licensing
				Validator.strLicenseKey = "";
				Activate ActivateForm = new Activate();
				ActivateForm.ShowDialog();
			}
		}

		// start the search and show first files
		private void butStart_Click(object sender, System.EventArgs e)
		{
			// A second click while a search is marked alive is ignored.
			if(bThreadAlive) {
				return;
			}
			// ResetControls must run first: it creates the new Result that SearchThread reads
			// through the form reference passed to it.
			ResetControls();
			FileStat.SearchThread s = new FileStat.SearchThread(this);
			// Create the thread object, passing in the SearchThread function
			// via a ThreadStart delegate. This does not start the thread.
			searchThread = new Thread(new ThreadStart(s.Go));
			// Start the thread
			searchThread.Start();
		}

		/// <summary>
		/// Only one date criterion is active at a time; ResetControls reads radioAccess.Checked to
		/// decide which picker value goes into the Result.
		/// </summary>
		private void radioAccess_CheckedChanged(object sender, System.EventArgs e)
		{
			dateAccess.Enabled = true;
			labelAccess.Enabled = true;
			dateModify.Enabled = false;
			labelModify.Enabled = false;
		}

		private void radioModify_CheckedChanged(object sender, System.EventArgs e)
		{
			dateAccess.Enabled = false;
			labelAccess.Enabled = false;
			dateModify.Enabled = true;
			labelModify.Enabled = true;
		}

		
		// Clean the grid for new results; creating new objects
		// for updates
		private void ResetControls()
		{
			// Unbinds the grid before the table is rebuilt, so stale results are not shown during
			// a new search.
			dataGrid1.SetDataBinding(null, "");
			textNumber.Text = "";
			textSize.Text = "";
			labelStat.Text = "Status: Not running";
			progressBar1.Value = 0;
			// Normalises the path: a trailing "\" is removed, then a bare drive gets it back.
			// "C:\Data\" becomes "C:\Data", while "C:\" becomes "C:" and then "C:\" again. The
			// order of the two steps matters.
			if(textPath.Text.EndsWith("\\")) {
				textPath.Text = textPath.Text.Substring(0, textPath.Text.Length -1);
			}
			if(textPath.Text.EndsWith(":")) {
				textPath.Text = textPath.Text + "\\";
			}
			// 1/1/1981 marks the criterion that is not in use; UpdateForm compares dateLastAccess
			// against this same value to tell which one was chosen.
			DateTime lastAccess = DateTime.Parse("1/1/1981");
			DateTime lastModify = DateTime.Parse("1/1/1981");
			if(radioAccess.Checked){
				lastAccess = dateAccess.Value;
			} else {
				lastModify = dateModify.Value;
			}
			// A new Result replaces the old one, so export and delete always work on the latest
			// search.
			myResult = new Result(textPath.Text, lastAccess, lastModify, myTable);
			treeView1.Nodes.Clear();
			treeView1.Select();
			listView1.Items.Clear();
			textCurrentPath.Text = "";
			statusBar2.Panels[0].Text = "";
			labelResult.Text = "";
			groupExport.Enabled = false;
			groupDelete.Enabled = false;
			// Stops the previous run's status-bar thread before the tree it reads is cleared.
			if(updateStatBarThread != null) {
				updateStatBarThread.Abort();
			}
		}
		// Update the form once the search is completed.
		// The 2 strings provide info on files found
		// for the interface. The 3rd number shows progress
		// of the thread.
		public void UpdateForm(string strStat, string strNumber,
			string strSize, int intProgress) {
			// first check if we're in the final
			// process of updating the form; then we do
			// post processing
			if(intProgress == -1) {
				// Progress -1 marks the final call: the bar resets to 0 and the summary, tree and
				// result label are built from myResult.
				intProgress = 0;
				MakeTable();
				DataRow nRow;
				decimal decSize;
				// One row per entry in myFileTypes. Sizes go from bytes to MB with two decimals;
				// for example, 5,767,168 bytes / 1024 / 1024 = 5.50.
				foreach(DictionaryEntry diItem in myResult.myFileTypes){
					nRow = myTable.NewRow();
					nRow["Extension"] = ((FileType)diItem.Value).FileExt;
					nRow["Type"] = ((FileType)diItem.Value).FileDesc;
					decSize = ((FileType)diItem.Value).FileSize;
					nRow["Size (MB)"] = decimal.Round(decSize / 1024 / 1024, 2);
					nRow["Number"] = ((FileType)diItem.Value).FileCount;
					// Extension is a unique column, so a second row with the same extension would
					// make Rows.Add throw.
					myTable.Rows.Add(nRow);
				}
				myResult.myDataSet = new DataSet();
				// The table name "FileTypes" is the data member that SetDataBinding uses below.
				myResult.myDataSet.Tables.Add(myTable);
				strStat = "Status: Not running";
				strNumber = myResult.decFileNumber.ToString();
				strSize = decimal.Round(myResult.decFileSize / 1024 / 1024, 2).ToString();
				dataGrid1.SetDataBinding(myResult.myDataSet, "FileTypes");
				// Builds the tree and starts the status-bar thread; the delete and export groups
				// become usable only after this.
				PopulateTreeView();
				string strComp = "accessed";
				DateTime date = myResult.dateLastAccess;
				// If the access date still holds the 1/1/1981 sentinel, the search was by modify
				// date, and the label reports that date instead.
				if(myResult.dateLastAccess == DateTime.Parse("1/1/1981")) {
					strComp = "modified";
					date = myResult.dateLastModify;
				}
				labelResult.Text = "Files not " + strComp + " since " + 
					date.ToString();
				groupExport.Enabled = true;
				groupDelete.Enabled = true;
			}
			// Runs on every call, so intermediate progress calls only update the status text,
			// counters and bar.
			labelStat.Text = strStat;
			textNumber.Text = strNumber;
			textSize.Text = strSize;
			progressBar1.Value = intProgress;
		}

		/// <summary>
		/// Creates a fresh FileTypes table with four read-only columns: Extension (string, unique),
		/// Type (string), Size (MB) and Number (both decimal).
		/// </summary>
		private void MakeTable()
		{
			myTable = new DataTable("FileTypes");
			DataColumn myColumn = new DataColumn();
			myColumn.DataType = System.Type.GetType("System.String");
			myColumn.ColumnName = "Extension";
			myColumn.ReadOnly = true;
			myColumn.Unique = true;
			// Add the Column to the DataColumnCollection.
			myTable.Columns.Add(myColumn);

			// Create second column.
			myColumn = new DataColumn();
			myColumn.DataType = System.Type.GetType("System.String");
            myColumn.ColumnName = "Type";
			myColumn.ReadOnly = true;
			myColumn.Unique = false;
			// Add the column to the table.
			myTable.Columns.Add(myColumn);

			// Create third column.
			myColumn = new DataColumn();
			myColumn.DataType = System.Type.GetType("System.Decimal");
			myColumn.ColumnName = "Size (MB)";
			myColumn.Caption = "Total Size";
			myColumn.ReadOnly = true;
			myColumn.Unique = false;
			// Add the column to the table.
			myTable.Columns.Add(myColumn);

			// Create fourth column.
			myColumn = new DataColumn();
			myColumn.DataType = System.Type.GetType("System.Decimal");
			myColumn.ColumnName = "Number";
			myColumn.Caption = "Total Count";
			myColumn.ReadOnly = true;
			myColumn.Unique = false;
			// Add the column to the table.
			myTable.Columns.Add(myColumn);
		}
		// Cancel end thread; reset files found
		private void butCancel_Click(object sender, System.EventArgs e)
		{
			// Only acts while a search is alive: it aborts the worker, clears the flag and resets
			// the form so partial results are discarded.
			if(bThreadAlive) {
				searchThread.Abort();
				bThreadAlive = false;
				ResetControls();
			}
		}
		// Show Browse For Folder window for setting the search path
		private void butBrowse_Click(object sender, System.EventArgs e)
		{
			// Show the FolderBrowserDialog.
			folderBrowserDialog1.SelectedPath = textPath.Text;
			// The dialog opens at the current path text; on Cancel textPath keeps its value.
			DialogResult result = this.folderBrowserDialog1.ShowDialog();
			if (result == DialogResult.OK)
			{
				textPath.Text = folderBrowserDialog1.SelectedPath;
			}
		}

		private void tabDelete_Click(object sender, System.EventArgs e)
		{
		}

		private void checkBackup_CheckedChanged(object sender, System.EventArgs e)
		{
			// The backup folder controls are usable only while backup is requested;
			// butDelete_Click reads checkBackup.Checked again when it runs.
			if(checkBackup.Checked) {
				textBackupFolder.Enabled = true;
				butBackupFolder.Enabled = true;
			} else {
				textBackupFolder.Enabled = false;
				butBackupFolder.Enabled = false;
			}
		}

		private void butBackupFolder_Click(object sender, System.EventArgs e)
		{
			// Show the FolderBrowserDialog.
			folderBrowserDialog1.SelectedPath = textBackupFolder.Text;
			DialogResult result = this.folderBrowserDialog1.ShowDialog();
			if (result == DialogResult.OK)
			{
				textBackupFolder.Text = folderBrowserDialog1.SelectedPath;
			}
		}

		private void PopulateTreeView()
		{
			// The tree gets a new image list on each run. Indices 0/1 are the root's closed and
			// open icons; 2/3, when present, come from the first subfolder.
			ImageList myImageList = new ImageList();
			myImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			myImageList.TransparentColor = Color.Transparent;
			treeView1.BeginUpdate();
			treeView1.Nodes.Clear();
			treeView1.ImageList = myImageList;
			SHFileInfo shinfo = GetFileInfo.GetFolderIcon(myResult.myFolderObject.FullName, false);
			myImageList.Images.Add(shinfo.Icon);
			shinfo = GetFileInfo.GetFolderIcon(myResult.myFolderObject.FullName, true);
			myImageList.Images.Add(shinfo.Icon);
			myResult.myFolderObject.ImageIndex = 0;
			treeView1.ImageIndex = 0;
			myResult.myFolderObject.SelectedImageIndex = 1;
			treeView1.SelectedImageIndex = 1;
			treeView1.Nodes.Add(myResult.myFolderObject);
			// When the root has subfolders, the tree's default indices switch to 2/3 so other
			// nodes use the subfolder icons, while the root keeps its explicit 0/1.
			if(myResult.myFolderObject.GetNodeCount(false) > 0) {
				shinfo = GetFileInfo.GetFolderIcon(
					((FolderInfoObject)treeView1.Nodes[0].Nodes[0]).FullName, false);
				myImageList.Images.Add(shinfo.Icon);
				shinfo = GetFileInfo.GetFolderIcon(
					((FolderInfoObject)treeView1.Nodes[0].Nodes[0]).FullName, true);
				myImageList.Images.Add(shinfo.Icon);
				treeView1.ImageIndex = 2;
				treeView1.SelectedImageIndex = 3;
			}
			treeView1.EndUpdate();
			// Selecting the root raises AfterSelect, which fills the list with the root folder's
			// contents.
			treeView1.SelectedNode = treeView1.Nodes[0];
			treeView1.Select();
			// thread for updating StatusBar values (files selected)
			StatusBarThread tstat = new FileStat.StatusBarThread(this);
			// The status-bar thread starts only after the tree exists, because it reports on
			// selected files in it.
			updateStatBarThread = new Thread(new ThreadStart(tstat.Go));
			updateStatBarThread.Start();
		}
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Update() repaints at once so the "[Reading folder contents]" note shows while
			// PopulateListView blocks the UI thread.
			textCurrentPath.Text = ((FolderInfoObject)treeView1.SelectedNode).FullName + " [Reading folder contents]";
			textCurrentPath.Update();
			PopulateListView((FolderInfoObject)treeView1.SelectedNode);
			textCurrentPath.Text = ((FolderInfoObject)treeView1.SelectedNode).FullName;
			// The first panel shows the folder's file count and size in MB, for example "12 files
			// (3.25 MB) in current folder".
			string strStatus = ((FolderInfoObject)treeView1.SelectedNode).FilesCount.ToString() + " files (" +
				decimal.Round(((FolderInfoObject)treeView1.SelectedNode).FilesSize / 1024 / 1024, 2).ToString() +
				" MB) in current folder";
			statusBar2.Panels[0].Text = strStatus;
		}

		private void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The context menu is rebuilt on every right-click. Over empty space it is left with
			// no items; over a node it gets Expand and Collapse, and that node becomes selected so
			// the items act on it.
			if (e.Button == MouseButtons.Right) {
				// menu items to be added
				MenuItem menuItemExp = new MenuItem("E&xpand");
				MenuItem menuItemColl = new MenuItem("&Collapse");
				menuItemExp.Click += new System.EventHandler(this.menuItemCollapse_Click);
				menuItemColl.Click += new System.EventHandler(this.menuItemCollapse_Click);
				// clear context menu
				contextMenu1.MenuItems.Clear();
				// find the node Mouse is over
				TreeNode currentNode = treeView1.GetNodeAt(e.X, e.Y);
				if (currentNode != null) {
					// add items
					contextMenu1.MenuItems.Add(menuItemExp);
					contextMenu1.MenuItems.Add(menuItemColl);
					// set as selected to be perform actions on the selected node
					treeView1.SelectedNode = currentNode;
				}
			}
		}
		private void treeView1_AfterCheck(object sender, 
			System.Windows.Forms.TreeViewEventArgs e)
		{
			// Every node in this tree is a FolderInfoObject, so the cast holds for each AfterCheck
			// event.
			FolderInfoObject myFoldObj = (FolderInfoObject)e.Node;
			
			// CheckState triggered by user or by SelectedIndexChanged event
			// is supposed to be already updated to .Checked property
			if (myFoldObj.Checked == true)
			{
				// The handler detaches itself while the helpers set Checked on other nodes, so
				// those changes do not re-enter this method.
				treeView1.AfterCheck -= afterCheckEventHandler;
				// still holds the EventHandler    
				NodeAllChecked(myFoldObj);
				// Children are updated first and the ancestors are then re-evaluated from the
				// parent; the root's null Parent ends the walk at once.
				UpdateCheckedFoldersParents(
					(FolderInfoObject)myFoldObj.Parent);
				myFoldObj = (FolderInfoObject)e.Node;
				treeView1.AfterCheck += afterCheckEventHandler;
				// restore the EventHandler
			}

			// After the checked branch the node is still Checked, so at most one of the two
			// branches runs per event.
			if (myFoldObj.Checked == false)
			{        
				treeView1.AfterCheck -= afterCheckEventHandler;
				NodeNoneChecked(myFoldObj);
				UpdateUncheckedFoldersParents(
					(FolderInfoObject)myFoldObj.Parent);
				myFoldObj = (FolderInfoObject)e.Node;
				treeView1.AfterCheck += afterCheckEventHandler;
			}
		}

		// HELPER:
		// updates nodes checked state from given tree node toward root
		private void UpdateCheckedFoldersParents(FolderInfoObject myFoldObj) {
			// Walks toward the root. A folder becomes AllChecked only when every subfolder is
			// AllChecked and all its files are checked; the first folder that fails gets
			// SomeChecked, which colours every ancestor, so the loop stops there.
			while (myFoldObj != null) {
				if (SubNodesChecked(myFoldObj) 
					&& myFoldObj.FilesChecked == myFoldObj.FilesCount) {
					NodeAllChecked(myFoldObj);
				} else {
					NodeSomeChecked(myFoldObj);
					break;
				}
				myFoldObj = (FolderInfoObject)myFoldObj.Parent;
			}
		}

		// HELPER:
		// updates nodes checked state from given tree node toward root
		private void UpdateUncheckedFoldersParents(FolderInfoObject myFoldObj) {
			// The mirror of UpdateCheckedFoldersParents: a folder becomes NoneChecked only with no
			// subfolder in any other state and FilesChecked at 0; otherwise it and all its
			// ancestors become SomeChecked.
			while (myFoldObj != null) {
				if (SubNodesUnChecked(myFoldObj) 
					&& myFoldObj.FilesChecked == 0) {
					NodeNoneChecked(myFoldObj);
				} else {
					NodeSomeChecked(myFoldObj);
					break;
				}
				myFoldObj = (FolderInfoObject)myFoldObj.Parent;
			}
		}

		// HELPER updates all child tree nodes recursively.
		private void NodeNoneChecked(FolderInfoObject myFoldObj) {
			// An early return for nodes already NoneChecked also skips their subtree.
			if (FolderInfoObject.FolderState.NoneChecked == myFoldObj.CheckedState) {
				return;
			}
			// update only those which were Checked or SomeChecked, leave grayed:
			myFoldObj.ForeColor = System.Drawing.Color.Black;
			// Clears the file count along with the state, so ExportFileNames and DeleteFiles skip
			// this folder's files.
			myFoldObj.FilesChecked = 0;
			myFoldObj.CheckedState = FolderInfoObject.FolderState.NoneChecked;
			myFoldObj.Checked = false;
			// If this folder is the one shown in the list, its rows are unchecked too.
			if (myFoldObj == treeView1.SelectedNode) {
				UpdateItemCheck(false);
			}
			foreach (FolderInfoObject subNode in myFoldObj.Nodes) {
				NodeNoneChecked(subNode);
			}
		}

		// HELPER; updates node (Font and Checked = true)
		// and all parent nodes toward root
		// uses static property from this class
		private void NodeSomeChecked(FolderInfoObject myFoldObj) {
			// A partly selected folder keeps Checked true so its box shows a tick; the gray colour
			// is what marks it as partial.
			myFoldObj.ForeColor = Form1.colSomeChecked;
			myFoldObj.CheckedState = FolderInfoObject.FolderState.SomeChecked;
			myFoldObj.Checked = true;
			if (myFoldObj == treeView1.SelectedNode) {
				UpdateItemColor();
			}

			// Recurses up to treeView1.Nodes[0], so every ancestor of a partly selected folder is
			// partly selected too.
			if (myFoldObj != treeView1.Nodes[0]) {
				NodeSomeChecked((FolderInfoObject)myFoldObj.Parent);
			}
		}

		// HELPER sets and updates all sub nodes recursively
		private void NodeAllChecked(FolderInfoObject myFoldObj) {
			// An early return for nodes already AllChecked also skips their subtree.
			if (myFoldObj.CheckedState
				== FolderInfoObject.FolderState.AllChecked) {
				return;
			}
			myFoldObj.ForeColor = System.Drawing.Color.Black;
			// Setting FilesChecked equal to FilesCount is what later makes export and delete take
			// every file in this folder, whatever each file's Selected flag says.
			myFoldObj.FilesChecked = myFoldObj.FilesCount;
			myFoldObj.CheckedState = FolderInfoObject.FolderState.AllChecked;
			myFoldObj.Checked = true;
			if (myFoldObj == treeView1.SelectedNode) {
				UpdateItemCheck(true);
			}
			// If the parent is the folder on display, this folder's own row in the list is ticked
			// as well.
			if (myFoldObj.Parent == treeView1.SelectedNode) {
				UpdateFolderItemCheck(myFoldObj);
			}
			foreach (FolderInfoObject subNode in myFoldObj.Nodes) {
				NodeAllChecked(subNode);
			}
		}

		// HELPER: returns true if subnodes are all checked
		private bool SubNodesChecked(FolderInfoObject myFoldObj) {
			// A folder with no subfolders counts as all checked, so its own file count alone
			// decides.
			bool bSubChecked = true;
			foreach (FolderInfoObject subNode in myFoldObj.Nodes) {
				if (subNode.CheckedState
					!= FolderInfoObject.FolderState.AllChecked) {
					bSubChecked = false; break;
				}
			}
			return bSubChecked;
		}

		// HELPER: returns true if subnodes are all NoneChecked
		private bool SubNodesUnChecked(FolderInfoObject myFoldObj) {
			// A folder with no subfolders counts as all unchecked, so FilesChecked alone decides.
			bool bSubUnChecked = true;
			foreach (FolderInfoObject subNode in myFoldObj.Nodes) {
				if (subNode.CheckedState
					!= FolderInfoObject.FolderState.NoneChecked) {
					bSubUnChecked = false; break;
				}
			}
			return bSubUnChecked;
		}
		#region Envent handling method for describing Listview
		// populates listview itemdescriptions
		// with 2 generations deep from current node
		private void PopulateListView(FolderInfoObject myFoldObj) {
			listView1.BeginUpdate();
			// ItemCheck is detached and sorting is switched off while rows are added: adding
			// checked rows must not change counts, and each Add would otherwise re-sort.
			listView1.ItemCheck -= itemCheckEventHandler;
			listView1.ListViewItemSorter = null;
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			listView1.Items.Clear();
			// first add content from cache (now we have 2 generations deep)
			listView1.Items.AddRange(myFoldObj.GetListItems);
			// if content is not cached then OK call Init
			listView1.SmallImageList.Images.Clear();
			// Rows are built only when the folder's cached list is empty: subfolder rows first,
			// then one row per child file.
			if (listView1.Items.Count == 0) {
				foreach (TreeNode subNode in myFoldObj.Nodes) {
					ListViewItemHelper subLvwItemInfo = null;
					// A failed item is taken out again and retried up to three times; a collection
					// runs between tries to release handles held by earlier items.
					int iTries = 0;
					while (subLvwItemInfo == null && iTries++ < 3) {
						try {
							// subNode is object of folder, but dim as TreeNode;
							// no matter - finally it's a TreeNode
							subLvwItemInfo =
								new ListViewItemHelper(null, (FolderInfoObject)subNode);
							listView1.Items.Add(subLvwItemInfo);
							listView1.SmallImageList.Images.Add(subLvwItemInfo.Icon);
							// Each row's icon goes into the image list right after the row itself
							// is added, so its ImageIndex equals its position, Count - 1.
							subLvwItemInfo.ImageIndex = listView1.Items.Count - 1;
						} catch (Exception) {
							// IO error (e.g. file in use by Windows)
							listView1.Items.Remove(subLvwItemInfo);
							subLvwItemInfo = null;
							System.GC.Collect();
							System.GC.WaitForPendingFinalizers();
						}
					}
				}
				foreach (DictionaryEntry diItem in myFoldObj.ChildFiles) {
					ListViewItemHelper lvwItemInfo = null;
					// myFoldObj added as FolderInfoObject, now dim it specific
					// New ListViewItem object is created, but the object
					// isn't necessarily garbage collected at once
					bool bItemAdded = false;
					int iTries = 0;
					// Tries each file at most three times, since iTries++ < 3 lets through the
					// values 0, 1 and 2. A file that fails all three is left out of the list.
					while (bItemAdded == false && iTries++ < 3) {
						try {
							lvwItemInfo = new ListViewItemHelper(
								(FileInfoObject)diItem.Value, myFoldObj);
							listView1.Items.Add(lvwItemInfo);
							listView1.SmallImageList.Images.Add(lvwItemInfo.Icon);
							lvwItemInfo.ImageIndex = listView1.Items.Count - 1;
							lvwItemInfo.Icon.Dispose();
							lvwItemInfo = null;
							bItemAdded = true;
						} catch (Exception) {
							// IO error (e.g. file in use by Windows)
							listView1.Items.Remove(lvwItemInfo);
							lvwItemInfo = null;
							System.GC.Collect();
							System.GC.WaitForPendingFinalizers();
						}
					}
				}
			}
			// The selected folder's FilesChecked is brought in line with its state: 0 for
			// NoneChecked and FilesCount for AllChecked; a SomeChecked folder keeps its counted
			// value.
			if (listView1.Items.Count > 0) {
				if ((((FolderInfoObject)treeView1.SelectedNode).CheckedState
					== FolderInfoObject.FolderState.NoneChecked)) {
					((FolderInfoObject)treeView1.SelectedNode).FilesChecked = 0;
				} else if (((FolderInfoObject)treeView1.SelectedNode).CheckedState
					== FolderInfoObject.FolderState.AllChecked) {
					((FolderInfoObject)treeView1.SelectedNode).FilesChecked =
						((FolderInfoObject)treeView1.SelectedNode).FilesCount;
				}
				if (listView1.SelectedItems.Count > 0) {
					// first we need to trigger layout change
					listView1.SelectedItems[0].Focused = true;
				} else {
					listView1.Items[0].Focused = true;
				}
			}
			Cursor.Current = Cursors.Default;
			// Handler and sorter are restored only after all rows exist, so the user's later
			// clicks are counted and the list is sorted once.
			listView1.ItemCheck += itemCheckEventHandler;
			listView1.EndUpdate();
			listView1.ListViewItemSorter = lvwColumnSorter;
		}
		private void Column_Click(object o, ColumnClickEventArgs e)
		{
			// Determine if clicked column is already the column that is being sorted.
			// Save the column clicked in the sorter and set the sorting order.
			if (e.Column == lvwColumnSorter.SortColumn) {
				if (lvwColumnSorter.Order == System.Windows.Forms.SortOrder.Ascending) {
					lvwColumnSorter.Order = System.Windows.Forms.SortOrder.Descending;
				} else {
					lvwColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
				}
			} else {
				lvwColumnSorter.SortColumn = e.Column;
				lvwColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
			}
			// set the popup menu correctly
			foreach(MenuItem mItem in menuSort.MenuItems) {
				mItem.Checked = false;
			}
			// The sort submenu items are in column order, so the clicked column index also picks
			// the menu item to check.
			menuSort.MenuItems[e.Column].Checked = true;
			// Perform the sort with these new sort options.
			listView1.Sort();
		}
		private class ListViewItemComparer : IComparer
		{
			private int col;
			public ListViewItemComparer()
			{
				col = 0;
			}
			public ListViewItemComparer(int column)
			{
				col = column;
			}
			/// <summary>
			/// Compares the text of one subitem (column col, 0 by default) as strings, so sizes and
			/// dates compare as text.
			/// </summary>
			public int Compare(object x, object y)
			{
				return String.Compare(((ListViewItem)x).SubItems[col].Text, 
					((ListViewItem)y).SubItems[col].Text);
			}
		}
		#endregion
		// listView1.MouseDown event; BEGIN
		private void listView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Builds the list's context menu on each right-click. Open and Delete are added only
			// over a row; the view and sort menus are always cloned from the main menu, so they
			// appear even over empty space.
			if (e.Button == MouseButtons.Right) {
				// menu items to be added
				MenuItem menuItemOpen = new MenuItem("&Open");
				menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
				MenuItem menuItemDelete = new MenuItem("&Delete");
				menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
				// clear context menu
				contextMenu1.MenuItems.Clear();
				// find the node Mouse is over
				ListViewItem itemAt = listView1.GetItemAt(e.X, e.Y);
				if (itemAt != null) {
					// add items
					contextMenu1.MenuItems.Add(menuItemOpen);
					contextMenu1.MenuItems.Add(menuItemDelete);
					contextMenu1.MenuItems.Add("-");
				}
				// let's clone the menus on the main menu
				contextMenu1.MenuItems.Add(menuDetails.CloneMenu());
				contextMenu1.MenuItems.Add(menuList.CloneMenu());
				contextMenu1.MenuItems.Add("-");
				contextMenu1.MenuItems.Add(menuSort.CloneMenu());
			}
		}

		// ItemClick - event doesn't fire when checkboxes state
		// is changed by spacebar entry; I had to use ItemCheck event
		private void listView1_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// The row at e.Index may be a folder row (IsFile false) or a file row.
			ListViewItemHelper myItem = (ListViewItemHelper)listView1.Items[e.Index];
			if (myItem.IsFile == false) {  // triggered user and Checked property event
				// A folder row passes its new value to the tree node only when it differs. The
				// node's AfterCheck handler stays attached, so it then cascades through the
				// subtree and the ancestors.
				if (e.NewValue == CheckState.Checked && myItem.myFoldObj.Checked == false) {
					myItem.myFoldObj.Checked = true;
				}
				if (e.NewValue == CheckState.Unchecked && myItem.myFoldObj.Checked == true) {
					myItem.myFoldObj.Checked = false;
				}
			} else {    // .IsFile == true
				// For file rows only real changes count: FilesChecked moves by one and Selected
				// records the choice for export and delete.
				if (e.NewValue != e.CurrentValue) {
					FolderInfoObject currentNode = (FolderInfoObject)treeView1.SelectedNode;
					treeView1.AfterCheck -= afterCheckEventHandler;
					if (e.NewValue == CheckState.Checked) {
						myItem.myFileObj.Selected = true;
						currentNode.FilesChecked++;
						// Ancestors are re-evaluated only when the count crosses a boundary. With
						// 5 files, checking the first (count 1) makes the folder partial, and
						// checking the fifth (count 5) may make it full; counts of 2 to 4 change
						// nothing above.
						if (currentNode.FilesChecked == 1 || 
							currentNode.FilesChecked == currentNode.FilesCount) {
							this.UpdateCheckedFoldersParents(currentNode);
						}
					} else {
						myItem.myFileObj.Selected = false;
						currentNode.FilesChecked--;
						// Going back down, reaching 0 may clear the folder, and dropping from 5 to
						// 4 turns a full folder partial; other steps leave the ancestors as they
						// are.
						if (currentNode.FilesChecked == 0 ||
							currentNode.FilesChecked == (currentNode.FilesCount - 1)) {
							this.UpdateUncheckedFoldersParents(currentNode);
						}
					}
					treeView1.AfterCheck += afterCheckEventHandler;
				}
			}
		}

		// HELPER:
		private void UpdateItemCheck(bool bCheck) {
			// Sets every row without firing ItemCheck, so FilesChecked, which the caller already
			// set, is not changed again row by row.
			listView1.ItemCheck -= itemCheckEventHandler;
			foreach (ListViewItemHelper myItem in listView1.Items) {
				myItem.Checked = bCheck;
				if (myItem.IsFile) {
					myItem.myFileObj.Selected = bCheck;
				} else {
					myItem.ForeColor = System.Drawing.Color.Black;
				}
			}
			listView1.ItemCheck += itemCheckEventHandler;
		}
		// HELPER:
		private void UpdateFolderItemCheck(FolderInfoObject myFoldObj) {
			// Ticks this folder's row to match its node. ItemCheck stays attached, but its folder
			// branch does nothing when the node already has that value.
			foreach (ListViewItemHelper myItem in listView1.Items) {
				if (myItem.myFoldObj == myFoldObj) {
					myItem.Checked = myFoldObj.Checked;
					break;
				}			
			}
		}

		// HELPER:
		private void UpdateItemColor() {
			// Repaints the folder rows from their nodes' states: SomeChecked is gray and ticked,
			// NoneChecked is black and unticked, AllChecked is black and ticked. File rows are
			// left alone.
			listView1.ItemCheck -= itemCheckEventHandler;
			foreach (ListViewItemHelper myItem in listView1.Items) {
				if(myItem.IsFile == false) {
					if (myItem.myFoldObj.CheckedState
						== FolderInfoObject.FolderState.SomeChecked) {
						myItem.ForeColor = Form1.colSomeChecked;
						myItem.Checked = true;
					} else if (myItem.myFoldObj.CheckedState
						== FolderInfoObject.FolderState.NoneChecked) {
						myItem.ForeColor = System.Drawing.Color.Black;
						myItem.Checked = false;
					} else {
						myItem.ForeColor = System.Drawing.Color.Black;
						myItem.Checked = true;
					}
				}
			}
			listView1.ItemCheck += itemCheckEventHandler;
		}

		// HELPER:
		public void UpdateStatBar(string strSelectedFiles) {
			// Writes into the second panel, whose tooltip describes it as the files selected in
			// the current folder.
			this.statusBar2.Panels[1].Text = strSelectedFiles;
		}

		// For doubleclicking on folders in the ListView
		private void listView1_DoubleClick(object sender, System.EventArgs e)
		{
			// MousePosition is in screen coordinates and is converted before the hit test.
			// Double-clicking a folder row selects its tree node, and AfterSelect then reloads the
			// list.
			Point posi = listView1.PointToClient(Control.MousePosition);
			ListViewItem itemAt = listView1.GetItemAt(posi.X, posi.Y);
			if (itemAt != null) {
				if (((ListViewItemHelper)itemAt).IsFile == false) {
					treeView1.SelectedNode = 
						((ListViewItemHelper)itemAt).myFoldObj;
				}
			}
		}

		// Make ListView keys work; Enter selects folders
		// and go back one level is Backspace is pressed.
		// Space clicks checkboxes
		// bIsFromSpace and bIsFromEnter are triggers from
		// OnListView()
		private void listView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode) {
				case System.Windows.Forms.Keys.Back:
					// Backspace moves up one level; on the root, whose Parent is null, it does
					// nothing.
					if (treeView1.SelectedNode.Parent != null) {
						treeView1.SelectedNode = treeView1.SelectedNode.Parent;
					}
					break;
				case System.Windows.Forms.Keys.Enter:
					if (listView1.SelectedItems.Count > 0) {
						listView1.bIsFromEnter = true;
						// Enter toggles every selected file row to the opposite of the first
						// selected row's state. With three rows selected and the first checked,
						// all three become unchecked.
						if (((ListViewItemHelper)listView1.SelectedItems[0]).IsFile) {
							bool bCheck = listView1.SelectedItems[0].Checked;
							foreach (ListViewItem lviItem in listView1.SelectedItems) {
								lviItem.Checked = !bCheck;
							}
						} else {
							// Enter on a folder row opens that folder, the same as a double-click.
							treeView1.SelectedNode = 
								((ListViewItemHelper)listView1.SelectedItems[0]).myFoldObj;
						}
					}
					break;
				case System.Windows.Forms.Keys.Space:
					// Only raises the flag on the custom list view; the space key's own handling
					// of the checkbox is not done in this method.
					listView1.bIsFromSpace = true;
					break;
			}
		}

		private void butExport_Click(object sender, System.EventArgs e)
		{
			// Without activation the user is offered the purchase page and no file is written.
			if(! CheckActivation()) {
				DialogResult result = MessageBox.Show(
					"You must license the application to use this function.\n" + 
					"Click OK to go to:\n\n" + 
					"http://CyraVel.example/Software.aspx?app=FileMaid\n\n" +
					"or click Cancel to continue using the limited version.",
					"Non-license restriction",
					MessageBoxButtons.OKCancel,
					MessageBoxIcon.Information);
				if(result == DialogResult.OK) {
					BuyApplication();
				}
				return;
			}
			saveFileDialog1.AddExtension = true;
			saveFileDialog1.DefaultExt = "txt";
			saveFileDialog1.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
			saveFileDialog1.OverwritePrompt = true;
			if (saveFileDialog1.ShowDialog() == DialogResult.OK) {
				// The totals are reset here because ExportFileNames adds to them while it writes.
				myResult.decFileNumber = 0;
				myResult.decFileSize = 0;
				Stream myStream;
				if((myStream = saveFileDialog1.OpenFile()) != null) {
					StreamWriter fout = new StreamWriter(myStream);
					// One header line, then one ';'-separated line per exported file.
					fout.Write("File Path;Size (bytes);Extension;Last Access;Last Modify\r\n");
					// Starts at the root, so every folder in the tree is visited.
					ExportFileNames(fout, (FolderInfoObject)treeView1.Nodes[0]);
					fout.Close();
				}
				MessageBox.Show("Wrote " + myResult.decFileNumber + 
					" files (" + decimal.Round(myResult.decFileSize / 1024 / 1024, 2) + 
					" MB) to file: " + saveFileDialog1.FileName + 
					"\n\n\";\" is used as separator. Use Excel to format data.",
					"File list exported", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void ExportFileNames(StreamWriter myStreamWriter, 
			FolderInfoObject myFolderObj)
		{
			// Files are written only from folders with checked files. A fully checked folder
			// writes all its files; a partial one writes only those marked Selected. Subfolders
			// are visited either way.
			if (myFolderObj.FilesChecked != 0) {
				foreach (DictionaryEntry diItem in myFolderObj.ChildFiles) {
					if (myFolderObj.FilesChecked == myFolderObj.FilesCount ||
						((FileInfoObject)diItem.Value).Selected) {
						myStreamWriter.Write(((FileInfoObject)diItem.Value).FullName + ";" +
							((FileInfoObject)diItem.Value).Size + ";" + 
							((FileInfoObject)diItem.Value).Type + ";" + 
							((FileInfoObject)diItem.Value).LastAccess + ";" + 
							((FileInfoObject)diItem.Value).LastModify + 
							"\r\n");
						myResult.decFileNumber++;
						myResult.decFileSize += ((FileInfoObject)diItem.Value).Size;
					}
				}
			}
			foreach (FolderInfoObject subNode in myFolderObj.Nodes) {
				ExportFileNames(myStreamWriter, subNode);
			}
		}

		private void butDelete_Click(object sender, System.EventArgs e)
		{
			// Deletion is refused entirely without activation.
			if(! CheckActivation() ) {
				MessageBox.Show(
					"You must license the application to use this function.\n" 
					+ "See a list of license vendors at " + 
					"www.CyraVel.example/FileMaid.", 
					"Non-license restriction",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Information);
					return;
			}
			string strBack = "";
			if(checkBackup.Checked) {
				strBack = " after backup";
			}
			if(MessageBox.Show("All selected files will be deleted" + strBack + "!\n" +
				"Press OK to continue...", "Warning", MessageBoxButtons.OKCancel, 
				MessageBoxIcon.Warning) == DialogResult.OK) {
				try {
					myResult.decFileNumber = 0;
					myResult.decFileSize = 0;
					if(checkBackup.Checked) {
						// A trailing "\" is removed so joining with "\FileMaid_..." below does not
						// double it.
						if(textBackupFolder.Text.EndsWith("\\")) {
							textBackupFolder.Text = 
								textBackupFolder.Text.Substring(0, textBackupFolder.Text.Length - 1);
						}

						// The backup subfolder name comes from the current time with ':', '\', '/'
						// and spaces swapped for '-' or '_', so a time such as "12:30" becomes
						// "12-30".
						string strTarget = textBackupFolder.Text + "\\FileMaid_" + 
							DateTime.Now.ToString().Replace(":", "-").Replace("\\", "-").
							Replace("/", "-").Replace(" ", "_");
						if(! Directory.Exists(textBackupFolder.Text)) {
							if(MessageBox.Show(
								"Backup folder does not exist.\n" + 
								"Do you wish to create it?", 
								"Non-existing backup folder", 
								MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
								return;
							}
							Directory.CreateDirectory(textBackupFolder.Text);
						}
						NTBackup myBackup = new NTBackup(strTarget, myResult);
						// When NTBackup is present it archives the tree and DeleteFiles is called
						// without copying; otherwise DeleteFiles copies each file into the backup
						// folder before deleting it.
						if(myBackup.AppExists()) {
							myBackup.BackupFiles(myResult.myFolderObject);
							DeleteFiles((FolderInfoObject)treeView1.Nodes[0], strTarget, false);
						} else {
							if(MessageBox.Show("NTBackup.exe was not found on your system!\n" +
								"Files will be backed up using file copy.\n" +
								"Do you wish to continue?", "NTBackup not found",
								MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.Cancel 
								&& checkBackup.Checked) {
								return;
							}
							DeleteFiles((FolderInfoObject)treeView1.Nodes[0], strTarget, true);
						}
					} else {
						// With backup off, the target is empty and nothing is copied.
						DeleteFiles((FolderInfoObject)treeView1.Nodes[0], "", false);
					}
					MessageBox.Show(myResult.decFileNumber.ToString() + " files (" +
						decimal.Round(myResult.decFileSize / 1024 / 1024, 2) + " MB) deleted successfully.", 
						"File deletion complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
				} catch(Exception err) {
					MessageBox.Show(err.Message + "\nFile deletion aborted", "Error", 
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				treeView1.CollapseAll();
				// Unchecking the root fires AfterCheck, which clears every check in the tree
				// before the list is rebuilt.
				treeView1.Nodes[0].Checked = false;
				treeView1.SelectedNode = treeView1.Nodes[0];
				PopulateListView((FolderInfoObject)treeView1.SelectedNode);
				FolderInfoObject myFobj = (FolderInfoObject)treeView1.SelectedNode;
				statusBar2.Panels[0].Text = myFobj.FilesCount + " files (" +
					decimal.Round(myFobj.FilesSize / 1024 / 1024, 2) + " MB) selected in current folder";
			}
		}

		// HELPER: Recursive method for deleting files.
		private void DeleteFiles(FolderInfoObject myFoldObj, 
			string strTarget, bool bBackup)
		{
			// Folders with nothing checked are skipped, but their subfolders are still visited
			// below.
			if (myFoldObj.CheckedState != FolderInfoObject.FolderState.NoneChecked) {
				// The drive part, up to the first separator, is dropped and the rest is appended to
				// the backup folder. For example, "C:\Data\Old" gives "\Data\Old", which yields
				// strTarget + "\Data\Old"; "/data/old" is appended whole.
				int i = myFoldObj.FullName.IndexOf(Path.DirectorySeparatorChar);
				int j = myFoldObj.FullName.Length - i;
				string strTargetDir = strTarget + myFoldObj.FullName.Substring(i, j);
				// The mirrored folder is created only for copy backups; for NTBackup or no backup
				// the computed path is not used.
				if(! Directory.Exists(strTargetDir)) {
					if(bBackup) {
						Directory.CreateDirectory(strTargetDir);
					}
				}
				if (myFoldObj.FilesChecked != 0) {
					ArrayList alKeysToDelete = new ArrayList();
					// Taken before the loop, which lowers FilesCount as it deletes.
					bool bAllChecked = myFoldObj.FilesChecked == myFoldObj.FilesCount;
					foreach (DictionaryEntry diItem in myFoldObj.ChildFiles) {
						if (bAllChecked ||
							((FileInfoObject)diItem.Value).Selected) {
							if(bBackup) {
								// The copy overwrites a file of the same name already in the
								// target folder.
								File.Copy(((FileInfoObject)diItem.Value).FullName, 
									strTargetDir + 
									"\\" + ((FileInfoObject)diItem.Value).Name, true);
							}
							File.Delete(((FileInfoObject)diItem.Value).FullName);
							// Keys are collected and removed only after the loop, because removing
							// from ChildFiles while enumerating it would throw.
							alKeysToDelete.Add(diItem.Key.ToString());
							myResult.decFileNumber++;
							myResult.decFileSize += 
								((FileInfoObject)diItem.Value).Size;
							myFoldObj.FilesCount--;
							myFoldObj.FilesSize -= ((FileInfoObject)diItem.Value).Size;
						}
					}
					foreach (string strFilename in alKeysToDelete) {
						myFoldObj.ChildFiles.Remove(strFilename);
					}
				}
			}
			// Recursion covers every subfolder, whatever this folder's state.
			foreach (FolderInfoObject subNode in myFoldObj.Nodes) {
				DeleteFiles(subNode, strTarget, bBackup);
			}
		}
		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{
			// Asks for confirmation only when more than one row is selected.
			int myIntItems = listView1.SelectedItems.Count;
			if(myIntItems > 1) {
				if(MessageBox.Show(
					"Open all " + myIntItems + " selected items?", "More than 1 item selected",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
					return;
				}
			}
			foreach(ListViewItemHelper myItem in listView1.SelectedItems) {
				// Only file rows are opened; selected folder rows are skipped.
				if(myItem.IsFile) {
					try {
						Process myProcess = new Process();
						// Work around if file is associated with application
						myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
						myProcess.StartInfo.FileName = myItem.myFileObj.FullName;
						// Shell execute opens the file with its associated program; any failure to
						// start is treated as a missing association.
						myProcess.StartInfo.UseShellExecute = true;
						myProcess.Start();
					} catch(Exception) {
						DialogResult dr = MessageBox.Show("No application associated with " +
							myItem.Text + ".\nDo you wish to specify which application to use?",
							"No application association", MessageBoxButtons.YesNoCancel,
							MessageBoxIcon.Exclamation);
						// Cancel stops the remaining selected items, Yes opens the open-with
						// chooser for this file, and No moves on to the next item.
						if(dr == DialogResult.Cancel) {
							return;
						} else if(dr == DialogResult.Yes) {
							OpenWith.Application(myItem.myFileObj.FullName, this.Handle);
						}
					}
				}
			}
		}
		// Check if the program is activated
		private bool CheckActivation() {
			bool bCheck = false;
			string strName = "";
			string strSignature = "";
			try {
				// Find Activation File
				Process thisProcess = Process.GetCurrentProcess();
				string appPath = Application.ExecutablePath.Substring(0,
					Application.ExecutablePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
				string[] files = Directory.GetFiles(appPath, "*.faf");
				foreach(string Filename in files) {
					StreamReader myStream = new StreamReader(Filename);
					using(myStream) {
						myStream.ReadLine();
						strName = myStream.ReadLine();
						myStream.ReadLine();
						strSignature = myStream.ReadLine();
					}
				}
				if(strName == "" || strSignature == "") {
					return false;
				}
				// The name is split on '-'; parts 2 and 3 must parse as integers, or the exception
				// below turns the result into false.
				string[] strRef = strName.Split("-".ToCharArray());
				// convert signature from hexadecimal to byte value
				byte[] bSignature = new byte[strSignature.Length / 2];
				// Two hex characters per byte, so "0AFF" gives {0x0A, 0xFF}. An odd trailing
				// character is ignored.
				for(int i = 0; i < strSignature.Length / 2; i++) {
					bSignature[i] = byte.Parse(strSignature.Substring(i * 2, 2), 
						System.Globalization.NumberStyles.HexNumber);
				}
				ulong lngOperators = Validator.UInt32_SystemHash ^ 3400094629;
				byte[] bHashData = new byte[8];
				// Each part contributes its low 16 bits, high byte first: "1234" is 0x04D2 and
				// gives bytes 0x04 and 0xD2.
				bHashData[0] = (byte)((Int32.Parse(strRef[2]) >> 8) & 0xFF);
				bHashData[1] = (byte)(Int32.Parse(strRef[2]) & 0xFF);
				bHashData[2] = (byte)((Int32.Parse(strRef[3]) >> 8) & 0xFF);
				bHashData[3] = (byte)(Int32.Parse(strRef[3]) & 0xFF);
				// The last four bytes are the low 32 bits of the value, high byte first.
				bHashData[4] = (byte)(lngOperators >> 24);
				bHashData[5] = (byte)((lngOperators >> 16) & 0xFF);
				bHashData[6] = (byte)((lngOperators >> 8) & 0xFF);
				bHashData[7] = (byte)((lngOperators & 0xFF));
				// True only if the signature over these 8 bytes, hashed with SHA-1, verifies
				// against the embedded public key.
				bCheck = cert.VerifyData(bHashData, new SHA1CryptoServiceProvider(), bSignature);
			} catch(Exception) {
			}
			// Any exception along the way, including a missing file, a bad format or a failed
			// parse, leaves bCheck false.
			return bCheck;
		}

		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			int myIntItems = listView1.SelectedItems.Count;
			if(myIntItems > 1) {
				if(MessageBox.Show(
					"Delete all " + myIntItems + " selected items?", "More than 1 item selected",
					MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel) {
					return;
				}
			}
			foreach(ListViewItemHelper myItem in listView1.SelectedItems) {
				// A checked row is unchecked first, with bIsFromSpace set, so ItemCheck lowers
				// FilesChecked before the file leaves the folder's counts.
				if(myItem.Checked) {
					listView1.bIsFromSpace = true;
					myItem.Checked = false;
				}
				if(myItem.IsFile) {
					try {
						FolderInfoObject myParent = (FolderInfoObject)treeView1.SelectedNode;
						FileInfoObject myFileObj = myItem.myFileObj;
						// The model is updated only after the delete succeeds: count, size, the
						// ChildFiles entry keyed by file name, and the list row.
						File.Delete(myFileObj.FullName);
						myParent.FilesCount--;
						myParent.FilesSize -= myFileObj.Size;
						myParent.ChildFiles.Remove(myFileObj.Name);
						listView1.Items.Remove(myItem);
						statusBar2.Panels[0].Text = myParent.FilesCount + " files (" +
							decimal.Round(myParent.FilesSize / 1024 / 1024, 2) + " MB) selected in current folder";
					}catch(Exception err) {
						if(MessageBox.Show("Error deleting file (" + myItem.Text + "):\n" + err.Message, 
							"File deletion error", MessageBoxButtons.OKCancel, MessageBoxIcon.Error) 
							== DialogResult.Cancel) {
							return;
						}
					}
				}
				if(myItem.IsFile == false) {
					try {
						// The folder is deleted recursively on disk, and then its tree node and
						// its list row are removed.
						Directory.Delete(myItem.myFoldObj.FullName, true);
						((FolderInfoObject)treeView1.SelectedNode).Nodes.Remove(myItem.myFoldObj);
						listView1.Items.Remove(myItem);
					}catch(Exception err) {
						// On error, OK continues with the next selected row and Cancel stops the
						// rest.
						if(MessageBox.Show("Error deleting folder (" + myItem.Text + "):\n" + err.Message, 
							"Folder deletion error", MessageBoxButtons.OKCancel, MessageBoxIcon.Error) 
							== DialogResult.Cancel) {
							return;
						}
					}
				}
			}
		}

		private void menuUpdate_Click(object sender, System.EventArgs e)
		{
			// Opens the product web page through the shell's default handler for the address.
			Process.Start("http://CyraVel.example/FileMaid");
		}

		private void BuyApplication() {
			Process.Start("http://CyraVel.example/Software.aspx?App=FileMaid");
		}

		private void menuExit_Click(object sender, System.EventArgs e)
		{
			// Disposing the form ends Application.Run and so closes the application.
			this.Dispose();
		}
	}
}
