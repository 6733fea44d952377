/*
 * Runs Form1 by calling its private handlers. Start builds the form from command-line arguments
 * and runs Form1_Load, Select stands in for a tree click, and Shape turns the tree into one
 * comparable string. Each test writes its news files into a fresh temporary folder, which Dispose
 * deletes, and the constructor clears the registry key so that remembered folders and section
 * choices do not carry over. Parallel runs are turned off because every test uses that one
 * registry key.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using TodayNews;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs, through Form1 as Main builds it; its private handlers are called by reflection.
// Each test starts with no stored settings (the TodayNews key is cleared) and its own folder.
public class Form1Tests : IDisposable
{
	/// <summary>
	/// Three sections with four headlines. "Talks on water" spans two lines, and BUSINESS ends in
	/// the rules "=====" and "*****". The closing END line and its rule never appear as a section
	/// in any expected tree.
	/// </summary>
	internal const string Sample =
		"HOT NEWS\n\nHaze returns\n---\nThe haze is back.\n\nTalks on water\nbetween neighbours\n---\nOfficials meet.\n\n" +
		"BUSINESS\n\nShares climb\n---\nThe index rose.\n=====\n*****\n\nSPORTS\n\nLions win\n---\nA late goal.\n\nEND\n---\n";
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own random folder. Names
	/// such as news.txt can therefore repeat across tests without clashing.
	/// </summary>
	private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	public Form1Tests()
	{
		Directory.CreateDirectory(this.dir);
		// The false argument lets the delete succeed when the key does not exist yet.
		Registry.CurrentUser.DeleteSubKeyTree("Software\\TodayNews", false);
	}

	public void Dispose()
	{
		// The true argument removes the folder together with every file the test wrote into it.
		Directory.Delete(this.dir, true);
	}

	/// <summary>
	/// Looks up an instance method by name, public or not, and invokes it. An exception thrown
	/// inside that method arrives wrapped in TargetInvocationException, which the last test relies
	/// on.
	/// </summary>
	internal static object Call(object o, string name, params object[] args)
	{
		return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
	}

	/// <summary>
	/// Reads a non-public instance field, such as a private designer control, and casts it to T. A
	/// wrong name makes GetField return null, and the call then fails with NullReferenceException.
	/// </summary>
	internal static T Get<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	/// <summary>
	/// Returns the full path, ready for use as a command-line argument or as an OpenFile argument.
	/// </summary>
	internal string Write(string name, string text)
	{
		string path = Path.Combine(this.dir, name);
		File.WriteAllText(path, text);
		return path;
	}

	/// <summary>
	/// Form1_Load is called directly because the form is never shown, so its Load event never
	/// fires. With no arguments, this gives the empty window.
	/// </summary>
	internal static Form1 Start(params string[] args)
	{
		Form1 form = new Form1(args);
		Call(form, "Form1_Load", form, EventArgs.Empty);
		return form;
	}

	internal static TreeView Tree(Form1 form)
	{
		return Get<TreeView>(form, "treeView1");
	}

	internal static string Text(Form1 form, string control)
	{
		return Get<Control>(form, control).Text;
	}

	// The tree as "SECTION: headline | headline; SECTION: ..."
	internal static string Shape(Form1 form)
	{
		string s = "";
		foreach (TreeNode section in Tree(form).Nodes)
		{
			s += section.Text + ":";
			foreach (TreeNode title in section.Nodes)
				s += " " + title.Text + " |";
			// Every section ends in "; ", even one without headlines, so each expected string ends
			// with a trailing space.
			s += "; ";
		}
		return s;
	}

	/// <summary>
	/// Searches only one level below each section and returns the first exact match. When nothing
	/// matches it returns null, which Select passes on as it is.
	/// </summary>
	internal static TreeNode Headline(Form1 form, string section, string title)
	{
		foreach (TreeNode node in Tree(form).Nodes)
			if (node.Text == section)
				foreach (TreeNode child in node.Nodes)
					if (child.Text == title) return child;
		return null;
	}

	// Selects a node as a click does: without a window handle the tree raises no AfterSelect.
	internal static void Select(Form1 form, TreeNode node)
	{
		Tree(form).SelectedNode = node;
		Call(form, "treeView1_AfterSelect", form, new TreeViewEventArgs(node));
	}

	[Fact]
	public void StartWithoutArgumentOpensTheEmptyWindow()
	{
		Form1 form = Start();
		Assert.Equal("Today", form.Text);
		Assert.Empty(Tree(form).Nodes);
		// This is the Load button's place in the unresized window; the resize test expects x 600
		// at width 700.
		Assert.Equal(new Point(470, 25), Get<Button>(form, "btnLoad").Location);
	}

	[Fact]
	public void StartWithFileLoadsItAndShowsItsDate()
	{
		// The date in this file name puts a weekday and the full date in the status bar instead of
		// the path.
		Form1 form = Start(this.Write("TODAYonline News Alert for March 5 2004.txt", Sample));
		Assert.Equal("HOT NEWS: Haze returns | Talks on water between neighbours |; BUSINESS: Shares climb |; SPORTS: Lions win |; ", Shape(form));
		Assert.Equal(" Friday, 05 March 2004", Text(form, "statusBar1"));
	}

	[Fact]
	public void LoadOfAnyOtherNameShowsItsPath()
	{
		Form1 form = Start();
		string path = this.Write("news.txt", Sample);
		Call(form, "OpenFile", path);
		// Any other file name shows the full path, after the same leading space.
		Assert.Equal(" " + path, Text(form, "statusBar1"));
		Assert.Equal(3, Tree(form).Nodes.Count);
	}

	[Fact]
	public void SelectingAHeadlineShowsItsArticleAndASectionClearsIt()
	{
		Form1 form = Start(this.Write("news.txt", Sample));
		Select(form, Headline(form, "HOT NEWS", "Talks on water between neighbours"));
		Assert.Equal("HOT NEWS", Text(form, "lblCategory"));
		Assert.Equal("Talks on water between neighbours", Text(form, "lblTitle"));
		// Each body line keeps a leading space, and here the blank line after the body comes back
		// as " \r\n".
		Assert.Equal(" Officials meet.\r\n \r\n", Text(form, "textBox1"));

		// Nodes[1] is the BUSINESS section node. Selecting a section empties both labels and the
		// article.
		Select(form, Tree(form).Nodes[1]);
		Assert.Equal("", Text(form, "lblCategory") + Text(form, "lblTitle") + Text(form, "textBox1"));
	}

	[Fact]
	public void DisposeDeletesTheOpenFile()
	{
		string path = this.Write("news.txt", Sample);
		Form1 form = Start(path);
		// The confirmation box stands before this call.
		Call(Get<FileSource>(form, "src"), "DeleteFile");
		Assert.False(File.Exists(path));
	}

	[Fact]
	public void EscEndsTheProgram()
	{
		// Built without Start, because Application.Run shows the form and so raises its Load event
		// itself.
		Form1 form = new Form1(new String[0]);
		bool timedOut = false;
		Timer safety = new Timer();
		safety.Interval = 10000;
		// If Esc fails to end the program, the ten-second timer closes the form. The run loop then
		// returns and the failure shows up as timedOut instead of a hang.
		safety.Tick += (s, e) => { timedOut = true; form.Close(); };
		// Esc is sent only after Shown, so the message loop is already running when the handler
		// ends the program.
		form.Shown += (s, e) => { safety.Start(); Call(form, "Form1_KeyPress", form, new KeyPressEventArgs((char)27)); };
		Application.Run(form);
		safety.Dispose();
		Assert.False(timedOut);
	}

	[Fact]
	public void DroppedFileIsLoaded()
	{
		Form1 form = Start();
		// Reading Handle creates the window before the drop. DoEvents below then handles pending
		// messages before the tree is checked.
		IntPtr handle = form.Handle;
		DataObject data = new DataObject(DataFormats.FileDrop, new string[] { this.Write("news.txt", Sample) });
		Call(form, "textBox1_DragDrop", form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
		Application.DoEvents();
		Assert.Equal(3, Tree(form).Nodes.Count);
	}

	[Fact]
	public void DoubleClickOnAHeadlineFoldsItsSection()
	{
		Form1 form = Start(this.Write("news.txt", Sample));
		TreeNode headline = Headline(form, "SPORTS", "Lions win");
		// The section is expanded first, so the fold caused by double-clicking its headline can be
		// seen.
		headline.Parent.Expand();
		Tree(form).SelectedNode = headline;
		Call(form, "treeView1_DoubleClick", form, EventArgs.Empty);
		Assert.False(headline.Parent.IsExpanded);
		// With no file loaded no node is selected, and a double-click does nothing.
		Call(Start(), "treeView1_DoubleClick", form, EventArgs.Empty);
	}

	[Fact]
	public void ResizingKeepsTheControlsInPlace()
	{
		Form1 form = Start();
		form.Size = new Size(700, 600);
		TextBox textBox = Get<TextBox>(form, "textBox1");
		// Top-left stays at 16, 240, and the height follows the window: 600 - 190 - 120 = 290.
		Assert.Equal(new Rectangle(16, 240, 657, 600 - 190 - 120), textBox.Bounds);
		Assert.Equal(new Point(600, 25), Get<Button>(form, "btnLoad").Location);
	}

	[Fact]
	public void TodayLoadsTodaysFileFromARememberedFolder()
	{
		Form1 form = Start(this.Write("news.txt", Sample));
		// Today's file goes into this test's folder, which the load above has stored as the newest
		// remembered folder.
		this.Write("TODAYonline News Alert for " + DateTime.Now.ToString("MMMM dd yyyy") + ".txt", Sample);
		Call(form, "btnToday_Click", form, EventArgs.Empty);
		Assert.Equal(" " + DateTime.Now.DayOfWeek + ", " + DateTime.Now.ToString("dd MMMM yyyy"), Text(form, "statusBar1"));
		Assert.Equal(3, Tree(form).Nodes.Count);
	}

	[Fact]
	public void RememberedFoldersAreNewestFirstWithoutRepeatsAndAtMostFive()
	{
		Win32Registry winReg = new Win32Registry();
		// With the key cleared, all five slots read as empty strings.
		Assert.Equal(new string[] { "", "", "", "", "" }, winReg.LoadInitialDirs());
		foreach (string folder in new string[] { "/a", "/b", "/c", "/d", "/e", "/f", "/c" })
			winReg.SaveInitialDirs(folder + "/news.txt");
		// After /a through /f the list is f, e, d, c, b, with /a pushed out. Saving /c again moves
		// it to the front and removes its older copy, giving c, f, e, d, b.
		Assert.Equal(new string[] { "/c", "/f", "/e", "/d", "/b" }, winReg.LoadInitialDirs());
	}

	[Fact]
	public void OptionChoiceShapesTheNextTree()
	{
		string path = this.Write("news.txt", Sample);
		frmOption option = new frmOption();
		CheckedListBox sections = Get<CheckedListBox>(option, "chkSections");
		// A cleared key holds no Columns value, so every section starts ticked.
		Assert.Equal(FileSource.SectionNames.Length, sections.CheckedItems.Count);
		sections.SetItemChecked(sections.Items.IndexOf("BUSINESS"), false);
		Call(option, "btnOK_Click", option, EventArgs.Empty);

		Form1 form = Start(path);
		Assert.Equal("HOT NEWS: Haze returns | Talks on water between neighbours |; SPORTS: Lions win |; ", Shape(form));
		foreach (News article in Get<ArrayList>(form, "TitleContentList"))
			Assert.NotEqual("BUSINESS", article.Section);
		// A new dialog reads the stored choice, so BUSINESS, item 1, stays unticked.
		Assert.False(Get<CheckedListBox>(new frmOption(), "chkSections").GetItemChecked(1));

		// Nothing ticked stores none, and every section is shown again.
		option = new frmOption();
		// CheckedIndices is copied first because unticking an item changes that collection while
		// it is being walked.
		foreach (int index in new ArrayList(Get<CheckedListBox>(option, "chkSections").CheckedIndices))
			Get<CheckedListBox>(option, "chkSections").SetItemChecked(index, false);
		Call(option, "btnOK_Click", option, EventArgs.Empty);
		// An empty stored list counts as no choice, so all three sections come back.
		Assert.Equal(3, Tree(Start(path)).Nodes.Count);
	}

	[Fact]
	public void SpaceSwapsFocusForAKeyboardUser()
	{
		Form1 form = Start(this.Write("news.txt", Sample));
		Select(form, Headline(form, "HOT NEWS", "Haze returns"));
		Call(form, "Form1_KeyUp", form, new KeyEventArgs(Keys.Down));
		// After a Down key release, Space sets globalFocus to the article box, and the next Space
		// sets it back to the tree.
		Call(form, "Form1_KeyDown", form, new KeyEventArgs(Keys.Space));
		Assert.Equal("textBox1", Get<string>(form, "globalFocus"));
		Call(form, "Form1_KeyDown", form, new KeyEventArgs(Keys.Space));
		Assert.Equal("treeView1", Get<string>(form, "globalFocus"));
		// A load puts the focus on the tree, so a key released next leaves it there.
		Call(form, "Form1_KeyDown", form, new KeyEventArgs(Keys.Space));
		Call(form, "OpenFile", this.Write("second.txt", Sample));
		Assert.Equal("treeView1", Get<string>(form, "globalFocus"));
	}

	[Fact]
	public void LongHeadlineWithoutBlankShowsWholeSplitAt70()
	{
		string title = new string('x', 90);
		Form1 form = Start(this.Write("news.txt", "HOT NEWS\n\n" + title + "\n---\nBody.\n\nEND\n---\n"));
		Select(form, Headline(form, "HOT NEWS", title));
		// The 90-character headline has no space to break at. The label shows "...", and the
		// article opens with the headline cut into 70 and 20 characters, followed by a blank line.
		Assert.Equal("...", Text(form, "lblTitle"));
		Assert.StartsWith(title.Substring(0, 70) + "\r\n" + title.Substring(70) + "\r\n\r\n Body.", Text(form, "textBox1"));
	}

	[Fact]
	public void MinimumHeightKeepsTheTextBoxAboveTheStatusLine()
	{
		Form1 form = Start();
		// At the minimum height the text box shrinks to 55 pixels but must still end above the
		// status bar.
		form.Height = form.MinimumSize.Height;
		TextBox textBox = Get<TextBox>(form, "textBox1");
		Assert.Equal(55, textBox.Height);
		Assert.True(textBox.Bottom <= Get<Control>(form, "statusBar1").Top);
	}

	[Fact]
	public void SecondFileShowsItsOwnArticle()
	{
		Form1 form = Start(this.Write("first.txt", Sample));
		// The same headline in a second file must show that file's body, not the body from the
		// first file.
		Call(form, "OpenFile", this.Write("second.txt", Sample.Replace("Officials meet.", "Officials agree.")));
		Select(form, Headline(form, "HOT NEWS", "Talks on water between neighbours"));
		Assert.Equal(" Officials agree.\r\n \r\n", Text(form, "textBox1"));

		// After a file whose tree fails to build (a rule right under its section line), the
		// next file's tree is painted.
		form.Show();
		FileSource src = Get<FileSource>(form, "src");
		src.FileName = this.Write("broken.txt", "HOT NEWS\n---\nBody.\n\nEND\n---\n");
		Call(src, "OpenFile");
		// ConstructTree throws on the broken file, and reflection wraps that exception in
		// TargetInvocationException.
		Assert.Throws<TargetInvocationException>(() => Call(form, "ConstructTree"));
		Call(form, "OpenFile", this.Write("third.txt", Sample));
		// The form was shown above, so IsVisible reports whether the new tree's first section is
		// on screen.
		Assert.True(Tree(form).Nodes[0].IsVisible);
		form.Close();
	}
}
