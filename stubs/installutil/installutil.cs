// Stand-in for installutil, the host program that runs an assembly's installer classes
// ([RunInstaller(true)]). Mono's installutil cannot run Installer1: it refuses /key=value
// parameters, never gives an installer its Context, calls Install for /u and commits after a
// rollback (and its InstallContext keeps the / in a key and lower-cases the value). This one does
// what Installer1 needs: /key=value parameters become Context.Parameters, Install then Commit,
// Rollback when Install throws, and Uninstall with /u.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;

class InstallUtil
{
	static int Main(string[] args)
	{
		bool uninstall = false;
		var context = new InstallContext();
		var assemblies = new List<string>();
		foreach (string arg in args)
		{
			if (File.Exists(arg))
				assemblies.Add(arg);
			else if (arg == "/u" || arg == "/uninstall")
				uninstall = true;
			else
			{
				string[] pair = arg.TrimStart('/', '-').Split(new[] { '=' }, 2);
				context.Parameters[pair[0]] = pair.Length > 1 ? pair[1] : "true";
			}
		}
		if (assemblies.Count == 0)
		{
			Console.WriteLine("usage: installutil [/u] [/key=value ...] ASSEMBLY");
			return 1;
		}

		int result = 0;
		foreach (string file in assemblies)
		{
			foreach (Type type in Assembly.LoadFrom(file).GetTypes())
			{
				var run = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
				if (!type.IsSubclassOf(typeof(Installer)) || run == null || !run.RunInstaller)
					continue;
				var installer = (Installer)Activator.CreateInstance(type);
				installer.Context = context;
				var state = new Hashtable();
				if (uninstall)
				{
					installer.Uninstall(state);
					Console.WriteLine("Uninstalled: " + type.FullName);
					continue;
				}
				try
				{
					installer.Install(state);
				}
				catch (Exception e)
				{
					Console.WriteLine("Install failed: " + type.FullName + ": " + e.Message);
					installer.Rollback(state);
					Console.WriteLine("Rolled back: " + type.FullName);
					result = 1;
					continue;
				}
				installer.Commit(state);
				Console.WriteLine("Installed: " + type.FullName);
			}
		}
		return result;
	}
}
