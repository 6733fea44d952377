namespace TodayNews 
{
	using System;

	public partial class Form1
	{
		//==========================================================================
		//Constructor : keeps the command line and records the standard locations
		//==========================================================================
		public Form1( String [] args )
		{
			this.args = args;
			this.InitializeComponent();
			// The layout is drawn for the 5x13 base font; Mono would stretch it to its own
			// default font, past the fixed sizes that Form1_Resize works from.
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;

			// Form1_Resize puts these controls back here above the minimum height.
			this.STD_TEXTBOX1_LOC = this.textBox1.Location;
			this.STD_LBLCATEGORY_LOC = this.lblCategory.Location;
			this.STD_LBLTITLE_LOC = this.lblTitle.Location;
			this.STD_PROGRESSBAR_LOC = this.progressBar1.Location;
		}
		//==========================================================================
	} // end class
}// end namespace
