/*
 * Searches the application's root directory tree for files and folders whose names contain the
 * search text from the query string, and leaves the matches in session as HTML table rows.
 * Page_Load reads the root from application state and passes the query value through
 * PathCS.CheckTarget, then CreateDataList sets the heading and starts the walk. SearchFile builds
 * the rows for the matching files of one directory. SearchrList recurses through subdirectories,
 * adding folder rows and each subdirectory's file rows to the shared DataFolder and DataFile
 * fields, and stores both in Session["DataFolders"] and Session["DataFiles"].
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

namespace WFS
{
	public class searchmain1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		private string RootPath;
		private string Target;
		private string VirtualPath;
		private path1 PathCS;
		/// <summary>
		/// HTML rows for matching folders, starting with a header row; DataFile collects the
		/// matching file rows the same way.
		/// </summary>
		private string DataFolder;
		private string DataFile;

		private void Page_Load(object sender, System.EventArgs e)
		{
			PathCS = new path1();
			RootPath = (string)Application["RootPath"];
			VirtualPath = (string)Session["VirtualPath"];
			Target = Request.QueryString["target"];
			Target = PathCS.CheckTarget(Target);

			CreateDataList(Target);
		}

		#region Web フォーム デザイナで生成されたコード
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void CreateDataList(string search)
		{
			// An empty target only shows a prompt, and the session entries are left as they were.
			if(Target != "")
			{
				TextBox1.Text = Target + " の検索結果";
				DataFolder = "<tr><td width=30></td><td nowrap width=100%></td><td>Size</td><td> </td><td>DateTime</td></tr>";
				DataFile = "";
                
				DirectoryInfo dir = new DirectoryInfo(RootPath);

				// The root's own files are searched here, because SearchrList only looks at files
				// inside the subdirectories it visits.
				DataFile = SearchFile(dir);

				SearchrList(RootPath);
			}
			else
			{
				TextBox1.Text = "検索BOXに検索文字列を入力してください";
			}
		}

		private void SearchrList(string str)
		{
			DirectoryInfo dir = new DirectoryInfo(str);
			DirectoryInfo[] dirs = dir.GetDirectories();
			foreach(DirectoryInfo dir1 in dirs)
			{
				// フォルダの作成
				if(dir1.Name.IndexOf(Target)>=0)
				{
					// Strips the root prefix and turns separators into '/', so the links carry a
					// path relative to the root instead of an absolute one.
					string subPath = dir1.FullName.Replace(RootPath,"").Replace(Path.DirectorySeparatorChar, '/');
					DataFolder += "<tr><td nowrap width=30><a href=\"wfsmenu1.aspx?type=folder&target=" + HttpUtility.UrlEncode(subPath) + "\"><img src=\"img/menu_fo16.gif\" border=0></a></td>";
					DataFolder += "<td nowrap width=100%><a href=\"wfsmain1.aspx?target=" + HttpUtility.UrlEncode("/" + subPath) + "\"><img src=\"img/folder16.gif\" border=0>" + HttpUtility.HtmlEncode(dir1.Name) + "</a>";
					// Folder rows leave the size column blank and show only the last write time.
					DataFolder += "</td><td> </td><td> </td><td>" + dir1.LastWriteTime + "</td></tr>";
				}
				// ファイルを一覧
				DataFile += SearchFile(dir1);

				// The walk is depth-first: a subdirectory's files are gathered on the line above,
				// before its children are visited.
				SearchrList(dir1.FullName);
			}

			// This runs at the end of every recursion level, so the outermost call finishes last
			// and leaves the complete lists in session.
			Session["DataFolders"] = DataFolder;
			Session["DataFiles"] = DataFile;			
		}

		private string SearchFile(DirectoryInfo di1)
		{
			// ファイルを一覧にしたテーブルを作る
			string strLocal = "";
			DateTime dt_now = DateTime.Now;
			foreach(FileInfo fi in di1.GetFiles())
			{
				if(fi.Name.IndexOf(Target)>=0)
				{
					strLocal += "<tr><td width=30><a href=\"wfsmenu1.aspx?type=file&target=" + HttpUtility.UrlEncode(fi.Name) + "\"><img src=\"img/menu_fi16.gif\" border=0></a></td>";
					// The download path is the directory relative to the folder that
					// Session["RootURL"] maps to, with backslashes turned into '/' and the file
					// name appended.
					strLocal += "<td><a href=\"download1.aspx?target=" + HttpUtility.UrlEncode(di1.FullName.Replace(Server.MapPath((string)Session["RootURL"]),"").Replace("\\","/") + "/" + fi.Name) + "\">";
					strLocal += ResponseIcon(fi.Extension) + HttpUtility.HtmlEncode(fi.Name) + "</a>";
					// A file gets the "new" image if it was written within seven days of dt_now,
					// which is taken once per directory.
					if(DateTime.Compare(fi.LastWriteTime,dt_now.AddDays(-7.0)) > 0)
					{
						strLocal += "<img src=\"img/new.gif\" border=0 width=16 heigth=16>";
					}

					// ファイルサイズの単位を調整する
					long size = fi.Length;
					int index = 0;
					string strSize;
					// Divides by 1000 with rounding until the value is at most 1000, counting the
					// steps. For example, 1,500,000 bytes becomes 1500 (index 1) and then 2 (index
					// 2), which shows as "2MB". Values of 1000 or less stay in bytes, and more
					// than four steps fall to the default, which shows the raw byte count.
					while( size > 1000){
						size = ( size + 500 ) / 1000;
						index++;
					}
						
					switch(index){
						case 1:
							strSize = size + "KB";
							break;
						case 2:
							strSize = size + "MB";
							break;
						case 3:
							strSize = size + "GB";
							break;
						case 4:
							strSize = size + "TB";
							break;
						default:
							strSize = Convert.ToString(fi.Length) + " B";
							break;
					}				

					strLocal += "</td><td nowrap align=right>" + strSize + "</td><td> </td><td nowrap>" + fi.LastWriteTime + "</td></tr>";
				}
			}
			return strLocal;
		}
		private string ResponseIcon(string str)
		{
			// レスポンス用のアイコン
			string strIcon;

			// Extensions match case-insensitively, so ".JPG" gets the jpg icon; an unknown or
			// empty extension gets else.gif.
			switch(str.ToLower()){
				case ".asa":
					strIcon = "<img src=\"img/asa.gif\" border=0>";
					break;
				case ".asp":
					strIcon = "<img src=\"img/asp.gif\" border=0>";
					break;
				case ".avi":
				case ".mpg":
					strIcon = "<img src=\"img/avi.gif\" border=0>";
					break;
				case ".bmp":
					strIcon = "<img src=\"img/bmp.gif\" border=0>";
					break;
				case ".doc":
					strIcon = "<img src=\"img/doc.gif\" border=0>";
					break;
				case ".gif":
					strIcon = "<img src=\"img/gif.gif\" border=0>";
					break;
				case ".htm":
				case ".html":
					strIcon = "<img src=\"img/htm.gif\" border=0>";
					break;
				case ".jpeg":
				case ".jpg":
					strIcon = "<img src=\"img/jpg.gif\" border=0>";
					break;
				case ".lzh":
					strIcon = "<img src=\"img/lzh.gif\" border=0>";
					break;
				case ".mdb":
					strIcon = "<img src=\"img/mdb.gif\" border=0>";
					break;
				case ".txt":
					strIcon = "<img src=\"img/txt.gif\" border=0>";
					break;
				case ".xls":
					strIcon = "<img src=\"img/xls.gif\" border=0>";
					break;
				case ".zip":
					strIcon = "<img src=\"img/zip.gif\" border=0>";
					break;
				default:
					strIcon = "<img src=\"img/else.gif\" border=0>";
					break;
			}

			return strIcon;
		}

	}
}
