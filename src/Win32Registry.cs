using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;

namespace TodayNews
{
	/// <summary>
	/// Keeps the program's settings under HKEY_CURRENT_USER\Software\TodayNews: the folders of
	/// the files loaded last, and the sections chosen in the Option dialog.
	/// </summary>
	public class Win32Registry
	{
		private static string keyName = "Software\\TodayNews";
		private static int maxDirs = 5;

		//the remembered folders, most recent first; always five entries, "" where none is stored
		public String[] LoadInitialDirs()
		{
			String[] dirs = new String[maxDirs];
			String[] stored = this.Load("InitialDirs");
			for( int i = 0; i < maxDirs; i++ )
				dirs[i] = (stored != null && i < stored.Length) ? stored[i] : "";
			return dirs;
		}

		//remembers the folder of a file just loaded first, dropping an older copy of it
		public void SaveInitialDirs(String s)
		{
			String dir = (new FileInfo(s)).DirectoryName;
			ArrayList dirs = new ArrayList();
			dirs.Add(dir);
			foreach( String old in this.LoadInitialDirs() )
				if( old != "" && old != dir && dirs.Count < maxDirs )
					dirs.Add(old);
			this.Save("InitialDirs", (String[])dirs.ToArray(typeof(String)));
		}

		//the section names chosen in the Option dialog, in order; null or empty when none are stored
		public String[] LoadColumns()
		{
			return this.Load("Columns");
		}

		public void SaveColumns(String[] columns)
		{
			this.Save("Columns", columns);
		}

		private String[] Load(String name)
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName);
			if( key == null ) return null;
			String[] values = key.GetValue(name) as String[];
			key.Close();
			return values;
		}

		private void Save(String name, String[] values)
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(keyName);
			key.SetValue(name, values, RegistryValueKind.MultiString);
			key.Close();
		}
	}
}
