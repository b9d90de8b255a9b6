/*
 * Shows the action menu for one folder or file that was picked from a listing. Page_Load turns the
 * application root path, the session's current path and the query's target into a resolved path
 * through path1. It then fills TextBox1 with facts about the folder or file and hides the buttons
 * that do not apply. Each button handler records the chosen action in Session["Command"]; cut and
 * copy also record the item kind in Session["FFCCFlag"]. Most handlers then transfer to
 * wfsmenu2.aspx, which confirms and carries out the action. Download transfers to
 * ArcDownload1.aspx instead.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

namespace WFS
{
	public class ItemMenuPage : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		private string RootPath;
		private string Target;
		private string VirtualPath;
		private string Type;
		protected System.Web.UI.WebControls.ImageButton ImageButton1;
		protected System.Web.UI.WebControls.ImageButton ImageButton3;
		protected System.Web.UI.WebControls.ImageButton ImageButton4;
		protected System.Web.UI.WebControls.ImageButton ImageButton5;
		protected System.Web.UI.WebControls.ImageButton ImageButton6;
		protected System.Web.UI.WebControls.ImageButton ImageButton7;
		protected System.Web.UI.WebControls.ImageButton ImageButton8;
		protected System.Web.UI.WebControls.ImageButton ImageButton9;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		private path1 PathCS;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A session with no entries is sent back to the wfsmain1.aspx listing.
			if (Session.Count<=0)
			{
				Server.Transfer("wfsmain1.aspx");
			}
			RootPath = (string)Application["RootPath"];//ルートパス
			VirtualPath = (string)Session["VirtualPath"];//現在のパス
			Target = Request.QueryString["target"];//query取得対象物
			// The target and the virtual path returned by CheckTarget and CreateNewVirtualPath are
			// what the rest of the page and the click handlers work on.
			PathCS = new path1(RootPath,VirtualPath,Target);
			Type = Request.QueryString["type"];//query取得フォルダorファイルの種類
			Target = PathCS.CheckTarget(Target);//対象物が正常値かどうか
			VirtualPath = PathCS.CreateNewVirtualPath(VirtualPath,Target);//指定された対象物から新されたVirtualPathを作成
			// If either query value is missing, the page renders without filling the info box.
			if((Type != null) && (Target != null))//request query引数がnullではないなら
			{
				// Any type value other than "folder" is handled as a file. Nothing is filled in
				// when the path does not exist as that kind of item.
				if(Type == "folder")//typeの指定がフォルダならば
				{
					if(System.IO.Directory.Exists(PathCS.FullPath(RootPath,VirtualPath)))//パスが存在するなら
					{
						TextBox2.Text = VirtualPath;//表示するパスを変更
						OpenFolderMenu(PathCS.FullPath(RootPath,VirtualPath),Target);//フォルダmenuオープン
					}
				}
				else
				{
					if(File.Exists(PathCS.FullPath(RootPath,VirtualPath)))//ファイルが存在するなら
					{
						TextBox2.Text = VirtualPath;//表示するパスを変更
						OpenFileMenu(PathCS.FullPath(RootPath,VirtualPath),Target);//ファイルmenuオープン
					}
				}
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
			this.ImageButton3.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton3_Click);
			this.ImageButton4.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton4_Click);
			this.ImageButton5.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton5_Click);
			this.ImageButton6.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton6_Click);
			this.ImageButton7.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton7_Click);
			this.ImageButton8.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton8_Click);
			this.ImageButton9.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton9_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		/// <summary>
		/// Buttons 4, 5, 6 and 8 (delete, cut, copy, rename) and their labels are hidden when the
		/// shown folder is the root. Paste is hidden until a cut or copy has stored
		/// Session["CopyPath"], and download is never offered for folders.
		/// </summary>
		private void OpenFolderMenu(string path,string target)//フォルダ
		{
			if(path == RootPath)//表示しているディレクトリがRootPathと同じなら
			{
				ImageButton4.Visible = false;//"ImageButton4"を表示しない
				ImageButton5.Visible = false;//"ImageButton5"を表示しない
				ImageButton6.Visible = false;//"ImageButton6"を表示しない
				ImageButton8.Visible = false;//"ImageButton8"を表示しない
				Label4.Visible = false;//"Label4"を表示しない
				Label5.Visible = false;//"Label5"を表示しない
				Label6.Visible = false;//"Label6"を表示しない
				Label8.Visible = false;//"Label8"を表示しない
			}
			if(Session["CopyPath"] == null)//Sessionが切り取り・コピーの処理をしていなければ
			{
				ImageButton7.Visible = false;//"ImageButton7"を表示しない
				Label7.Visible = false;//"Label7"を表示しない
			}
			// Session["Paste"] holds the display name of the item that was cut or copied, which
			// wfsmenu2 stores.
			ImageButton7.ToolTip = (string)Session["Paste"] + "の貼付け";
			ImageButton9.Visible = false;//"ImageButton9"を表示しない
			Label9.Visible = false;//"Label9"を表示しない
			TextBox1.Text = "フォルダー名   : " + TextBox2.Text + "\r";
			// Only the folder's direct subfolders and files are counted, not deeper levels.
			TextBox1.Text = TextBox1.Text +"サブフォルダ数 : " + System.IO.Directory.GetDirectories(path).Length + @" 個" + "\r";
			TextBox1.Text = TextBox1.Text +"保有ファイル数 : " + System.IO.Directory.GetFiles(path).Length + " 個" +"\r";
			TextBox1.Text = TextBox1.Text +"作成日時       : " + System.IO.Directory.GetCreationTime(path) + "\r";
			TextBox1.Text = TextBox1.Text +"最終アクセス   : " + System.IO.Directory.GetLastAccessTime(path) + "\r";
		}

		private void OpenFileMenu(string path ,string target)//ファイル
		{
			// Create-folder and paste act on a folder, so they are hidden for files.
			ImageButton3.Visible = false;//"ImageButton3"を表示しない
			ImageButton7.Visible = false;//"ImageButton7"を表示しない
			Label3.Visible = false;//"Label3"を表示しない
			Label7.Visible = false;//"Label7"を表示しない

			// ファイル情報を取得
			System.IO.FileInfo objFileInfo = new System.IO.FileInfo(path);

			long fileLen = objFileInfo.Length;
			int byteConv = 0;

			//ファイルサイズを 1000で割りながら単位を変換します
			while(fileLen > 1000){
				// Each step divides by 1000, rounding half up. For example, 1,500,000 bytes gives
				// 1500 and then 2, with two steps, so it shows "2M Byte". 1001 bytes shows "1K
				// Byte", while exactly 1000 bytes stays "1000 Byte".
				fileLen = (fileLen+ 500 ) / 1000;
				byteConv += 1;
			}

			//単位が変換された回数で単位を判断します
			string displayFileLen="" ;
			switch(byteConv){
				// The default case covers zero steps, and also more than four, and prints the
				// exact byte count.
				default:
					displayFileLen = System.Convert.ToString(objFileInfo.Length)+" Byte";
					break;
				case 1:
					displayFileLen = fileLen + "K Byte";
					break;
				case 2:
					displayFileLen = fileLen + "M Byte";
					break;
				case 3:
					displayFileLen = fileLen + "G Byte";
					break;
				case 4:
					displayFileLen = fileLen + "T Byte";
					break;
			}
			TextBox1.Text = "ファイル名   : " + TextBox2.Text + "\r";
			TextBox1.Text = TextBox1.Text +"容  量       : " + displayFileLen + "\r";
			TextBox1.Text = TextBox1.Text +"属  性       : " + objFileInfo.Attributes + "\r";
			TextBox1.Text = TextBox1.Text +"登 録 日 時  : " + objFileInfo.CreationTime + "\r";
			TextBox1.Text = TextBox1.Text +"最終アクセス : " + objFileInfo.LastAccessTime + "\r";
			TextBox1.Text = TextBox1.Text +"最終保存日時 : " + objFileInfo.LastWriteTime  + "\r";
		}

		private void ImageButton1_Click(object sender, System.Web.UI.ImageClickEventArgs e)//戻る
		{
			Server.Transfer("wfsmain1.aspx?target=");
		}

		private void ImageButton3_Click(object sender, System.Web.UI.ImageClickEventArgs e)//フォルダ作成(新規フォルダ)
		{
			// The command is set only for folders; otherwise Session["Command"] keeps whatever
			// value it had before.
			if(Type == "folder")//フォルダだったら
			{
				Session["Command"] = "CreateFolder";
			}
			// Type comes from the query string in Page_Load, which runs before click events.
			// wfsmenu2 reads Session["Command"] both to build its prompt and to act on Yes.
			Server.Transfer("wfsmenu2.aspx");
		}

		private void ImageButton4_Click(object sender, System.Web.UI.ImageClickEventArgs e)//フォルダ・ファイル削除
		{
			if(Type == "folder")//フォルダだったら
			{
				Session["Command"] = "DeleteFolder";
			}
			else//ファイルだったら
			{
				Session["Command"] = "DeleteFile";
			}
			Server.Transfer("wfsmenu2.aspx");
		}

		private void ImageButton5_Click(object sender, System.Web.UI.ImageClickEventArgs e)//フォルダ・ファイル切り取り
		{
			if(Type == "folder")//フォルダだったら
			{
				Session["Command"] = "CutFolder";
				// FFCCFlag later tells the paste step whether to use file or directory operations.
				Session["FFCCFlag"] = "folder";
			}
			else//ファイルだったら
			{
				Session["Command"] = "CutFile";
				Session["FFCCFlag"] = "file";
			}
			Server.Transfer("wfsmenu2.aspx");
		}

		private void ImageButton6_Click(object sender, System.Web.UI.ImageClickEventArgs e)//フォルダ・ファイルコピー
		{
			if(Type == "folder")//フォルダだったら
			{
				Session["Command"] = "CopyFolder";
				Session["FFCCFlag"] = "folder";
			}
			else//ファイルだったら
			{
				Session["Command"] = "CopyFile";
				Session["FFCCFlag"] = "file";
			}
			Server.Transfer("wfsmenu2.aspx");
		}

		private void ImageButton7_Click(object sender, System.Web.UI.ImageClickEventArgs e)//フォルダ・ファイル貼り付け
		{
			// Paste depends on CopyPath, CopyCutFlag and FFCCFlag, which an earlier cut or copy
			// stored in the session.
			Session["Command"] = "Paste";
			Server.Transfer("wfsmenu2.aspx");
		}

		private void ImageButton8_Click(object sender, System.Web.UI.ImageClickEventArgs e)//フォルダ・ファイル名前変更
		{
			if(Type == "folder")//フォルダだったら
			{
				Session["Command"] = "NameFolder";
			}
			else//ファイルだったら
			{
				Session["Command"] = "NameFile";
			}
			Server.Transfer("wfsmenu2.aspx");
		}

		private void ImageButton9_Click(object sender, System.Web.UI.ImageClickEventArgs e)//ファイルダウンロード
		{
			Session["Command"] = "Download";
			// Download goes straight to ArcDownload1.aspx and skips the wfsmenu2 confirmation
			// page.
			Server.Transfer("ArcDownload1.aspx");
		}
	}
}
