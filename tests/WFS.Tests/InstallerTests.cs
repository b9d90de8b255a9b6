using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace WFS.Tests
{
	/// <summary>Installer1 run by the installutil stand-in under Xvfb, its dialogs answered with xdotool.</summary>
	public sealed class InstallerTests : IDisposable
	{
		private readonly string display;
		private readonly Process xvfb;

		public InstallerTests()
		{
			int number = 90;
			while (File.Exists("/tmp/.X11-unix/X" + number) || File.Exists("/tmp/.X" + number + "-lock"))
				number++;
			display = ":" + number;
			xvfb = Process.Start(new ProcessStartInfo("Xvfb", display + " -screen 0 1024x768x24") { RedirectStandardError = true });
		}

		public void Dispose()
		{
			xvfb.Kill();
			xvfb.WaitForExit();
		}

		private string Run(string file, params string[] args)
		{
			var start = new ProcessStartInfo(file) { RedirectStandardOutput = true, RedirectStandardError = true };
			foreach (string arg in args)
				start.ArgumentList.Add(arg);
			start.Environment["DISPLAY"] = display;
			using Process process = Process.Start(start);
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}

		private string Window(string title) => Run("xdotool", "search", "--onlyvisible", "--name", title).Split('\n')[0];

		/// <summary>Runs installutil; answers the serial dialog with serialKey, the folder dialog with Return and each message box with Return.</summary>
		private string Install(string serialKey, params string[] args)
		{
			var start = new ProcessStartInfo(Path.Combine(Site.Repo, "stubs/installutil/installutil")) { RedirectStandardOutput = true };
			foreach (string arg in args)
				start.ArgumentList.Add(arg);
			start.ArgumentList.Add(Path.Combine(Site.Repo, "src/bin/WFS.dll"));
			start.Environment["DISPLAY"] = display;
			using Process installutil = Process.Start(start);
			var output = installutil.StandardOutput.ReadToEndAsync();
			for (DateTime until = DateTime.Now.AddMinutes(2); !installutil.HasExited; Thread.Sleep(300))
			{
				Assert.True(DateTime.Now < until, "installutil did not end");
				string serial = Window("^WFS Setup - Serial Number$"), folder = Window("^WFS Setup - Install Folder$");
				string window = serial != "" ? serial : folder != "" ? folder : Window("^OK$");
				if (window == "")
					continue;
				if (serial != "")
					Run("xdotool", "windowfocus", "--sync", window, "type", "ABC-123");
				Run("xdotool", "windowfocus", "--sync", window, "key", serial != "" ? serialKey : "Return");
			}
			return output.Result;
		}

		[Fact]
		public void OkInstallsCancelRollsBackAndUninstallRuns()
		{
			Assert.Contains("Installed: WFS.Installer1", Install("Return", "/path=/tmp/wfs install"));

			string cancelled = Install("Escape", "/path=/tmp/wfs install");
			Assert.Contains("Install failed: WFS.Installer1: インストールを中断します。", cancelled);
			Assert.Contains("Rolled back: WFS.Installer1", cancelled);

			Assert.Contains("Uninstalled: WFS.Installer1", Install("Return", "/u"));
		}
	}
}
