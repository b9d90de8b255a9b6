/*
 * Drives the maintenance pages through one browser session: the login on wfsmainte1.aspx, the
 * settings page wfsmainte2.aspx and the licence page. It checks what they show and what they write
 * to wfs.cfg and password.ke, and it leaves both files as they were.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace WFS.Tests
{
	[Collection("site")]
	public class AdminTests : SiteTest
	{
		public AdminTests(Site site) : base(site)
		{
			browser.Get("wfsmain1.aspx");
		}

		/// <summary>
		/// Posts the password in TextBox1 and clicks Button1. The returned URL shows the outcome: a
		/// failed login stays on wfsmainte1.aspx and a good one moves on to wfsmainte2.aspx.
		/// </summary>
		private Page Login(string password) =>
			browser.Click(browser.Get("wfsmainte1.aspx"), "Button1", fields: new Dictionary<string, string> { ["TextBox1"] = password });

		[Fact]
		public void OnlyTheRightPasswordOpensTheSettings()
		{
			Assert.EndsWith("/wfsmainte1.aspx", Login("wrong").Url.AbsolutePath);
			Assert.Equal("", browser.Get("wfsmainte2.aspx").Text);
			Page settings = Login("test");
			Assert.EndsWith("/wfsmainte2.aspx", settings.Url.AbsolutePath);
			// the settings page posted back from a session that never gave the password
			Assert.Equal("", new Browser(site).Click(settings, "Button2").Text);
		}

		[Fact]
		public void SettingsShowSaveAndApplyToNewSessions()
		{
			// The config is kept as raw bytes and written back in finally, so the later tests
			// start from the default settings even if an assertion fails.
			byte[] defaults = File.ReadAllBytes(site.PathOf("wfs.cfg"));
			try
			{
				Page settings = Login("test");
				foreach (string selected in new[] { "normal.txt", "empty.gif", "1000", "10pt", "upload1.aspx" })
					Assert.Contains("<option selected=\"selected\" value=\"" + selected + "\">", settings.Text);
				Assert.Equal("Top", settings.Box("TextBox2"));

				Page view = browser.Click(settings, "Button2");
				Assert.Contains("現在の利用者数 : ", view.Box("TextBox_View"));
				Assert.Contains(":Login :IP 127.0.0.1", view.Box("TextBox_View"));

				browser.Click(settings, "Button1", fields: new Dictionary<string, string> { ["TextBox5"] = "admin@example.com", ["DropDownList4"] = "50000" });
				// One value per CRLF-ended line; the two posted fields land on the sixth and
				// seventh lines, and every other line keeps its shown value.
				Assert.Equal("test\r\nnormal.txt\r\nTop\r\nempty.gif\r\n\r\nadmin@example.com\r\n50000\r\n10pt\r\nupload1.aspx\r\n\r\n\r\n\r\n\r\n\r\n", File.ReadAllText(site.PathOf("wfs.cfg")));
				// A fresh session reads the saved file, so a limit of 50000 bytes a second shows
				// as 50KByte/s.
				string tree = new Browser(site).Get("wfstree1.aspx").Text;
				Assert.Contains("管理者:admin@example.com", tree);
				Assert.Contains("速度制限：50KByte/s", tree);
			}
			finally
			{
				File.WriteAllBytes(site.PathOf("wfs.cfg"), defaults);
			}
		}

		[Fact]
		public void LicencePageShowsTheTrialAndRefusesAWrongKey()
		{
			byte[] key = File.ReadAllBytes(site.PathOf("password.ke"));
			Page licence = browser.Click(Login("test"), "Button3");
			Assert.Contains("（試用版として稼動中）", licence.Text);

			Page refused = browser.Click(licence, "Button1", fields: new Dictionary<string, string> { ["TextBox1"] = "someone@example.com", ["TextBox2"] = "12345" });

			Assert.Contains("メールアドレスまたは、ライセンスキーがちがい、登録できません。", refused.Text);
			// The refused key leaves password.ke unchanged, byte for byte.
			Assert.Equal(key, File.ReadAllBytes(site.PathOf("password.ke")));
		}
	}
}
