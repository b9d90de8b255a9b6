/*
 * Checks that a file placed in the site's Top folder shows up in the main page's listing, and that
 * the first request creates the default configuration files.
 */
using System.IO;
using Xunit;

namespace WFS.Tests
{
	/// <summary>
	/// Tests in the "site" collection share one Site fixture and do not run in parallel with each
	/// other.
	/// </summary>
	[Collection("site")]
	public class SiteTests : SiteTest
	{
		public SiteTests(Site site) : base(site) { }

		[Fact]
		public void FileInTheRootFolderIsListedAndTheFirstRequestWroteTheDefaults()
		{
			File.WriteAllText(site.PathOf("Top/listed.txt"), "listed");

			Page list = browser.Get("wfsmain1.aspx");

			Assert.Contains("data=\"listed.txt\"", list.Text);
			// The exact, CRLF-separated contents must match, so any change to the default settings
			// breaks this test.
			Assert.Equal("test\r\nnormal.txt\r\nTop\r\nempty.gif\r\n\r\n\r\n1000\r\n10pt\r\nupload1.aspx\r\n\r\n\r\n\r\n\r\n\r\n", File.ReadAllText(site.PathOf("wfs.cfg")));
			Assert.True(File.Exists(site.PathOf("password.ke")));
			Assert.True(Directory.Exists(site.PathOf("log")));
		}
	}
}
