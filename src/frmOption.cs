/*
 * Builds a checked list from every name in FileSource.SectionNames, ticking those found in the
 * stored Columns value. OK writes the ticked names back through Win32Registry.SaveColumns and
 * closes the dialog with DialogResult.OK. Cancel closes it without saving.
 */
namespace TodayNews 
{
	using System;
	using System.Collections;
	using System.Windows.Forms;

	/// <summary>
	/// The Option dialog: chooses the sections that the tree shows, and their order.
	/// </summary>
	public class frmOption : System.Windows.Forms.Form
	{
		//==========================================================================
		private System.Windows.Forms.CheckedListBox chkSections;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		//==========================================================================
		public frmOption()
		{
			this.InitializeComponent();

			// All sections are ticked until a choice is stored.
			String[] columns = new Win32Registry().LoadColumns();
			// With a stored value of HOT NEWS and SPORTS, those two are ticked and BUSINESS is
			// left clear. An empty stored array, which OK saves when nothing is ticked, ticks
			// every item again.
			foreach( String strSection in FileSource.SectionNames )
				this.chkSections.Items.Add(strSection, columns == null || columns.Length == 0 
					|| Array.IndexOf(columns, strSection) >= 0);
		}
		//==========================================================================
		private void InitializeComponent()
		{
			this.chkSections = new System.Windows.Forms.CheckedListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// chkSections
			// 
			this.chkSections.CheckOnClick = true;
			this.chkSections.Location = new System.Drawing.Point(16, 16);
			this.chkSections.Name = "chkSections";
			this.chkSections.Size = new System.Drawing.Size(200, 180);
			this.chkSections.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(230, 16);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(230, 48);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			// 
			// frmOption
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(326, 212);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.chkSections);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOption";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Option";
			this.ResumeLayout(false);
		}
		//==========================================================================
		//Save the ticked sections in their order, then close
		//==========================================================================
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			ArrayList columns = new ArrayList();
			// CheckedItems follows list order rather than click order, so the stored order is the
			// order of SectionNames.
			foreach( String strSection in this.chkSections.CheckedItems )
				columns.Add(strSection);
			new Win32Registry().SaveColumns((String[])columns.ToArray(typeof(String)));
			// Setting DialogResult closes a dialog shown with ShowDialog. Cancel needs no handler
			// because its button carries DialogResult.Cancel.
			this.DialogResult = DialogResult.OK;
		}
		//==========================================================================
	} // end class
}// end namespace
