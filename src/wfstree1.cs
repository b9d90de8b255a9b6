/*
 * Builds the HTML for a collapsible folder tree under Application["RootPath"] and stores it as a
 * string in Session["TreeView"] instead of writing it to the response. Page_Load reads application
 * and session settings and resolves the requested target through path1. It then appends a header
 * (administrator name, trial notice with speed cap, speed text) and the root entry, and calls
 * ShowFolderList, which walks subdirectories depth first from the resolved path.
 * Session["MasterCount"] is set to 1 on each load and raised once per node; its value pairs each
 * toggle image "treecontentsN" with its hidden span "contentsN" for the client-side ShowHide call.
 * A "new" icon marks a folder that directly holds a file written in the last seven days.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

namespace WFS
{
	public class wfstree1 : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.HtmlControls.HtmlForm TreeTable;
		protected System.Web.UI.WebControls.ImageButton ImageButton1;
		protected System.Web.UI.WebControls.ImageButton ImageButton2;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected string CurrentPath;
	
		string RootPath;
		string VirtualTreePath;
		string Target;
		path1 PathCS;
		System.Collections.ArrayList Skin;

		private void Page_Load(object sender, System.EventArgs e)
		{
			Skin = (System.Collections.ArrayList)Application["Skin"];
			// Application["Skin"] must hold at least ten entries, or the index throws.
			Session["Skin9"] = Skin[9];
			Session["MasterCount"] = 1;

			RootPath = (string)Application["RootPath"];
			VirtualTreePath = (string)Session["VirtualTreePath"];
			Target = Request.QueryString["target"];
			PathCS = new path1(RootPath, VirtualTreePath, Target);
			// A nonempty result from CheckTarget replaces the tree path; an empty result keeps the
			// previous session value, which is saved back just below.
			Target = PathCS.CheckTarget(Target);if (Target.Length > 0){VirtualTreePath = Target;}
			
			// Cleared on every load so the tree markup does not pile up across requests.
			Session["TreeView"] = "";

			Session["VirtualTreePath"] = VirtualTreePath;

			DirectoryInfo diRootPath = new DirectoryInfo(RootPath);
			if ((string)Application["Webmaster"] != ""){
				Session["TreeView"] = "<font style=\"FONT-SIZE: " + (string)Session["FontSize"] + "\">管理者:" + (string)Application["Webmaster"] + "</font><br>";
			}
			if ((string)Application["test"] == "Test version")
			{
				Session["TreeView"] += "<font color=\"#FF0000\" style=\"FONT-SIZE: " + (string)Session["FontSize"] + "\"><b>試用版</b></font><br>\r\n";
				// In the trial build the speed is capped: 500000 becomes 250000 with its text
				// replaced, while 200000 is left alone. Session["DownSpeed"] must already hold an
				// int, or the cast throws.
				if ((int)Session["DownSpeed"] > 250000)
				{
					Session["DownSpeed"] = 250000;
					Session["DownSpeedText"] = "試用版制限：250KByte/s";
				}
			}
			Session["TreeView"] += "<font color=\"#666666\" style=\"FONT-SIZE: " + (string)Session["FontSize"] + "\">" +(string)Session["DownSpeedText"] + "</font><br>\r\n";
			
			Session["TreeView"] += "<img id=\"treecontents" + Session["MasterCount"] + "\" SRC=\"img/+.gif\" align=absmiddle border=0 height=16 width=16 onClick='ShowHide(contents" + (int)Session["MasterCount"] + ")' style='cursor:hand'><a href=\"wfsmain1.aspx?target=/\" target=\"wfsmain\"><img src=\"img/top16.gif\" border=0 width=16 heigth=16><FONT style=\"FONT-SIZE: " + (string)Session["FontSize"] + "\">" + HttpUtility.HtmlEncode(diRootPath.Name) + "</font></a>";
			DateTime Now = DateTime.Now;

			foreach (FileInfo l_fi in diRootPath.GetFiles())
			{
				// A positive Compare means the file was written after now minus seven days; the
				// break keeps it to one icon per folder.
				if (DateTime.Compare(l_fi.LastWriteTime, Now.AddDays(-7) ) > 0)
				{
					Session["TreeView"] += "<img src=\"img/new.gif\" border=0 width=16 heigth=16>";
					break;
				}
			}
			Session["TreeView"] += "<br>";
			Session["TreeView"] += "<span id='contents" + (int)Session["MasterCount"] + "' style='display:none'>";
			// The root used counter value 1 for both its toggle image and its span, so the first
			// subfolder starts at 2.
			Session["MasterCount"] = (int)Session["MasterCount"] + 1;

			ShowFolderList(PathCS.FullPath(RootPath, VirtualTreePath));
			Session["TreeView"] += "</span>";
		}

		#region Web フォーム デザイナで生成されたコード

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Per subdirectory, appends indentation, a toggle (or spacer) and a link, then opens a
		/// span with the current counter, raises the counter, recurses, and closes the span. If
		/// handling a subdirectory throws, the empty catch skips the rest of that subdirectory and
		/// the loop moves on.
		/// </summary>
		private void ShowFolderList(string CurrentPath)
		{
			DirectoryInfo CurrentPathInfo = new DirectoryInfo(CurrentPath);
			string TreeView;
			DirectoryInfo[] di = CurrentPathInfo.GetDirectories();

			DateTime Now = DateTime.Now;

			foreach (DirectoryInfo l_di in di)
			{
				try
				{
					string Image;
					string ImageA;
					// Drops RootPath except its last character, then uses forward slashes, which
					// gives a site-relative target starting with a separator, URL-encoded for the query string.
					string TargetPath = HttpUtility.UrlEncode(l_di.FullName.Substring(RootPath.Length - 1).Replace (Path.DirectorySeparatorChar, '/'));
					string StatusName = EncodeStatusText(l_di.Name);
					// Folders with subfolders get a clickable toggle; leaf folders get a blank
					// image of the same size so the labels line up.
					if (l_di.GetDirectories().Length > 0)
					{
						ImageA = "";
						Image = "<img id=\"treecontents" + Session["MasterCount"] + "\" SRC=\"img/+.gif\" align=absmiddle border=0 height=16 width=16 onClick='ShowHide(contents" + (int)Session["MasterCount"] + ")' style='cursor:hand'>";
						// With RootPath "C:\root\" and folder "C:\root\a\b", the argument is
						// "\a\b", which yields "***" plus label "b". The markup goes in before the
						// last star, leaving "**" + link + "*" + label.
						ImageA += this.CreateFolderImage(l_di.FullName.Substring(RootPath.Length - 1));
						ImageA = ImageA.Insert(ImageA.LastIndexOf("*"),Image + "<a href=\"wfsmain1.aspx?target=" + TargetPath + "\" target=\"wfsmain\" onMouseover=\"status='" + StatusName + "';this.style.background='#bbbbbb';return true\" onmouseout=\"this.style.background='';status=''\"><img src=\"img/folder16.gif\" border=0 onMouseover=\"status='" + StatusName + "';this.style.background='#bbbbbb';return true\" onmouseout=\"this.style.background='';status=''\">");
						// Drops the star that now follows the inserted markup, leaving only the
						// stars that mark depth.
						ImageA = ImageA.Remove(ImageA.LastIndexOf("*"),1);
						// Each remaining star becomes a 16-pixel spacer, so "**" indents the entry
						// two steps.
						ImageA = ImageA.Replace("*","<img SRC=\"img/space.gif\" align=absmiddle border=0 height=16 width=16>");
						TreeView = ImageA + "</a>";
					}
					else
					{
						Image = "<img SRC=\"img/space.gif\" align=absmiddle border=0 height=16 width=16>";
						ImageA = "";
						ImageA += this.CreateFolderImage(l_di.FullName.Substring(RootPath.Length - 1));
						ImageA = ImageA.Insert(ImageA.LastIndexOf("*"),Image + "<a href=\"wfsmain1.aspx?target=" + TargetPath + "\" target=\"wfsmain\" onMouseover=\"status='" + StatusName + "';this.style.background='#bbbbbb';return true\" onmouseout=\"this.style.background='';status=''\"><img src=\"img/folder16.gif\" border=0 onMouseover=\"status='" + StatusName + "';this.style.background='#bbbbbb';return true\" onmouseout=\"this.style.background='';status=''\">");
						ImageA = ImageA.Remove(ImageA.LastIndexOf("*"),1);
						ImageA = ImageA.Replace("*","<img SRC=\"img/space.gif\" align=absmiddle border=0 height=16 width=16>");
						TreeView = ImageA + "</a>";
					}

					Session["TreeView"] += TreeView;

					foreach (FileInfo l_fi in l_di.GetFiles())
					{
						if (DateTime.Compare(l_fi.LastWriteTime, Now.AddDays(-7) ) > 0)
						{
							Session["TreeView"] += "<img src=\"img/new.gif\" border=0 width=16 heigth=16>";
							break;
						}
					}
					Session["TreeView"] += "<br>\r\n";
					// This span wraps everything the recursive call below appends and stays hidden
					// until its toggle is clicked.
					Session["TreeView"] += "<span id='contents" + (int)Session["MasterCount"] + "' style='display:none'>";
					Session["MasterCount"] = (int)Session["MasterCount"] + 1;
					ShowFolderList(l_di.FullName);
					Session["TreeView"] += "</span>";
				}
				catch
				{
				}
			}
		}
	
		/// <summary>
		/// Adds one star per directory separator plus one leading star, then the HTML-encoded last
		/// path segment. For "\a\b" this gives "***" followed by "b".
		/// </summary>
		private string CreateFolderImage(string path)
		{
			string space;
			space = "";
			while (path.IndexOf(Path.DirectorySeparatorChar) >= 0){path = path.Substring(path.IndexOf(Path.DirectorySeparatorChar) + 1);space = space + "*";}
			space = "*" + space + "<font style=\"FONT-SIZE: " + (string)Session["FontSize"] + "\">" + HttpUtility.HtmlEncode(path) + "</font>";
			return space;
		}

		/// <summary>
		/// Escapes for a single-quoted JavaScript string and then HTML-encodes, because the result
		/// sits inside a double-quoted attribute. Backslashes are doubled first so the backslashes
		/// added for quotes and newlines are not doubled again.
		/// </summary>
		internal static string EncodeStatusText(string text)
		{
			string js = text.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
			return HttpUtility.HtmlEncode(js);
		}
	}
}
