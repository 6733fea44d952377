using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;
using TodayNews;
using Xunit;

// The parsing rules that the tree and the article view rest on.
public class FileSourceTests
{
	public FileSourceTests()
	{
		Registry.CurrentUser.DeleteSubKeyTree("Software\\TodayNews", false);
	}

	[Fact]
	public void SectionLinesMustMatchExactlyAndARunOfRulesIsOneMarker()
	{
		string path = Path.GetTempFileName();
		File.WriteAllText(path, "HOT NEWS\n BUSINESS\nSPORTS \nHeadline\n---\n---\nBody\n~~~~~~~~~~~~~ HEADLINES\n");
		FileSource src = new FileSource();
		src.FileName = path;
		Form1Tests.Call(src, "OpenFile");
		File.Delete(path);
		Assert.Equal(new ArrayList { "0" }, src.SectionsLoc);
		Assert.Equal(new ArrayList { "4", "7" }, src.TitlesLoc);
	}

	[Fact]
	public void HeadlinesTakeOneOrTwoLinesAndBodiesStopBeforeTheNextHeadline()
	{
		string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		File.WriteAllText(path, Form1Tests.Sample);
		Form1 form = Form1Tests.Start(path);
		File.Delete(path);
		// "Talks on water" has a blank line two above its marker's headline, so two lines make it.
		Assert.Equal("HOT NEWS: Haze returns | Talks on water between neighbours |; BUSINESS: Shares climb |; SPORTS: Lions win |; ", Form1Tests.Shape(form));
		// Rules of "=====" and "*****" and the next section's heading are left out of a body.
		Form1Tests.Select(form, Form1Tests.Headline(form, "BUSINESS", "Shares climb"));
		Assert.Equal(" The index rose.\r\n \r\n", Form1Tests.Text(form, "textBox1"));
		// A headline looked up under another section is reported as not found.
		ArrayList articles = Form1Tests.Get<ArrayList>(form, "TitleContentList");
		Assert.StartsWith("Parsing Error...", (string)Form1Tests.Call(new FileSource(), "DisplayNewsContent", "BUSINESS", "Haze returns", articles));

		// A two-line headline followed by a one-line headline keeps its whole body.
		path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		File.WriteAllText(path, "HOT NEWS\n\nTalks on water\nbetween neighbours\n---\nOfficials meet.\nA deal is near.\n\nHaze returns\n---\nBack.\n\nEND\n---\n");
		form = Form1Tests.Start(path);
		File.Delete(path);
		Form1Tests.Select(form, Form1Tests.Headline(form, "HOT NEWS", "Talks on water between neighbours"));
		Assert.Equal(" Officials meet.\r\n A deal is near.\r\n", Form1Tests.Text(form, "textBox1"));
	}
}
