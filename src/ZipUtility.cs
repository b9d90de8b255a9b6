/*
 * Wraps two native archive libraries, one for extracting and one for creating archives, called
 * through P/Invoke. Both public methods follow the same path: check that the input file exists,
 * call the library's version function inside a try so a library that cannot be loaded becomes an
 * ApplicationException, refuse to continue while the library reports it is running, then build a
 * command line with space-containing paths quoted and pass it to the native entry point. A nonzero
 * return is turned into an ApplicationException. The class keeps no state and every member is
 * static.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace WFS
{
	public class ZipUtility
	{
		/// <summary>
		/// These externs bind by name to functions exported from the native libraries; CharSet.Ansi
		/// marshals the string arguments as ANSI text.
		/// </summary>
		[DllImport("ZIP32J.dll", CharSet=CharSet.Ansi)]
		private static extern ushort ZipGetVersion();
		[DllImport("ZIP32J.dll", CharSet=CharSet.Ansi)]
		private static extern bool ZipGetRunning();
		[DllImport("ZIP32J.DLL")]
		private static extern long Zip(IntPtr hwnd,  string szCmdLine, StringBuilder SzOutput, int dwSize);

		[DllImport("unzip32.dll")]
			private static extern ushort UnZipGetVersion();
		[DllImport("unzip32.dll")]
			private static extern bool UnZipGetRunning();
		[DllImport("unzip32.dll")]
			private static extern bool UnZipCheckArchive(string szFileName, int iMode);
		[DllImport("unzip32.dll")]
			private static extern int UnZip(int hwnd, string szCmdLine, string szOutput, int dwSize);

		/// <summary>
		/// アーカイブを展開します。
		/// </summary>
		public static void ZipExtractArchive(string archiveFile, string extractDir)
		{
			// アーカイブファイルの存在を確認
			if(!File.Exists(archiveFile))
			{
				throw new ApplicationException("ファイルが見つかりません");
			}

			// Unzip32.dllのバージョンを取得
			ushort ver;
			try
			{
				// This is the first call into the library, so a DLL that is missing or cannot be
				// loaded makes the P/Invoke call throw here, and the catch below reports that
				// instead.
				ver = UnZipGetVersion();
				Console.WriteLine("バージョン：{0}", ver);
			}
			catch
			{
				throw new ApplicationException("Unzip32.dllがインストールされていません");
			}

			// Unzip32.dllが動作しているかどうか
			if(UnZipGetRunning())
			{
				throw new ApplicationException("DLLが動作中");
			}

			// 指定のファイルがunzip32.dllで解凍可能な書庫であるか
			if(!UnZipCheckArchive(archiveFile, 0))
			{
				throw new ApplicationException("対応書庫ではありません");
			}

			// ファイル名にスペースが含まれていれば"で括る
			if(archiveFile.IndexOf(' ') > 0)
			{
				archiveFile = "\"" + archiveFile + "\"";
			}
			// 解凍先ディレクトリ名にスペースが含まれていれば"で括る
			if(!extractDir.EndsWith("\\"))
			{
				// The trailing separator is added before the quoting check, so the quotes wrap the
				// whole directory: "C:\My Dir" becomes "C:\My Dir\" and then "\"C:\My Dir\\\"".
				extractDir += "\\";
			}
			if(extractDir.IndexOf(' ') > 0)
			{
				extractDir = "\"" + extractDir + "\"";
			}
			// 展開の実行
			int res = UnZip(0, string.Format("-x {0} {1} *", archiveFile, extractDir), null, 0);
			// The output buffer is null with size 0, so the library returns no message text; only
			// the return code shows success.
			if(res != 0)
			{
				throw new ApplicationException("書庫の展開に失敗しました");
			}
		}

		/// <summary>
		/// ファイルを書庫にする
		/// </summary>
		static public string ZipArchive(string archiveFile, string FileName)
		{
			// 圧縮するファイルの存在を確認
			if(!File.Exists(FileName))
			{
				throw new ApplicationException("ファイルが見つかりません");
			}

			// ZIP32j.dllのバージョンを取得
			try
			{
				ZipGetVersion();
			}
			catch
			{
				throw new ApplicationException("zip32j.dll、zip32.dllがインストールされていません。\r\n\r\n管理者はzip32j.dllとzip32.dllを正しくインストールしてください。");
			}

			// ZIP32j.dllが使用中でないか
			if(ZipGetRunning())
			{
				throw new ApplicationException("圧縮機能は使用中です。しばらくお待ちください。");
			}

			// ファイル名にスペースが含まれていれば"で括る
			if(archiveFile.IndexOf(' ') > 0)
			{
				archiveFile = "\"" + archiveFile + "\"";
			}
			// ファイル名にスペースが含まれていれば"で括る
			if(FileName.IndexOf(' ') > 0)
			{
				FileName = "\"" + FileName + "\"";
			}

			// The buffer's capacity is passed as its size, so the library writes at most 512
			// characters of messages into it.
			StringBuilder output = new StringBuilder(512);
            
			// アクセスを行う
			long res = Zip(IntPtr.Zero, "-rSju " + archiveFile + " " + FileName, output, output.Capacity);
			if(res != 0)
			{
				throw new ApplicationException("書庫の作成に失敗しました。\r\n\r\n" + output.ToString());
			}

			// On success the library's message text is handed back to the caller.
			return output.ToString();
		}
	
	}
}
