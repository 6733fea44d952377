using System;

namespace TodayNews
{
	/// <summary>
	/// One article: its headline, its body and the section heading it stands under.
	/// </summary>
	public class News
	{
		private string title="";
		private string content="";
		private string section="";

		//access rights
		public string Title
		{
			get {return this.title;}
			set {this.title=value;}
		}
		public string Content
		{
			get {return this.content;}
			set {this.content=value;}
		}
		public string Section
		{
			get {return this.section;}
			set {this.section=value;}
		}
	}
}
