/*
 * Covers the search page, the single-file upload page and the multi-file upload page, each driven
 * by one session that first opens the main page. Files are sent as multipart posts built by
 * FileField, while NoFile sends a multipart form with no file part. Results are checked on the
 * page and on disk under Top.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace WFS.Tests
{
	[Collection("site")]
	public class SearchAndUploadTests : SiteTest
	{
		public SearchAndUploadTests(Site site) : base(site)
		{
			browser.Get("wfsmain1.aspx");
		}

		private static Dictionary<string, string> Box(string text) => new Dictionary<string, string> { ["TextBox1"] = text };

		// a multipart form without a file, as a browser posts an empty file box
		private static readonly Dictionary<string, (string, byte[])> NoFile = new Dictionary<string, (string, byte[])>();

		/// <summary>
		/// One file part for field, named name, with text as its UTF-8 bytes.
		/// </summary>
		private static Dictionary<string, (string, byte[])> FileField(string field, string name, string text) =>
			new Dictionary<string, (string, byte[])> { [field] = (name, System.Text.Encoding.UTF8.GetBytes(text)) };

		[Fact]
		public void SearchFindsFoldersAndFilesInEveryFolder()
		{
			Directory.CreateDirectory(site.PathOf("Top/needle folder"));
			Directory.CreateDirectory(site.PathOf("Top/hay"));
			File.WriteAllText(site.PathOf("Top/hay/needle.txt"), "found");

			Page found = browser.Click(browser.Get("search1.aspx"), "Button1", fields: Box("needle"));

			Assert.Equal("needle の検索結果", found.Box("TextBox1"));
			// Result links carry the full path URL-encoded, with a space as + and / as %2f.
			// Folders open in wfsmain1.aspx and files in download1.aspx.
			Assert.Contains("href=\"wfsmain1.aspx?target=%2fneedle+folder\"", found.Text);
			Assert.Contains("href=\"download1.aspx?target=%2fhay%2fneedle.txt\"", found.Text);
			Assert.Equal("found", browser.Get("download1.aspx?target=/hay/needle.txt").Text);
			browser.Get("wfsmain1.aspx?target=/hay");
			// A search from /hay still finds the folder at the root, so the search does not start
			// at the session's folder.
			Assert.Contains("href=\"wfsmain1.aspx?target=%2fneedle+folder\"", browser.Click(browser.Get("search1.aspx"), "Button1", fields: Box("needle")).Text);

			Page empty = browser.Click(browser.Get("search1.aspx"), "Button1", fields: Box(""));
			// An empty term gives a prompt for a search string and no results.
			Assert.Equal("検索BOXに検索文字列を入力してください", empty.Box("TextBox1"));
		}

		[Fact]
		public void UploadSavesIntoTheCurrentFolderAndLogsIt()
		{
			Directory.CreateDirectory(site.PathOf("Top/uploads"));
			browser.Get("wfsmain1.aspx?target=/uploads");
			Page form = browser.Get("upload1.aspx");

			Page done = browser.Click(form, "Button1", files: FileField("File1", "sent.txt", "sent"));

			Assert.StartsWith("アップロード完了。", done.Box("TextBox2"));
			Assert.Equal("sent", File.ReadAllText(site.PathOf("Top/uploads/sent.txt")));
			Assert.Contains(":UP :IP 127.0.0.1", File.ReadAllText(site.PathOf("log/" + DateTime.Now.ToString("yyyyMM") + ".log")));
			// Posting the same form again with no file part gives a prompt to choose a file.
			Page none = browser.Click(form, "Button1", files: NoFile);
			Assert.StartsWith("参照ボタンをクリックして、アップロードするファイルを選んでください。", none.Box("TextBox2"));
		}

		[Fact]
		public void MultiUploadSavesTheListedFiles()
		{
			Directory.CreateDirectory(site.PathOf("Top/multi/other"));
			browser.Get("wfsmain1.aspx?target=/multi");
			// Upload is raised as a postback through __EVENTTARGET, so Click gets a null button.
			var upload = new Dictionary<string, string> { ["__EVENTTARGET"] = "Upload" };
			Page form = browser.Get("wfsupload1.aspx");
			// Uploading with an empty list gives an error.
			Assert.StartsWith("（エラー）", browser.Click(form, null, fields: upload).Box("TextBox1"));

			// Each AddFile post answers with the list so far, and the next post uses that page's
			// hidden fields.
			form = browser.Click(form, "AddFile", files: FileField("FindFile", "one.txt", "one"));
			form = browser.Click(form, "AddFile", files: FileField("FindFile", "two.txt", "two"));
			Assert.Contains("<option value=\"one.txt\">", form.Text);
			Assert.Contains("<option value=\"two.txt\">", form.Text);
			form = browser.Click(form, "RemvFile", fields: new Dictionary<string, string> { ["ListBox1"] = "one.txt" }, files: NoFile);
			Assert.DoesNotContain("<option value=\"one.txt\">", form.Text);
			// another session's list at the same time
			var other = new Browser(site);
			// A second session fills its own list for another folder between this session's remove
			// and upload.
			other.Get("wfsmain1.aspx?target=/multi/other");
			Page theirs = other.Click(other.Get("wfsupload1.aspx"), "AddFile", files: FileField("FindFile", "three.txt", "three"));
			Page done = browser.Click(form, null, fields: upload, files: NoFile);

			// Only two.txt is written, into this session's folder, and three.txt goes to
			// /multi/other, so each list belongs to its session.
			Assert.Contains("1 file(s) uploaded", done.Box("TextBox1"));
			Assert.Equal("two", File.ReadAllText(site.PathOf("Top/multi/two.txt")));
			Assert.False(File.Exists(site.PathOf("Top/multi/one.txt")));
			Assert.Contains("1 file(s) uploaded", other.Click(theirs, null, fields: upload, files: NoFile).Box("TextBox1"));
			Assert.Equal("three", File.ReadAllText(site.PathOf("Top/multi/other/three.txt")));
		}
	}
}
