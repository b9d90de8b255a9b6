using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// the site's start command builds src/ while the installer test runs its WFS.dll: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WFS.Tests
{
	/// <summary>
	/// A fresh copy of the site, served by the README's start command on a free port and stopped by pid.
	/// </summary>
	public sealed class Site : IDisposable
	{
		public static readonly string Repo = FindRepo();
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "wfs-site-" + Guid.NewGuid().ToString("N"));
		public readonly int Port = FreePort();
		private readonly Process server;

		public Site()
		{
			string src = Path.Combine(Repo, "src");
			Directory.CreateDirectory(Folder);
			foreach (string file in Directory.GetFiles(src))
			{
				if (file.EndsWith(".aspx") || file.EndsWith(".asax") || file.EndsWith(".config"))
					File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
			}
			foreach (string dir in new[] { "skin", "img", "background" })
				CopyFolder(Path.Combine(src, dir), Path.Combine(Folder, dir));

			var start = new ProcessStartInfo("bash", Path.Combine(Repo, "start")) { RedirectStandardOutput = true, RedirectStandardError = true };
			start.Environment["PORT"] = Port.ToString();
			start.Environment["SITE"] = Folder;
			server = Process.Start(start);
			server.OutputDataReceived += (s, e) => { };
			server.ErrorDataReceived += (s, e) => { };
			server.BeginOutputReadLine();
			server.BeginErrorReadLine();

			// nginx answers 502 until Mono's FastCGI server is up
			using var client = new HttpClient();
			for (DateTime until = DateTime.Now.AddMinutes(3); ; Thread.Sleep(500))
			{
				Assert.False(server.HasExited, "the start command ended");
				Assert.True(DateTime.Now < until, "the site did not start");
				try
				{
					if (client.GetAsync(Url("wfsmain1.aspx")).Result.StatusCode != HttpStatusCode.BadGateway)
						break;
				}
				catch (AggregateException) { }
			}
		}

		public string Url(string path) => "http://127.0.0.1:" + Port + "/" + path;

		public string PathOf(string relative) => Path.Combine(Folder, relative);

		public void Dispose()
		{
			Process.Start("kill", server.Id.ToString()).WaitForExit();
			server.WaitForExit(30000);
			Directory.Delete(Folder, true);
		}

		private static void CopyFolder(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
		}

		// nginx takes the port, Mono's FastCGI server the one after it
		private static int FreePort()
		{
			while (true)
			{
				var listener = new TcpListener(IPAddress.Loopback, 0);
				listener.Start();
				int port = ((IPEndPoint)listener.LocalEndpoint).Port;
				listener.Stop();
				try
				{
					var next = new TcpListener(IPAddress.Loopback, port + 1);
					next.Start();
					next.Stop();
					return port;
				}
				catch (SocketException) { }
			}
		}

		private static string FindRepo()
		{
			string dir = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "start")))
				dir = Path.GetDirectoryName(dir);
			return dir;
		}
	}

	[CollectionDefinition("site")]
	public class SiteCollection : ICollectionFixture<Site> { }

	/// <summary>A test of the running site, each with a new session.</summary>
	public abstract class SiteTest
	{
		protected readonly Site site;
		protected readonly Browser browser;

		protected SiteTest(Site site)
		{
			this.site = site;
			browser = new Browser(site);
		}
	}
}
