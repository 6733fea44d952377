/*
 * Shows a news file as a tree of sections and headlines, with the chosen article's text in a
 * read-only text box. A file path can come from a single command-line argument, the Load dialog,
 * the Today button or a file dropped on the form, and every route ends in OpenFile. OpenFile has
 * FileSource read the file, then ConstructTree turns its line, section and title markers into tree
 * nodes and a list of News objects. Selecting a headline hands that list to
 * FileSource.DisplayNewsContent to get the text shown. The Space key moves focus between the tree
 * and the text box through the shared globalFocus string, which KeyDown flips and KeyUp applies.
 */
namespace TodayNews 
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;
	using System.Diagnostics;

	public partial class Form1 : System.Windows.Forms.Form
	{		
		//==========================================================================
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.TextBox textBox1;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Label lblCategory;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Button btnOption;
		private System.Windows.Forms.Button btnToday;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Button btnDispose;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.StatusBar statusBar1;
		//==========================================================================

		private string globalFocus = "treeView1";
		/// <summary>
		/// Holds the open file's path, directory, lines and marker positions; OpenFile fills it and
		/// every later read goes through it.
		/// </summary>
		private FileSource src;
		/// <summary>
		/// News objects for the loaded file, filled by ConstructTree and searched by
		/// DisplayNewsContent when a headline is selected.
		/// </summary>
		private ArrayList TitleContentList;
		/// <summary>
		/// Resize keeps the text box and tree a fixed margin narrower than the form: 578 - 535 = 43
		/// for the text box and 578 - 440 = 138 for the tree.
		/// </summary>
		private int STD_FORM_WIDTH = 578;
		private int STD_TEXTBOX1_WIDTH = 535;
		private int STD_TEXTBOX1_HEIGHT = 255;
		private int MIN_TEXTBOX1_HEIGHT = 55;
		/// <summary>
		/// Resize restores these positions when the form is taller than its minimum height.
		/// </summary>
		private Point STD_TEXTBOX1_LOC;
		private Point STD_LBLCATEGORY_LOC;
		private Point STD_LBLTITLE_LOC;
		private Point STD_PROGRESSBAR_LOC;
		private int STD_TREEVIEW1_WIDTH = 440;
		private int STD_TREEVIEW1_HEIGHT = 190;
		private int MIN_TREEVIEW1_HEIGHT = 100;

		/// <summary>
		/// Takes a path like OpenFile, so OpenFile can be queued with BeginInvoke from the drop
		/// handler.
		/// </summary>
		private delegate void DelegateLoadFile(String s);
		private Form1.DelegateLoadFile m_DelegateLoadFile;
		private String[] args;
		//==========================================================================
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is released here; the base call runs in both cases.
			if( disposing )
				if(components != null)
					components.Dispose();
			base.Dispose(disposing);
		}
		//==========================================================================
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.btnLoad = new System.Windows.Forms.Button();
			this.lblCategory = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.btnOption = new System.Windows.Forms.Button();
			this.btnToday = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.btnDispose = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.AllowDrop = true;
			this.treeView1.BackColor = System.Drawing.SystemColors.Control;
			this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.treeView1.FullRowSelect = true;
			this.treeView1.HideSelection = false;
			this.treeView1.HotTracking = true;
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(16, 8);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.Size = new System.Drawing.Size(440, 190);
			this.treeView1.TabIndex = 0;
			this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
			this.treeView1.Click += new System.EventHandler(this.treeView1_Click);
			this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView1_DragEnter);
			this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
			// 
			// textBox1
			// 
			this.textBox1.AllowDrop = true;
			this.textBox1.BackColor = System.Drawing.Color.White;
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.textBox1.Font = new System.Drawing.Font("Arial", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBox1.Location = new System.Drawing.Point(16, 240);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(535, 255);
			this.textBox1.TabIndex = 1;
			this.textBox1.Text = "";
			this.textBox1.WordWrap = false;
			this.textBox1.DragDrop += new System.Windows.Forms.DragEventHandler(this.textBox1_DragDrop);
			this.textBox1.DragEnter += new System.Windows.Forms.DragEventHandler(this.textBox1_DragEnter);
			this.textBox1.Enter += new System.EventHandler(this.textBox1_Enter);
			// 
			// btnLoad
			// 
			this.btnLoad.Location = new System.Drawing.Point(470, 24);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(80, 24);
			this.btnLoad.TabIndex = 2;
			this.btnLoad.Text = "&Load";
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// lblCategory
			// 
			this.lblCategory.AutoSize = true;
			this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCategory.ForeColor = System.Drawing.SystemColors.Desktop;
			this.lblCategory.Location = new System.Drawing.Point(24, 208);
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.Size = new System.Drawing.Size(58, 18);
			this.lblCategory.TabIndex = 3;
			this.lblCategory.Text = "category";
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.lblTitle.Location = new System.Drawing.Point(24, 224);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(51, 16);
			this.lblTitle.TabIndex = 4;
			this.lblTitle.Text = "paragrah";
			// 
			// btnOption
			// 
			this.btnOption.Location = new System.Drawing.Point(470, 120);
			this.btnOption.Name = "btnOption";
			this.btnOption.Size = new System.Drawing.Size(80, 24);
			this.btnOption.TabIndex = 5;
			this.btnOption.Text = "O&ption";
			this.btnOption.Click += new System.EventHandler(this.btnOption_Click);
			// 
			// btnToday
			// 
			this.btnToday.Location = new System.Drawing.Point(470, 56);
			this.btnToday.Name = "btnToday";
			this.btnToday.Size = new System.Drawing.Size(80, 24);
			this.btnToday.TabIndex = 3;
			this.btnToday.Text = "&Today";
			this.btnToday.Click += new System.EventHandler(this.btnToday_Click);
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(470, 152);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(80, 24);
			this.btnExit.TabIndex = 6;
			this.btnExit.Text = "E&xit";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(16, 207);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(536, 16);
			this.progressBar1.TabIndex = 8;
			// 
			// btnDispose
			// 
			this.btnDispose.Location = new System.Drawing.Point(470, 88);
			this.btnDispose.Name = "btnDispose";
			this.btnDispose.Size = new System.Drawing.Size(80, 24);
			this.btnDispose.TabIndex = 4;
			this.btnDispose.Text = "&Dispose";
			this.btnDispose.Click += new System.EventHandler(this.btnDispose_Click);
			// 
			// statusBar1
			// 
			this.statusBar1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.statusBar1.Location = new System.Drawing.Point(0, 504);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(562, 22);
			this.statusBar1.TabIndex = 10;
			// 
			// Form1
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(562, 526);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.btnDispose);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnToday);
			this.Controls.Add(this.btnOption);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblCategory);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.btnLoad);
			this.Controls.Add(this.treeView1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(570, 330);
			this.Name = "Form1";
			this.TopMost = true;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form1_KeyPress);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyUp);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form1_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form1_DragEnter);
			this.ResumeLayout(false);
		}
		//==========================================================================
		//Main function : Run Form
		//==========================================================================
		[STAThread]
		private static void Main( String [] args ) 
		{		
			// Any exception that escapes Application.Run or the form's construction ends up in a
			// message box, and the program then ends.
			try
			{			
				Application.Run( new Form1( args ) );
			}
			catch(Exception e)
			{			
				MessageBox.Show( "Unexpected EXCEPTION \n" + e.Message );
			}
		}// end Main
		//==========================================================================
		private void Form1_Load(object sender, EventArgs e)
		{
			// The window stays minimized while its fields and controls are set up, and is returned
			// to Normal further down.
			this.WindowState = FormWindowState.Minimized;
			src = new FileSource();
			TitleContentList = new ArrayList();

			// initialise form properties
			this.AllowDrop = true;
			this.KeyPreview = true;
			// The designer sets TopMost to true; it is turned off here once loading starts.
			this.TopMost = false;
			this.Text = "";
			this.Text = "Today";

			// initialise controls
			this.statusBar1.Text ="";
			// The bar is reset and hidden until ConstructTree shows it during a load.
			this.progressBar1.Value = this.progressBar1.Minimum;
			this.progressBar1.Visible = false; 

			this.WindowState = FormWindowState.Normal;
			StartPosition = FormStartPosition.CenterScreen;

			//Stores reference to function OpenFile
			//This to be able to run this function not from main Windows process
			m_DelegateLoadFile = new DelegateLoadFile(OpenFile);
			// Buttons start at their fixed positions and the tree, labels and text box start
			// empty.
			this.setControlsAtStandardWidth();
			this.ClearControls();

			//If there are exactly one argument passed, open it ...
			//This is mainly because the capability of this program to open file by double click
			if( args.Length == 1 )
				OpenFile(args[0]);
		}	

		//==========================================================================
		private void Form1_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// A drag over the form also resets a visible progress bar to its minimum.
			if( this.progressBar1.Visible ) 
				this.progressBar1.Value = progressBar1.Minimum;
			// Only file drops are accepted; anything else shows the no-drop cursor and never
			// reaches DragDrop.
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
				e.Effect = System.Windows.Forms.DragDropEffects.Copy;
			else
				e.Effect = System.Windows.Forms.DragDropEffects.None;
		}
		//==========================================================================
		private void Form1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				// Only the first dropped path is used; any others in the array are ignored.
				Array data = ((Array)(e.Data.GetData(DataFormats.FileDrop)));				
				if (data != null)
				{
					String filename = data.GetValue(0).ToString();					
					// BeginInvoke queues OpenFile on the form's thread, so this handler returns
					// before the file is read and any later message box is not shown mid-drop.
					this.BeginInvoke(m_DelegateLoadFile, new object[] { filename});
					this.Activate();
				}// end if
			}// end try
			catch(Exception ex) 
			{
				// A failed drop is written to the trace output only; the user sees nothing.
				Trace.WriteLine("Error in DragDrop function: " + ex.Message);
			}// end catch
		}
		//==========================================================================
		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{	
		}
		//==========================================================================
		private void Form1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			//Exit when press 'ESC'
			if( e.KeyChar == (Char)27 ) Application.Exit();
		}
		//==========================================================================
		private void Form1_KeyDown(object sender, KeyEventArgs e)
		{
			// globalFocus starts at the tree and is set back to it at each load, when the tree
			// takes focus; a click or the text box taking focus changes it.
			if( this.treeView1.Nodes.Count > 0 && this.lblCategory.Text != "")
				if( e.KeyCode == Keys.Space )
				{
					// Marking the key handled stops the focused control from also acting on the
					// Space press. Toggling is only allowed once a headline is shown, since
					// lblCategory is filled only when a headline is selected.
					e.Handled = true;
					this.globalFocus = this.globalFocus.Equals("treeView1")?"textBox1":"treeView1";
				}
			
		}
		//==========================================================================
		private void Form1_KeyUp(object sender, KeyEventArgs e)
		{
			// Runs for every key release, so once a headline is shown focus is always put back on
			// the control named by globalFocus.
			if( this.treeView1.Nodes.Count > 0 && this.lblCategory.Text != "" )
				if( this.globalFocus.Equals("textBox1") )
				{
					// Any selection is cleared so the article text is not left highlighted when it
					// takes focus.
					this.textBox1.SelectionLength = 0;
					this.textBox1.Focus();
				}
				else
					if( this.globalFocus.Equals("treeView1") )
						this.treeView1.Focus();
		}
		//==========================================================================
		private void Form1_Resize(object sender, System.EventArgs e)
		{
			// Above the 570-pixel minimum width, the text box, tree and buttons follow the right
			// edge. For example, at width 800 the text box is 757 wide, the tree 662, and the
			// buttons sit at x = 700, 25 pixels apart starting at y = 25.
			if( this.Width > this.MinimumSize.Width )
			{
				textBox1.Width = this.Width - (STD_FORM_WIDTH - STD_TEXTBOX1_WIDTH ); 
				treeView1.Width = this.Width - (STD_FORM_WIDTH - STD_TREEVIEW1_WIDTH);
				btnLoad.Location = new Point( this.Width - 100, 25 );
				btnToday.Location = new Point( this.Width - 100, this.btnLoad.Location.Y + 25 );
				btnOption.Location = new Point( this.Width - 100, this.btnLoad.Location.Y + 50 );
				btnDispose.Location = new Point( this.Width - 100, this.btnLoad.Location.Y + 75 );
				btnExit.Location = new Point( this.Width - 100, this.btnLoad.Location.Y + 100 );
			}			
			else
			{
				// At the minimum width, sizes and button positions go back to the fixed layout.
				treeView1.Width = STD_TREEVIEW1_WIDTH;
				textBox1.Width = STD_TEXTBOX1_WIDTH;
				setControlsAtStandardWidth();
			}// end if
			

			// Above the minimum height only the text box grows: at height 600 it gets 600 - 190 -
			// 120 = 290 pixels, while the tree stays 190 high.
			if( this.Height > this.MinimumSize.Height )
			{
				treeView1.Height = STD_TREEVIEW1_HEIGHT;
				textBox1.Height = this.Height - STD_TREEVIEW1_HEIGHT  - 120;
				textBox1.Location = STD_TEXTBOX1_LOC;
				progressBar1.Location = STD_PROGRESSBAR_LOC;
				lblCategory.Location = STD_LBLCATEGORY_LOC;
				lblTitle.Location = STD_LBLTITLE_LOC;
			}
			else
			{
				treeView1.Height = MIN_TREEVIEW1_HEIGHT;
				textBox1.Height = MIN_TEXTBOX1_HEIGHT;
				// At or below the minimum height, everything is repositioned under the shrunken
				// tree, and the text box keeps its minimum height.
				textBox1.Top = this.treeView1.Top + this.treeView1.Height + 40;
				// With the tree at y = 8 and 100 high, its bottom is at 108, so the category label
				// goes to 113, the progress bar to 118, the title label to 130 and the text box to
				// 148.
				lblCategory.Top = this.treeView1.Top + this.treeView1.Height + 5;
				lblTitle.Top = this.treeView1.Top + this.treeView1.Height + 22;
				progressBar1.Top = this.treeView1.Top + this.treeView1.Height + 10;
			}// end if
		}
		//==========================================================================
		internal void setControlsAtStandardWidth()
		{			
			// Fixed button column at x = 470, with the same 25-pixel spacing that Resize uses
			// relative to the right edge.
			this.btnLoad.Location = new Point( 470, 25 );
			this.btnToday.Location = new Point( 470, 50 );
			this.btnOption.Location = new Point( 470, 75 );
			this.btnDispose.Location = new Point( 470, 100 );
			this.btnExit.Location = new Point( 470, 125 );
		}
		//==========================================================================
		private void ClearControls()
		{
			// Only the visible controls are emptied; TitleContentList and the status bar keep
			// their contents until the next load replaces them.
			this.treeView1.Nodes.Clear();
			this.lblCategory.Text = "";
			this.lblTitle.Text = "";
			this.textBox1.Text = "";
		}
		//==========================================================================
		//Load file when click => Load button 
		//Show dialog box and select files ...
		//==========================================================================
		private void btnLoad_Click(object sender, System.EventArgs e)
		{
			this.openFileDialog1.FileName = "";
			this.openFileDialog1.CheckFileExists = true;
			this.openFileDialog1.CheckPathExists = true;
			this.openFileDialog1.Multiselect = false;
			// FilterIndex 1 makes the first filter, the .tdy files, the default shown.
			this.openFileDialog1.Filter = "Today News files (*.tdy)|*.tdy|Text files (*.txt)|*.txt|All files (*.*)|*.*";
			this.openFileDialog1.FilterIndex = 1 ;
			this.openFileDialog1.RestoreDirectory = true ;

			// A cancelled dialog leaves the current file and tree as they are.
			if(this.openFileDialog1.ShowDialog() == DialogResult.OK)
				OpenFile(this.openFileDialog1.FileName);
		}// end function btnLoad_Click
		//==========================================================================
		//Exit when press 'Exit' button !
		//==========================================================================
		private void btnExit_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}// end function btnExit_Click
		//==========================================================================
		//Dispose file currently opened !
		//==========================================================================
		private void btnDispose_Click(object sender, System.EventArgs e)
		{
			// The bar is hidden first, even when there is nothing to dispose.
			this.progressBar1.Value = progressBar1.Minimum;
			this.progressBar1.Visible = false; 
			// Confirmation is asked only when a file is loaded; the default button is No, so
			// pressing Enter keeps the file.
			if( this.treeView1.Nodes.Count > 0)
				if( MessageBox.Show("Are you sure want to delete current file? \n" + this.src.FileName + "" ,
					"Dispose Confirmation", 
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning, 
					MessageBoxDefaultButton.Button2) 
					== DialogResult.Yes)
				{
					this.textBox1.Text = "";
					this.lblCategory.Text = "";
					this.lblTitle.Text = "";
					this.statusBar1.Text = "";
					this.treeView1.Nodes.Clear();
					// The screen is cleared before FileSource deletes the file named in
					// src.FileName.
					this.src.DeleteFile();
				}// end if
		}// end function btnDispose_Click
		//==========================================================================
		//Open file current day !
		//==========================================================================
		private void btnToday_Click(object sender, System.EventArgs e)
		{				
			// Looks for today's file in each stored directory, in the order LoadInitialDirs
			// returns them, and stops at the first match.
			Win32Registry winReg = new Win32Registry();
			

			String[] initialDirs = winReg.LoadInitialDirs();  
			String filename = "" ;
			String strTodayDate = ""; 
			
			for( int loop = 0; loop < initialDirs.Length; loop++ )
				if( !initialDirs[loop].Equals("")) 
				{ 
					// The day is tried without and then with a leading zero, so on the fifth day
					// of a month the names use "5" and then "05". The month name follows the
					// current culture.
					strTodayDate = DateTime.Now.ToString("MMMM d yyyy");
					filename =  initialDirs[loop] + "\\TODAYonline News Alert for " + strTodayDate + ".txt";				
					if( File.Exists(filename) ) break;
					else
					{
						strTodayDate = DateTime.Now.ToString("MMMM dd yyyy");
						filename =  initialDirs[loop] + "\\TODAYonline News Alert for " + strTodayDate + ".txt";				
						if( File.Exists(filename) ) break;
					}// end if
				}// end if
				
			// When no candidate exists, filename keeps the last name tried, or stays empty if
			// every directory is empty, and OpenFile then reports the file as missing.
			OpenFile( filename );
		}// end function btnToday_Click
		//==========================================================================
		private void btnOption_Click(object sender, System.EventArgs e)
		{			
			// The progress bar is hidden before the options dialog opens modally, owned by this
			// form.
			this.progressBar1.Value = progressBar1.Minimum;
			this.progressBar1.Visible = false; 
			frmOption frm = new frmOption();			
			frm.ShowDialog(this);
		}// end function btnOption_Click
		//==========================================================================
		//==========================================================================
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{			
			// Black marks the tree as active again; textBox1_Enter turns it blue.
			this.treeView1.ForeColor = Color.Black;
			if( this.progressBar1.Visible )
			{
				this.progressBar1.Value = progressBar1.Minimum;
				this.progressBar1.Visible = false;
			}// end if
			this.textBox1.Text = "";
			this.lblCategory.Text = "";
			this.lblTitle.Text = "";
			// A section node, recognised by its text being in FileSource.SectionNames, leaves the
			// labels and text box empty.
			if( Array.IndexOf(FileSource.SectionNames, this.treeView1.SelectedNode.Text) >= 0 ) return;

			this.lblCategory.Text = this.treeView1.SelectedNode.Parent.Text;
			// Short headlines go in the title label. For a 90-character headline whose last blank
			// in the first 70 is at index 64, the text box gets 64 characters, a line break, then
			// the remaining 26 starting with that blank; the label shows "...".
			if( this.treeView1.SelectedNode.Text.Length <= 70 ) 
			{				
				this.lblTitle.Text = this.treeView1.SelectedNode.Text;
				this.textBox1.Text = "";
			}
			else
			{
				// Headlines longer than 70 characters are split at the last blank within the first
				// 70, or at 70 when there is no blank there.
				int blankLoc = this.treeView1.SelectedNode.Text.Substring(0,70).LastIndexOf(" ");				
				if( blankLoc < 0 ) blankLoc = 70;
				this.textBox1.Text = this.treeView1.SelectedNode.Text.Substring(0,blankLoc) 
					+ this.src.CRLF + this.treeView1.SelectedNode.Text.Substring(blankLoc, this.treeView1.SelectedNode.Text.Length - blankLoc)
					+ this.src.CRLF + this.src.CRLF;
				this.lblTitle.Text = "...";
			}// end if
			
			String category	= this.lblCategory.Text;
			String title	= this.treeView1.SelectedNode.Text;
			// The article is looked up by its section's text and the full headline, not the
			// shortened label text.
			this.textBox1.Text += this.src.DisplayNewsContent( category, title, this.TitleContentList );

		}// end function treeView1_AfterSelect
		//==========================================================================
		private void treeView1_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Form1_DragEnter(sender, e);
		}
		//==========================================================================
		private void treeView1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Form1_DragDrop(sender, e);
		}
		//==========================================================================
		private void treeView1_DoubleClick(object sender, EventArgs e)
		{
			// Double-clicking a headline collapses its section; top-level nodes have no parent and
			// are left alone.
			if( this.treeView1.SelectedNode != null && this.treeView1.SelectedNode.Parent != null )
				this.treeView1.SelectedNode.Parent.Collapse();
		}
		//==========================================================================
		private void treeView1_Click(object sender, EventArgs e)
		{
			// A click makes the tree the target that KeyUp refocuses.
			this.globalFocus = "treeView1";
			this.treeView1.ForeColor = Color.Black;
		}
		//==========================================================================
		//Constuct Tree hierarhy
		//==========================================================================
		private void ConstructTree()
		{
			try
			{
				// The marker lists hold line indexes as strings, which is why lookups below use
				// loopLine.ToString() and int.Parse.
				ArrayList myLines = this.src.Lines;
				ArrayList titlesLoc = this.src.TitlesLoc;
				ArrayList sectionsLoc = this.src.SectionsLoc;				
				TreeNode parentNode =  null;

				this.progressBar1.Visible = true;
				// The bar steps once per line, so it is full when the loop ends.
				this.progressBar1.Maximum = myLines.Count;
				this.progressBar1.Minimum = 0;
				this.progressBar1.Step = 1;

				int	loopLine	= 0, 
					foundSectionInt	= 0, 
					blkLine		= 1;				
				String headline = "";
				// Stored columns decide which sections appear and in what order; without any, the
				// default section names are used. Top-level nodes are added in this order, so a
				// column's index is also its node's index.
				String[] arrColumns = new Win32Registry().LoadColumns();
				if( arrColumns == null || arrColumns.Length == 0 )
					arrColumns = FileSource.SectionNames;
				this.treeView1.Nodes.Clear();
				// Each load starts from an empty list, so no article of an earlier file is shown.
				this.TitleContentList.Clear();
				this.treeView1.BeginUpdate();				
				foreach( String strColumn in arrColumns )
					this.treeView1.Nodes.Add(strColumn);
				// Looks at each line once, in order, checking first for a section marker and then
				// for a title marker on the same line.
				while( loopLine < myLines.Count )
				{			
					this.progressBar1.PerformStep();
					if( sectionsLoc.IndexOf(loopLine.ToString()) >= 0 )
					{										
						// A section line counts only if it matches one of the configured columns.
						// Otherwise parentNode is cleared, so that section's articles are skipped.
						int arrIndex = Array.IndexOf(arrColumns, ((String)myLines[loopLine]));
						parentNode = null;
						if( arrIndex >= 0 )
						{
							parentNode = this.treeView1.Nodes[arrIndex];
							// The section's line number is kept for each article that follows and
							// passed to CreateNewsObj.
							foundSectionInt = loopLine;							
						}// end if
					}// end if
						
					// The last title marker creates no node, because the end of its article is
					// taken from the next marker.
					int titleIndex = titlesLoc.IndexOf(loopLine.ToString());
					if( titleIndex >= 0 )
						if( parentNode != null )
							if( titleIndex < titlesLoc.Count-1 )
							{
								headline = "";
								// A headline may span the two lines above the title marker. If the
								// line two above is blank, only one line is used.
								if( ((String)myLines[loopLine-2]).Trim() == String.Empty )
								{ 
									headline = (String)myLines[loopLine-1];
								}
								else
								{
									headline = "" + myLines[loopLine-2] + " " + myLines[loopLine-1];
								}// end if

								TreeNode tmpNode = new TreeNode();
								tmpNode.Text = headline;
								parentNode.Nodes.Add(tmpNode);

								// Locations are stored as strings. An article runs from its own
								// marker up to the next marker, minus the next headline's lines,
								// which blkLine counts by the same rule at the next marker. For
								// example, markers 40 and 55 with a two-line next headline end at 53.
								int	beginLine	= int.Parse( (String) titlesLoc[titleIndex] ), 
									nextMarker	= int.Parse( (String) titlesLoc[titleIndex + 1] );
								blkLine = ((String)myLines[nextMarker - 2]).Trim() == String.Empty ? 1 : 2;
								int	endLine	= nextMarker - blkLine;
								// The News object gets its first and last line, the section line
								// and the headline, and is stored in load order.
								News myNews = src.CreateNewsObj(beginLine, endLine, foundSectionInt, headline);
								TitleContentList.Add(myNews);
							}// end if
					loopLine++;
				}// end while
				
				//==========================================================================
				int loopTree;
				// Columns with no headlines are removed. Going from the last index down keeps the
				// indexes not yet visited valid after each removal.
				for( loopTree = this.treeView1.Nodes.Count - 1; loopTree >= 0; loopTree-- )
					if( this.treeView1.Nodes[ loopTree ].Nodes.Count == 0 )
						this.treeView1.Nodes.Remove(this.treeView1.Nodes[loopTree]);

				// Painting resumes only after all nodes are added and the empty sections removed.
				this.treeView1.EndUpdate();				
			}// end try
			catch(Exception Exc)
			{
				// The tree is released from BeginUpdate, so a later tree is painted. Rethrowing this
				// way resets the stack trace. OpenFile catches the exception and shows it.
				this.treeView1.EndUpdate();
				throw Exc;
			}// end catch
		}// end function ConstructTree
		//==========================================================================
		// Open file 
		//==========================================================================
		private void OpenFile(String s)
		{
			//Clear old controls
			this.ClearControls();
			// The earlier file's controls are cleared before the new file is checked, so a missing
			// file leaves an empty view.
			this.statusBar1.Text = " Opening file ...";
			if( File.Exists(s) == false )
			{
				this.statusBar1.Text = " Cannot found file " + s + " ";
				MessageBox.Show("File not exist !\n" + s + " ", "Error Found", MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}// end if
			

			//Get directory from file name
			this.statusBar1.Text = " Loading news ...";
			try
			{
				// FileSource gets the directory and path before its own OpenFile reads them.
				this.src.CurrentDir = (new FileInfo(s)).DirectoryName;				
				this.src.FileName = s;
				this.src.OpenFile();
				this.statusBar1.Text = "";
				this.textBox1.Text = "";
				// The tree is rebuilt from what src.OpenFile has just read; any exception here or
				// above goes to the catch below.
				this.ConstructTree();
				if( this.treeView1.Nodes.Count > 0)
				{
					// For dated file names, the date text sits between the 26-character phrase and
					// the last four characters, such as the ".txt" extension, and the status bar
					// shows its weekday and the day, month and year.
					int pos = s.IndexOf("TODAYonline News Alert for");
					if( pos > -1 )
					{
						String dateText = s.Substring( pos + 26, s.Length - 26 - pos - 4 ).Trim();
						// If this text cannot be parsed, the catch below shows an error and sets
						// the error status even though the tree is already filled.
						DateTime date = DateTime.Parse(dateText);
						this.statusBar1.Text = " " + date.DayOfWeek + ", " + date.ToString("dd MMMM yyyy");
					}
					else
						this.statusBar1.Text = " " + s;

					if( this.treeView1.Nodes.Count > 0)
					{
						// A successful load puts focus on the tree and passes the opened path to
						// SaveInitialDirs, so it is stored only when the file gave at least one
						// headline.
						this.treeView1.Focus();
						this.globalFocus = "treeView1";
						Win32Registry winReg = new Win32Registry();
						winReg.SaveInitialDirs(s);
					}// end if					
				}// end if
			}// end try
			catch(Exception ex)
			{
				// Errors from reading, building the tree or parsing the date are shown, and the
				// status bar is left saying the open failed.
				MessageBox.Show( "" + ex.Message, "Error Found", MessageBoxButtons.OK, MessageBoxIcon.Warning );
				this.statusBar1.Text = "Error in opening file ...";
			}// end catch
		}//end function OpenFile
		//==========================================================================
		private void textBox1_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Drops on the text box go through the form's handlers, so they behave the same as
			// drops anywhere else on the form.
			Form1_DragEnter(sender, e);
		}
		//==========================================================================
		private void textBox1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Form1_DragDrop(sender, e);
		}
		//==========================================================================
		private void textBox1_Enter(object sender, System.EventArgs e)
		{
			//Sets variable globalFocus to current control focus
			this.globalFocus = "textBox1";
			// A blue tree shows that focus has moved to the text box; AfterSelect and a tree click
			// turn it black again.
			this.treeView1.ForeColor = Color.Blue;			
		}
		//==========================================================================
		private void treeView1_MouseDown( object sender, MouseEventArgs e )     
		{ 			
			if( e.Button == MouseButtons.Right )
			{
			}// end if
		}
		//==========================================================================
	} // end class
}// end namespace
