/*
 * Exercises the file-browsing pages of the running site, one Browser session per test. It covers
 * the frameset, the folder tree, the file list with its navigation and sorting, the item and
 * context menus with their create, rename, delete, copy, cut and paste commands, and plain and
 * zipped downloads. Each test first builds folders and files under the site's Top folder, then
 * checks both the HTML and the disk. The session keeps a current folder, so relative targets
 * depend on which folder wfsmain1.aspx last opened.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using Xunit;

namespace WFS.Tests
{
	/// <summary>The frameset, the tree, the file list and the file operations.</summary>
	[Collection("site")]
	public class PagesTests : SiteTest
	{
		public PagesTests(Site site) : base(site) { }

		/// <summary>
		/// Maps a browsed path to the disk; for example, "list/sub" gives Folder/Top/list/sub.
		/// </summary>
		private string Top(string path) => site.PathOf("Top/" + path);

		private static Dictionary<string, string> Name(string name) => new Dictionary<string, string> { ["TextBox2"] = name };

		/// <summary>From the root folder: the item menu of target, one of its buttons, then Yes.</summary>
		private Page Command(string type, string target, string button, Dictionary<string, string> fields = null)
		{
			// Opening the root first makes target relative to /, whatever folder the session had
			// open.
			browser.Get("wfsmain1.aspx?target=/");
			// The menu's command is an ImageButton, posted with click coordinates. It answers with
			// a question page whose ImageButton1 confirms and carries the extra fields.
			Page question = browser.Click(browser.Get("wfsmenu1.aspx?type=" + type + "&target=" + target), button, true);
			return browser.Click(question, "ImageButton1", true, fields);
		}

		/// <summary>The first link whose mouse-over shows status, as the script reads it.</summary>
		private static string Link(string html, string status) =>
			Regex.Matches(html, "<a [^>]*>").Select(m => m.Value).FirstOrDefault(a => (Browser.Attribute(a, "onMouseover") ?? "").StartsWith("status='" + status + "';"));

		[Fact]
		public void EntryIsTheFramesetAndLogsTheLogin()
		{
			Page entry = browser.Get("index1.aspx");

			Assert.Contains("src=\"wfshead1.aspx\"", entry.Text);
			Assert.Contains("src=\"wfsmain1.aspx\"", browser.Get("index2.aspx").Text);
			// The log is named by the current year and month in yyyyMM form, and a login entry
			// records the loopback address of the test client.
			Assert.Contains(":Login :IP 127.0.0.1", File.ReadAllText(site.PathOf("log/" + DateTime.Now.ToString("yyyyMM") + ".log")));
		}

		[Fact]
		public void TreeLinksEveryFolderAndShowsTheTrialAndSpeed()
		{
			Directory.CreateDirectory(Top("tree/leaf"));

			string tree = browser.Get("wfstree1.aspx").Text;

			// Folder links carry the full path URL-encoded, with / as %2f, and open in the wfsmain
			// frame.
			Assert.Contains("href=\"wfsmain1.aspx?target=%2ftree\" target=\"wfsmain\"", tree);
			Assert.Contains("href=\"wfsmain1.aspx?target=%2ftree%2fleaf\" target=\"wfsmain\"", tree);
			Assert.Contains("試用版", tree);
			// With the default limit of 1000 bytes a second, the tree shows 1KByte/s.
			Assert.Contains("速度制限：1KByte/s", tree);
		}

		[Fact]
		public void FileListOpensGoesUpJumpsAndSorts()
		{
			Directory.CreateDirectory(Top("list/sub"));
			File.WriteAllText(Top("list/small.txt"), "1");
			File.WriteAllText(Top("list/large.txt"), "12345");
			// SetLength gives a file of 3 << 30 = 3,221,225,472 bytes, which the list shows as
			// 3GB.
			using (FileStream big = File.Create(Top("list/big.iso")))
				big.SetLength(3L << 30);

			Page list = browser.Get("wfsmain1.aspx?target=list");
			Assert.Equal("/list", list.Box("TextBox1"));
			Assert.Contains("src=\"img/txt.gif\" border=0>large.txt</a>", list.Text);
			Assert.Contains(">5 B<", list.Text);
			Assert.Contains(">3GB<", list.Text);
			// A target without a leading slash is relative to the session's folder, .. goes up and
			// a leading slash is absolute. An unknown path puts a not-found message in the path
			// box.
			Assert.Equal("/list/sub", browser.Get("wfsmain1.aspx?target=sub").Box("TextBox1"));
			Assert.Equal("/list", browser.Get("wfsmain1.aspx?target=..").Box("TextBox1"));
			Assert.Equal("/list/sub", browser.Get("wfsmain1.aspx?target=/list/sub").Box("TextBox1"));
			Assert.Equal("/list/none は見つかりませんでした。", browser.Get("wfsmain1.aspx?target=/list/none").Box("TextBox1"));

			browser.Get("wfsmain1.aspx?target=/list");
			// sorykey takes a column and ASC or DESC. The order is checked by where each file's
			// data attribute first appears in the HTML.
			string descending = browser.Get("wfsmain1.aspx?sorykey=RealSize DESC").Text;
			Assert.True(descending.IndexOf("data=\"large.txt\"") < descending.IndexOf("data=\"small.txt\""));
			string ascending = browser.Get("wfsmain1.aspx?sorykey=RealSize ASC").Text;
			Assert.True(ascending.IndexOf("data=\"small.txt\"") < ascending.IndexOf("data=\"large.txt\""));
		}

		[Fact]
		public void NamesWithSignsAreLinkedFromTheListAndTheTree()
		{
			Directory.CreateDirectory(Top("C# & C++'s/inner"));
			File.WriteAllText(Top("C# & C++'s/Rock & Roll's.txt"), "rock");

			// The link is found through its mouse-over status, where the script escapes the
			// apostrophe with a backslash. Following its href must reach the folder, so #, & and '
			// have to survive the encoding.
			string folder = Link(browser.Get("wfsmain1.aspx?target=/").Text, "C# & C++\\'s");
			Page inside = browser.Get(Browser.Attribute(folder, "href"));
			Assert.Equal("/C# & C++'s", inside.Box("TextBox1"));
			string file = Link(inside.Text, "Rock & Roll\\'s.txt");
			Assert.Equal("rock", browser.Get(Browser.Attribute(file, "href")).Text);
			// Matches only file menu links, so the subfolder inner is skipped and the one file is
			// picked.
			string menu = Regex.Match(inside.Text, "<a href=\"wfsmenu1.aspx\\?type=file[^>]*>").Value;
			Assert.Contains("ファイル名   : /C# & C++'s/Rock & Roll's.txt", browser.Get(Browser.Attribute(menu, "href")).Box("TextBox1"));
			string tree = Link(browser.Get("wfstree1.aspx").Text, "C# & C++\\'s");
			Assert.Equal("/C# & C++'s", browser.Get(Browser.Attribute(tree, "href")).Box("TextBox1"));
		}

		[Fact]
		public void HeaderGoesToTheParentAndTheRoot()
		{
			Directory.CreateDirectory(Top("head/sub"));
			browser.Get("wfsmain1.aspx?target=/head/sub");
			Page header = browser.Get("wfshead1.aspx");

			// Both clicks post the same header page: ImageButton3 leads to the parent of
			// /head/sub, and ImageButton5 leads to the root.
			Assert.Equal("/head", browser.Click(header, "ImageButton3", true).Box("TextBox1"));
			Assert.Equal("/", browser.Click(header, "ImageButton5", true).Box("TextBox1"));
		}

		[Fact]
		public void ItemMenuShowsPropertiesAndOnlyTheButtonsThatApply()
		{
			Directory.CreateDirectory(Top("menu"));
			File.WriteAllText(Top("menu.txt"), "menu");

			// An empty target is the root, whose menu offers none of buttons 4 to 9.
			Page root = browser.Get("wfsmenu1.aspx?type=folder&target=");
			foreach (string hidden in new[] { "ImageButton4", "ImageButton5", "ImageButton6", "ImageButton7", "ImageButton8", "ImageButton9" })
				Assert.DoesNotContain("name=\"" + hidden + "\"", root.Text);
			Page folder = browser.Get("wfsmenu1.aspx?type=folder&target=menu");
			Assert.Contains("フォルダー名   : /menu", folder.Box("TextBox1"));
			Assert.Contains("name=\"ImageButton4\"", folder.Text);
			// Paste, ImageButton7, appears only after a copy or cut, as the Command call below
			// shows.
			Assert.DoesNotContain("name=\"ImageButton7\"", folder.Text);
			Page file = browser.Get("wfsmenu1.aspx?type=file&target=menu.txt");
			Assert.Contains("容  量       : 4 Byte", file.Box("TextBox1"));
			Assert.Contains("name=\"ImageButton9\"", file.Text);

			Command("file", "menu.txt", "ImageButton6");
			Assert.Contains("name=\"ImageButton7\"", browser.Get("wfsmenu1.aspx?type=folder&target=menu").Text);
		}

		[Fact]
		public void CommandsCreateRenameAndDelete()
		{
			Directory.CreateDirectory(Top("made"));
			File.WriteAllText(Top("old.txt"), "old");

			// ImageButton3 makes a folder inside made, and the colon in a:b becomes an underscore
			// on disk.
			Command("folder", "made", "ImageButton3", Name("a:b"));
			Assert.True(Directory.Exists(Top("made/a_b")));
			Command("file", "old.txt", "ImageButton8", Name("new.txt"));
			Assert.True(File.Exists(Top("new.txt")) && !File.Exists(Top("old.txt")));
			Command("folder", "made", "ImageButton8", Name("renamed"));
			Assert.True(Directory.Exists(Top("renamed/a_b")));
			// ImageButton4 deletes a file or a whole folder alike.
			Command("file", "new.txt", "ImageButton4");
			Assert.False(File.Exists(Top("new.txt")));
			Command("folder", "renamed", "ImageButton4");
			Assert.False(Directory.Exists(Top("renamed")));
		}

		[Fact]
		public void CopiedFilesAndCutFoldersArePasted()
		{
			Directory.CreateDirectory(Top("into"));
			Directory.CreateDirectory(Top("moved/inner"));
			File.WriteAllText(Top("copied.txt"), "copied");

			// Copy with ImageButton6, then paste with ImageButton7 from the target folder's menu.
			// The file is duplicated and the source stays.
			Command("file", "copied.txt", "ImageButton6");
			Command("folder", "into", "ImageButton7");
			Assert.Equal("copied", File.ReadAllText(Top("into/copied.txt")));
			Assert.True(File.Exists(Top("copied.txt")));

			// Cut with ImageButton5 moves the folder with its subfolder and removes the source.
			Command("folder", "moved", "ImageButton5");
			Command("folder", "into", "ImageButton7");
			Assert.True(Directory.Exists(Top("into/moved/inner")));
			Assert.False(Directory.Exists(Top("moved")));

			Directory.CreateDirectory(Top("loop/sub"));
			Command("folder", "loop", "ImageButton6");
			browser.Get("wfsmain1.aspx?target=/loop");
			// Pasting loop into its own subfolder sub is refused with a message, and nothing is
			// created.
			Page refused = browser.Click(browser.Click(browser.Get("wfsmenu1.aspx?type=folder&target=sub"), "ImageButton7", true), "ImageButton1", true);
			Assert.StartsWith("貼付け先は、コピー元のフォルダの中です。", refused.Box("TextBox1"));
			Assert.False(Directory.Exists(Top("loop/sub/loop")));
		}

		[Fact]
		public void PasteWithNothingReadyAndNoGoBack()
		{
			// Paste straight from context1.aspx, with nothing copied or cut, asks for a copy or
			// cut first.
			Page paste = browser.Click(browser.Get("context1.aspx?act=Paste&type=folder&target="), "ImageButton1", true);
			Assert.StartsWith("貼付けを行う前に、切取り（またはコピー）を行い", paste.Box("TextBox1"));

			File.WriteAllText(Top("kept.txt"), "kept");
			Page question = browser.Click(browser.Get("wfsmenu1.aspx?type=file&target=kept.txt"), "ImageButton4", true);
			// ImageButton2 on the delete question goes back to the item menu, and the file stays.
			Page menu = browser.Click(question, "ImageButton2", true);
			Assert.Contains("ファイル名   : /kept.txt", menu.Box("TextBox1"));
			Assert.True(File.Exists(Top("kept.txt")));
		}

		[Fact]
		public void ContextMenuDeleteAsksThenDeletes()
		{
			File.WriteAllText(Top("context.txt"), "context");

			// The context menu links the delete action with the same type and target it was opened
			// for.
			Assert.Contains("act=Delete&type=file&target=context.txt", browser.Get("context1.aspx?type=file&target=context.txt").Text);
			Page question = browser.Get("context1.aspx?act=Delete&type=file&target=context.txt");
			Assert.Contains("/context.txt（ファイル）を削除して良いですか？", question.Box("TextBox1"));
			browser.Click(question, "ImageButton1", true);
			Assert.False(File.Exists(Top("context.txt")));
		}

		[Fact]
		public void DownloadSendsTheFileOrTheCodesMessage()
		{
			File.WriteAllText(Top("down.txt"), "down");

			Page download = browser.Get("download1.aspx?target=down.txt");
			Assert.Equal("down", download.Text);
			Assert.Equal("attachment; filename=down.txt", string.Join("", download.Response.Content.Headers.GetValues("content-disposition")));
			// A missing file gives a text message in place of the file.
			Assert.StartsWith("目的のファイルは利用できないファイル名です。", browser.Get("download1.aspx?target=none.txt").Text);

			// three chunks of the session's 1000 bytes a second: one a second
			File.WriteAllText(Top("slow.txt"), new string('s', 2500));
			Stopwatch watch = Stopwatch.StartNew();
			// 2500 bytes split into 1000, 1000 and 500, and the test requires at least 2.5 seconds
			// in total.
			Assert.Equal(2500, browser.Get("download1.aspx?target=slow.txt").Body.Length);
			Assert.True(watch.Elapsed.TotalSeconds >= 2.5, "took " + watch.Elapsed);
		}

		[Fact]
		public void DownloadPageShowsTheFileAndDownloadsOrGoesBack()
		{
			File.WriteAllText(Top("page.txt"), "page");

			Page page = browser.Click(browser.Get("wfsmenu1.aspx?type=file&target=page.txt"), "ImageButton9", true);
			Assert.Contains("容  量       : 4 Byte", page.Box("TextBox2"));
			// The last-write time is shown as yyyy/MM/dd H:mm:ss, so the expected text is read
			// from the file itself.
			Assert.Contains("最終保存日時 : " + File.GetLastWriteTime(Top("page.txt")).ToString("yyyy/MM/dd H:mm:ss"), page.Box("TextBox2"));
			Assert.Equal("page", browser.Click(page, "ImageButton2", true).Text);
			// ImageButton1 goes back to the list, whose grid is DataGrid1.
			Assert.Contains("id=\"DataGrid1\"", browser.Click(page, "ImageButton1", true).Text);
		}

		[Fact]
		public void CompressedDownloadZipsTheFileWithoutItsFolders()
		{
			Directory.CreateDirectory(Top("zip"));
			File.WriteAllText(Top("zip/packed file.txt"), "packed");
			File.WriteAllText(Top("zip/packed.zip"), "zip");
			browser.Get("wfsmain1.aspx?target=/zip");
			// A file that already ends in .zip gets no compress button.
			Assert.DoesNotContain("name=\"ImageButton3\"", browser.Get("ArcDownload1.aspx?target=packed.zip").Text);

			Page zip = browser.Click(browser.Get("ArcDownload1.aspx?target=packed file.txt"), "ImageButton3", true);

			Assert.Equal("application/x-zip-compressed", zip.Response.Content.Headers.ContentType.MediaType);
			// The archive takes the file's name with .zip in place of its extension, keeping the
			// space.
			Assert.Equal("attachment; filename=packed file.zip", string.Join("", zip.Response.Content.Headers.GetValues("content-disposition")));
			using var archive = new ZipArchive(new MemoryStream(zip.Body));
			// The single entry has no folder part, only the file name.
			Assert.Equal("packed file.txt", Assert.Single(archive.Entries).FullName);
			Assert.Equal("packed", new StreamReader(archive.Entries[0].Open()).ReadToEnd());

			File.WriteAllText(Top("zip/packed file.csv"), "csv");
			// A file with the same base name gets its own archive, holding only that file.
			Page other = browser.Click(browser.Get("ArcDownload1.aspx?target=packed file.csv"), "ImageButton3", true);
			using var second = new ZipArchive(new MemoryStream(other.Body));
			Assert.Equal("packed file.csv", Assert.Single(second.Entries).FullName);
			// The tempzip folder is empty again after both downloads.
			Assert.Empty(Directory.GetFiles(site.PathOf("tempzip")));
		}
	}
}
