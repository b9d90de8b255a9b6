/*
 * Confirms and then carries out the action chosen on wfsmenu1, using Session["Command"]. Page_Load
 * resolves the item path the same way wfsmenu1 does. On first load it writes a Yes/NO prompt, and
 * for rename and create it leaves an editable name box. ImageButton1_Click runs the action on Yes,
 * either through the file helpers or by storing clipboard data (CopyPath, CopyCutFlag, Paste) in
 * the session for a later paste. After each action it goes back to a listing page; it stays on
 * this page when the change cannot be seen on disk.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text.RegularExpressions;

namespace WFS
{
	public class CommandPage : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		private string RootPath;
		private string Target;
		private string VirtualPath;
		private string Type;
		protected System.Web.UI.WebControls.ImageButton ImageButton1;
		protected System.Web.UI.WebControls.ImageButton ImageButton2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		private path1 PathCS;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session.Count<=0)
				Server.Transfer("wfsmain1.aspx");
			RootPath = (string)Application["RootPath"];
			VirtualPath = (string)Session["VirtualPath"];
			Target = Request.QueryString["target"];
			PathCS = new path1(RootPath,VirtualPath,Target);
			Type = Request.QueryString["type"];
			Target = PathCS.CheckTarget();//対象物が正常値かどうか
			VirtualPath = PathCS.CreateNewVirtualPath(VirtualPath,Target);//指定された対象物から新されたVirtualPathを作成
			// On postback the page returns early, so the user's edits in TextBox2 survive until
			// the Yes handler reads them.
			if(this.Page.IsPostBack == true)
				return;
			string currentCommand = (string)Session["Command"];
			
			switch(currentCommand)
			{
				case "DeleteFolder":
					TextBox2.Text = VirtualPath;
					TextBox2.ReadOnly = true;
					TextBox1.Text = TextBox2.Text + "を削除してよろしいですか？\r\n※削除をすると元には戻せません。\r\nYes or NO";
					break;
				case "CopyFolder":
					TextBox2.Text = VirtualPath;
					TextBox2.ReadOnly = true;
					TextBox1.Text = TextBox2.Text + "（フォルダー）のコピーしますか？\rYes or NO";
					break;
				case "NameFolder":
					// Only the text after the last '/' is offered for editing. For example,
					// "/docs/old" becomes "old".
					TextBox2.Text = VirtualPath.Substring(VirtualPath.LastIndexOf("/")+1);
					TextBox2.ReadOnly = false;
					TextBox1.Text = "上のテキストボックスの名前を変更して、Yesをクリックしてください。\rYes or NO\r\n\r\n使用禁止文字　\\/:*?\"<>+\r\n";
					break;
				case "CreateFolder":
					TextBox1.Text = "上のテキストボックスへフォルダ名を入力して、Yesをクリックしてください。？\rYes or NO\r\n\r\n使用禁止文字　\\/:*?\"<>+\r\n";
					TextBox2.Text = "新しいフォルダ";
					TextBox2.ReadOnly = false;
					break;
				// Upload skips the confirmation prompt and moves on at once.
				case "Upload":
					Server.Transfer("upload1.aspx");
					break;
				case "Paste":
					TextBox2.Text = VirtualPath;
					TextBox2.ReadOnly = true;
					TextBox1.Text = "現在のフォルダに　" +(string)Session["Paste"] + "　を貼り付けてよいですか？\rYes or NO";
					break;
				case "CutFolder":
					TextBox2.Text = VirtualPath;
					TextBox2.ReadOnly = true;
					TextBox1.Text = TextBox2.Text + "（フォルダ）を切取りますか？\rYes or NO";
					break;
				case "DeleteFile":
					TextBox2.Text = VirtualPath;
					TextBox2.ReadOnly = true;
					TextBox1.Text = TextBox2.Text + "（ファイル）を削除して良いですか？\r\nYes or NO";
					break;
				case "CopyFile":
					TextBox2.Text = VirtualPath;
					TextBox2.ReadOnly = true;
					TextBox1.Text = TextBox2.Text + "（ファイル）をコピーして良いですか？。\r\nYes or NO";		
					break;
				case "NameFile":
					TextBox2.Text = VirtualPath.Substring(VirtualPath.LastIndexOf("/")+1);
					TextBox1.Text = "上のテキストボックスのファイル名を変更してYesをクリックしてください。\r\nYes or NO\r\n\r\n使用禁止文字　\\/:*?\"<>+\r\n";
					TextBox2.ReadOnly = false;
					break;
				case "CutFile":
					TextBox2.Text = VirtualPath;
					TextBox2.ReadOnly = true;
					TextBox1.Text = TextBox2.Text + "（ファイル）を切取りますか？\rYes or NO";
					break;
			}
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
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ImageButton1.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton1_Click);
			this.ImageButton2.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region ファイルの操作

		//フォルダー削除
		private void DeleteFolder(string path)
		{
			try
			{
				Directory.Delete(path,true);
			}
			catch
			{
				TextBox1.Text = "ファイルが使用中で操作できません。";
			}
		}

		//フォルダー名前変更
		private void NameFolder(string oldname,string newname)
		{
			try
			{
				// Keeps the parent of the old full path and swaps in the new last segment. For
				// example, "C:\root\docs\old" with "new" becomes "C:\root\docs\new".
				newname = oldname.Substring(0,oldname.LastIndexOf(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar + newname;
				Directory.Move(oldname,newname);
			}
			catch
			{
				TextBox1.Text = "フォルダが使用中で操作できません。";
			}
		}

		//フォルダー作成
		private void CreateFolder(string path, string name)
		{
			try
			{
				Directory.CreateDirectory(path + Path.DirectorySeparatorChar + name);
			}
			catch
			{
				TextBox1.Text = "ファイルが使用中で操作できません。";
			}
		}

		//貼り付け
		private void Paste(string sourceDirName,string destDirName,int fl)
		{
			// The added separator stops a sibling such as "C:\r\ab" from matching "C:\r\a". This
			// throw is outside the try, so its own message reaches the caller unchanged.
			if(destDirName.StartsWith(sourceDirName + Path.DirectorySeparatorChar))//コピー元の中へは貼り付けない
			{
				throw new System.ApplicationException("貼付け先は、コピー元のフォルダの中です。");
			}
			try
			{
				// fl greater than 0 means a cut, which moves the item; 0 means a copy.
				if((string)Session["FFCCFlag"] == "file")
				{
					if(fl > 0)//切り取りなら
					{
						File.Move(sourceDirName, destDirName);
					}
					else
					{
						File.Copy(sourceDirName, destDirName,true);
					}
				}
				else
				{
					if(fl > 0)//切り取りなら
					{
						Directory.Move(sourceDirName, destDirName);
					}
					else
					{
						if(!Directory.Exists(destDirName))
						{
							Directory.CreateDirectory(destDirName);
							// Attributes are copied only when the destination folder is newly
							// created.
							File.SetAttributes(destDirName,File.GetAttributes(sourceDirName));//属性の設定
						}
						if(destDirName[destDirName.Length-1] != Path.DirectorySeparatorChar)//貼付けパス最後尾がパスでなければ
						{
							destDirName = destDirName + Path.DirectorySeparatorChar;//パス区切りに
						}
						string[] files = Directory.GetFiles(sourceDirName);
						foreach(string file in files)
						{
							// A file with the same name that already exists in the destination is
							// overwritten.
							File.Copy(file, destDirName + Path.GetFileName(file),true);//ファイルがあれば上書きする
						}
						string[] dirs = Directory.GetDirectories(sourceDirName);
						foreach(string dir in dirs)
						{
							// Each subfolder is copied depth-first under the same rules, including
							// the check that the destination is not inside the source.
							this.Paste(dir, destDirName + Path.GetFileName(dir),fl);
						}
					}
				}
			}
			catch
			{
				// Any failure inside, including one from a nested call, becomes this general
				// ApplicationException, which the caller shows to the user.
				throw new System.ApplicationException("フォルダまたはファイルは、使用中で操作できません。");
			}
		}

		//ファイル削除
		private void DeleteFile(string path)
		{
			try
			{
				File.Delete(path);
			}
			catch
			{
				TextBox1.Text = "ファイルが使用中で操作できません。";
			}
		}

		//ファイル名前変更
		private void NameFile(string oldname,string newname)
		{
			try
			{
				newname = oldname.Substring(0,oldname.LastIndexOf(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar + newname;
				File.Move(oldname,newname);
			}
			catch
			{
				TextBox1.Text = "ファイルが使用中で操作できません。";
			}
		}

		//ファイル貼り付け
		private void PasteFile(string sourceDirName,string destDirName,int fl)
		{
			// Does the same as the file branch of Paste, but without the check for pasting inside
			// the source and without wrapping exceptions.
			if(fl > 0)//切り取りなら
			{
				File.Move(sourceDirName, destDirName);
			}
			else
			{
				File.Copy(sourceDirName, destDirName,true);
			}
		}
		#endregion

		#region ファイルの操作のイベントで使う部分

		private void ImageButton1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// The helpers write their error text into TextBox1 and do not throw. Each case
			// therefore checks the disk afterwards and leaves the page only when the change took
			// effect; otherwise the error stays visible.
			string currentCommand = (string)Session["Command"];
			string pasteFolderName;
			switch(currentCommand)//現在のモードを取得し処理切り替え
			{
				case "DeleteFolder":
					DeleteFolder(PathCS.FullPath(RootPath,VirtualPath));
					if(!Directory.Exists(PathCS.FullPath(RootPath,VirtualPath)))//失敗したらエラーを表示したままにする
						Server.Transfer("wfsmain1.aspx?target=");
					break;
				case "CopyFolder":
					// CopyCutFlag is 0 for a copy and 1 for a cut. Nothing is copied here; the
					// work happens at paste time, using CopyPath.
					Session["CopyPath"] = PathCS.FullPath(RootPath,VirtualPath);
					Session["CopyCutFlag"] = 0;
					Session["Paste"] = TextBox2.Text;
					Server.Transfer("wfsmain1.aspx");
					break;
				case "NameFolder":
					// Characters that are not allowed are replaced with "_", so "a:b?" becomes
					// "a_b_".
					TextBox2.Text = Regex.Replace(TextBox2.Text, @"[\\/:*?""<>+]", "_");
					NameFolder(PathCS.FullPath(RootPath,VirtualPath),TextBox2.Text);
					// After a successful rename the old path no longer exists, which is how
					// success is detected.
					if(!Directory.Exists(PathCS.FullPath(RootPath,VirtualPath)))
						Server.Transfer("wfsmain1.aspx?target=..");
					break;
				case "CreateFolder":
					TextBox2.Text = Regex.Replace(TextBox2.Text, @"[\\/:*?""<>+]", "_");
					CreateFolder(PathCS.FullPath(RootPath,VirtualPath),TextBox2.Text);
					if(Directory.Exists(PathCS.FullPath(RootPath,VirtualPath) + Path.DirectorySeparatorChar + TextBox2.Text))
						Server.Transfer("wfsmenu1.aspx");
					break;
				case "Upload":
					Server.Transfer("upload1.aspx");
					break;
				case "Paste":
					try
					{
						pasteFolderName = (string)Session["CopyPath"];
						// The substring keeps the leading separator. For example,
						// "C:\root\a\report.txt" gives "\report.txt", which is then appended to
						// the current folder's full path.
						pasteFolderName = pasteFolderName.Substring(pasteFolderName.LastIndexOf(Path.DirectorySeparatorChar));
						Paste((string)Session["CopyPath"],PathCS.FullPath(RootPath,VirtualPath) + pasteFolderName,(int)Session["CopyCutFlag"]);
						// After a cut the source has been moved, so the clipboard keys are
						// cleared. After a copy they are kept, so the same item can be pasted
						// again.
						if((int)Session["CopyCutFlag"] > 0)//コピーフラグが1以上
						{
							Session.Remove("CopyPath");
							Session.Remove("FFCCFlag");
							Session.Remove("Paste");
						}
						Server.Transfer("wfsmain1.aspx");
					}
					catch(Exception x)
					{
						ImageButton1.Visible = false;
						Label1.Visible = false;
						// Messages from ApplicationException, raised by Paste, are shown as they
						// are. Any other failure, such as having no CopyPath in the session, shows
						// the prompt to cut or copy first. Yes is hidden so that only NO is left.
						TextBox1.Text = (x is ApplicationException ? x.Message : "貼付けを行う前に、切取り（またはコピー）を行い、貼付けの準備をしてください。") + "\r\nNOをクリックして戻って下さい。";	
					}
					break;
				case "CutFolder":
					TextBox1.Text = "このフォルダを切取りますか？\rYes or NO";
					Session["CopyPath"] = PathCS.FullPath(RootPath,VirtualPath);
					Session["Paste"] = TextBox2.Text;
					Session["CopyCutFlag"] = 1;
					Server.Transfer("wfsmain1.aspx?");
					break;
				case "DeleteFile":
					DeleteFile(PathCS.FullPath(RootPath,VirtualPath));
					if(!File.Exists(PathCS.FullPath(RootPath,VirtualPath)))
					{
						Server.Transfer("wfsmain1.aspx?target=");
						Response.End();
					}
					break;
				case "CopyFile":
					Session["CopyPath"] = PathCS.FullPath(RootPath,VirtualPath);
					Session["CopyCutFlag"] = 0;
					Session["Paste"] = TextBox2.Text;
					Server.Transfer("wfsmenu1.aspx");
					break;
				case "NameFile":
					TextBox2.Text = Regex.Replace(TextBox2.Text, @"[\\/:*?""<>+]", "_");
					NameFile(PathCS.FullPath(RootPath,VirtualPath),TextBox2.Text);
					if(!File.Exists(PathCS.FullPath(RootPath,VirtualPath)))
						Server.Transfer("wfsmain1.aspx?target=");
					break;
				case "CutFile":
					Session["CopyPath"] = PathCS.FullPath(RootPath,VirtualPath);
					Session["CopyCutFlag"] = 1;
					Session["Paste"] = TextBox2.Text;
					Server.Transfer("wfsmain1.aspx?target=");
					Response.End();
					break;
				case "Download":
					Server.Transfer("ArcDownload1.aspx");
					break;
			}
		}

		#endregion

		private void ImageButton2_Click(object sender, System.Web.UI.ImageClickEventArgs e)//キャンセル
		{
			// Cancel returns to the menu page without changing anything.
			Server.Transfer("wfsmenu1.aspx");
		}
	}
}
