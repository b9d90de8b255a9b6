using System.IO;
using Xunit;

namespace WFS.Tests
{
	[Collection("site")]
	public class SiteTests
	{
		private readonly Site site;

		public SiteTests(Site site)
		{
			this.site = site;
		}

		[Fact]
		public void FileInTheRootFolderIsListedAndTheFirstRequestWroteTheDefaults()
		{
			File.WriteAllText(site.PathOf("Top/listed.txt"), "listed");

			Page list = new Browser(site).Get("wfsmain1.aspx");

			Assert.Contains("data=\"listed.txt\"", list.Text);
			Assert.Equal("test\r\nnormal.txt\r\nTop\r\nempty.gif\r\n\r\n\r\n1000\r\n10pt\r\nupload1.aspx\r\n\r\n\r\n\r\n\r\n\r\n", File.ReadAllText(site.PathOf("wfs.cfg")));
			Assert.True(File.Exists(site.PathOf("password.ke")));
			Assert.True(Directory.Exists(site.PathOf("log")));
		}
	}
}
