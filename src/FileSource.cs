using System;
using System.Collections;
using System.IO;

namespace TodayNews
{
	/// <summary>
	/// Reads a news text file and indexes its sections and news titles.
	/// </summary>
	public class FileSource
	{
		/// <summary>
		/// Carriage return and line feed; crlf ends each line appended to a news body.
		/// </summary>
		private static char[] separator = new char[]{(char)13,(char)10};
		private static string crlf = (separator[0] + "" + separator[1]);
		private static string[] sectionNames ={"HOT NEWS","BUSINESS", "INFOTECH","WHICH"
												,"WORLD NEWS","VOICES","PLUS","CLASSAD"
												,"SPORTS","SUPPLEMENTS","SINGAPORE NEWS"};
		private string currentDir="";
		private string fileName="";
		/// <summary>
		/// Line numbers are zero-based and stored as strings, so callers must parse them back to
		/// int.
		/// </summary>
		private ArrayList sectionsLoc=null; //index to record the line numbers of sections
		private ArrayList titlesLoc=null;   //index to record the line numbers of news titles
		private ArrayList lines=null;		//records the content of file							

		//access rights
		public string FileName
		{
			get {return this.fileName;}
			set {this.fileName=value;}
		}
		public string CurrentDir
		{
			get {return this.currentDir;}
			set {this.currentDir=value;}
		}
		public string CRLF
		{
			get {return FileSource.crlf;}
		}
		public static string[] SectionNames
		{
			get {return FileSource.sectionNames;}
		}
		public ArrayList SectionsLoc
		{
			get {return this.sectionsLoc;}
		}
		public ArrayList TitlesLoc
		{
			get
			{
				return this.titlesLoc;
			}
		}
		public ArrayList Lines
		{
			get {return this.lines;}
		}
		//used to open file whose filename is indicated in the textbox
		internal void OpenFile()
		{
			try
			{
				FileStream aFileStream = new FileStream(this.fileName,FileMode.Open,FileAccess.Read,FileShare.Read);
				StreamReader aStreamReader = new StreamReader(aFileStream);

				// Each open rebuilds all three lists, so indexes from an earlier file are never
				// mixed with the new one.
				this.lines = new ArrayList();
				this.sectionsLoc = new ArrayList();
				this.titlesLoc =new ArrayList();
				string line="";	//records the content of every line in the opened file
				string previousLine="";	// it is used to verify section headings and news titles

				int i=0;
				while((line = aStreamReader.ReadLine()) != null)	//iteratively pass all lines in the file
				{
					this.lines.Add(line);
					// Only a line that equals a section name exactly is recorded; leading or
					// trailing spaces stop a match.
					if(Array.IndexOf(sectionNames,line)>=0)	
						//there are some lines having the same contents as some section titles, so further confirmation is needed.
						//such confimation is conducted in the method "DisplayClassifiedNews" in class "NewsSpace"
						this.sectionsLoc.Add(i.ToString());		//section headings(full contents) found in this current line(i) ,
																//record the position
					if(line.StartsWith("---")&&!previousLine.StartsWith("---"))
						this.titlesLoc.Add(i.ToString());	//news titles found in this current line
					if(line.StartsWith("~~~~~~~~~~~~~ H"))
						this.titlesLoc.Add(i.ToString());	//special title: '~~~~~~~~~~~~~ H'
					// Only the first line of a run of "---" lines is recorded as a title.
					previousLine=line;
					i++;
				}
				aStreamReader.Close();
				aFileStream.Close();
			}
			catch(Exception ex)
			{
				throw(ex);
			}
		}

		//used to delete any opened file
		internal void DeleteFile()
		{
			File.Delete(fileName);
			// Only the name is cleared; lines and the indexes of the deleted file stay in memory.
			fileName="";
		}

		//used to assembly a single news
		internal News CreateNewsObj(int begin, int end, int sectionIndex, string title)
		{
			string narrative="";
			string theLine="";
			// The title line at begin is skipped and copying stops before end-1. For example,
			// begin=10 and end=20 copies lines 11 to 18.
			for(int i=begin+1;i<end-1;i++)
			{
				theLine = (string)lines[i];
				if(Array.IndexOf(sectionNames,theLine)>=0)	//special handle for these section headings
				{
					if(!theLine.StartsWith(sectionNames[Array.IndexOf(sectionNames,theLine)]))
						narrative = narrative + " " + theLine + crlf; 
				}
				else if ( ! (theLine.StartsWith("---")  || theLine.StartsWith("===") || 
					  theLine.StartsWith("*****")) )
						narrative = narrative + " " + theLine + crlf;
			}
			News aNews = new News();
			aNews.Title=title;
			aNews.Content=narrative;
			// sectionIndex is a line number in lines, not a position in sectionNames, so Section
			// gets the heading text on that line.
			aNews.Section=(string)lines[sectionIndex];
			
			return aNews;
		}
	
		//used to locate the content of single news, which is packaged in an defined object by method'CreateNewsObj'
		internal string DisplayNewsContent(string requestedSection, string requestedTitle, ArrayList newsList)
		{
			string content="";
			foreach(News aNews in newsList)
			{
				if(requestedSection.Equals(aNews.Section) && requestedTitle.Equals(aNews.Title))
				{
					content=aNews.Content;
					break;
				}
			}
			// A matching article whose body is empty is reported the same way as a missing one.
			if(content.Equals(""))
				return "Parsing Error...\n" + "News Title:'" + requestedTitle + "'" + " not found!!!";
			else
				return content;
		}
	}
}
