/*
 * Runs the installer classes in src/bin/WFS.dll through the installutil program under stubs, on a
 * private Xvfb display, and answers its dialogs by window title with xdotool. The constructor
 * picks a free display and waits for its socket, and Dispose kills the server. Installutil starts
 * a run in the background. Answer then plays the user for each window in turn, and Output collects
 * the printed result once the dialogs are done.
 */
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
			// Display numbers start at 90 and go up while a socket or lock file is in use; for
			// example, if :90 is taken the test uses :91.
			int number = 90;
			while (File.Exists("/tmp/.X11-unix/X" + number) || File.Exists("/tmp/.X" + number + "-lock"))
				number++;
			display = ":" + number;
			// -noreset: without it the server resets when one installutil leaves, and the next cannot connect
			xvfb = Process.Start(new ProcessStartInfo("Xvfb", display + " -noreset -screen 0 1024x768x24") { RedirectStandardError = true });
			// Until needs a non-empty string, so the socket check maps to "up" or "".
			Until(() => File.Exists("/tmp/.X11-unix/X" + number) ? "up" : "", "Xvfb " + display);
		}

		public void Dispose()
		{
			Process.Start("kill", xvfb.Id.ToString()).WaitForExit();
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

		/// <summary>
		/// Only the first matching window id is used. No match gives "", which Until reads as not
		/// found yet.
		/// </summary>
		private string Window(string title) => Run("xdotool", "search", "--onlyvisible", "--name", title).Split('\n')[0];

		private static string Until(Func<string> found, string what)
		{
			// Polls every 200 ms for up to a minute. The test fails with "no " plus what once the
			// minute has passed.
			for (DateTime until = DateTime.Now.AddMinutes(1); ; Thread.Sleep(200))
			{
				string result = found();
				if (result != "")
					return result;
				Assert.True(DateTime.Now < until, "no " + what);
			}
		}

		/// <summary>Waits for the window with this title, types text into it, presses key, and waits until it is gone.</summary>
		private void Answer(string title, string key, string text = null)
		{
			string window = Until(() => Window(title), title);
			if (text != null)
				Run("xdotool", "windowfocus", "--sync", window, "type", text);
			Run("xdotool", "windowfocus", "--sync", window, "key", key);
			// Waiting for the window to disappear keeps the next Answer from finding the same
			// dialog again.
			Until(() => Window(title) == "" ? "gone" : "", "end of " + title);
		}

		private Process Installutil(params string[] args)
		{
			var start = new ProcessStartInfo(Path.Combine(Site.Repo, "stubs/installutil/installutil")) { RedirectStandardOutput = true };
			foreach (string arg in args)
				start.ArgumentList.Add(arg);
			start.ArgumentList.Add(Path.Combine(Site.Repo, "src/bin/WFS.dll"));
			start.Environment["DISPLAY"] = display;
			return Process.Start(start);
		}

		private static string Output(Process installutil)
		{
			// Reads until installutil closes its output, so this call returns only after the run
			// has finished printing.
			string output = installutil.StandardOutput.ReadToEnd();
			installutil.WaitForExit();
			return output;
		}

		[Fact]
		public void OkInstallsCancelRollsBackAndUninstallRuns()
		{
			Process install = Installutil("/path=/tmp/wfs install");
			Answer("^WFS Setup - Serial Number$", "Return", "ABC-123");
			Answer("^WFS Setup - Install Folder$", "Return");
			Answer("^OK$", "Return");
			Assert.Contains("Installed: WFS.Installer1", Output(install));

			Process cancel = Installutil("/path=/tmp/wfs install");
			// Escape triggers Cancel, so Install throws and installutil rolls back; the window
			// titled OK still has to be answered.
			Answer("^WFS Setup - Serial Number$", "Escape");
			Answer("^OK$", "Return");
			string cancelled = Output(cancel);
			Assert.Contains("Install failed: WFS.Installer1: インストールを中断します。", cancelled);
			Assert.Contains("Rolled back: WFS.Installer1", cancelled);

			Process uninstall = Installutil("/u");
			Answer("^OK$", "Return");
			Assert.Contains("Uninstalled: WFS.Installer1", Output(uninstall));
		}
	}
}
