/*
 * Multi-file upload page: the user picks files one at a time, adds them to a pending list, and
 * then saves them all at once into the directory reached from the session path and target. The
 * pending HtmlInputFile controls live in a session ArrayList while ListBox1 shows their names.
 * AddFile_Click and RemvFile_Click change both at the same index so they stay aligned.
 * Upload_ServerClick saves each entry after an IsUnderRoot check, builds a size summary, and then
 * clears both lists.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Net;

namespace WFS
{
	public class Form1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.ListBox ListBox1;
		protected System.Web.UI.WebControls.Button AddFile;
		protected System.Web.UI.WebControls.Button RemvFile;
		protected System.Web.UI.HtmlControls.HtmlInputButton Upload;
		protected System.Web.UI.HtmlControls.HtmlGenericControl txtOutput;
		protected System.Web.UI.WebControls.TextBox TextBox1;
        
		private path1 PathCS;
		private string RootPath;
		private string Target;
		private string VirtualPath;
		/// <summary>
		/// This is the same ArrayList instance as Session["PendingUploads"], so Add, RemoveAt and
		/// Clear here change the session contents directly.
		/// </summary>
		public ArrayList PendingUploads;	//保存待ちのファイル（セッションごと）
		public ArrayList files = new ArrayList();
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.HtmlControls.HtmlInputFile FindFile;
		/// <summary>
		/// Counts the saves that succeed during one Upload click; the page object, and this count
		/// with it, starts fresh on each request.
		/// </summary>
		private int filesUploaded = 0;

		private void Page_Load(object sender, System.EventArgs e)
		{
			RootPath = (string)Application["RootPath"];
			VirtualPath = (string)Session["VirtualPath"];
			Target = Request.QueryString["target"];
			PathCS = new path1(RootPath, VirtualPath, Target);
			VirtualPath = PathCS.CreateNewVirtualPath(VirtualPath, Target);
			// The list is created once per session, and later requests reuse it.
			if(Session["PendingUploads"] == null)
			{
				Session["PendingUploads"] = new ArrayList();
			}
			PendingUploads = (ArrayList)Session["PendingUploads"];

			IPHostEntry iphe = PathCS.GetHostByAddress(Request.UserHostAddress);

			TextBox2.Text = VirtualPath;
			if(this.Page.IsPostBack)
			{
				TextBox1.Text = "User IP : " + Request.UserHostAddress + "\r\nUser host : " + iphe.HostName + "\r\nUser Agent : " + Request.UserAgent + "\r\n";
			}
			else
			{
				TextBox1.Text = "User IP : " + Request.UserHostAddress + "\r\nUser host : " + iphe.HostName + "\r\nUser Agent : " + Request.UserAgent + "\r\n";
			}
		}

		#region Web フォーム デザイナで生成されたコード
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{    
			this.AddFile.Click += new System.EventHandler(this.AddFile_Click);
			this.RemvFile.Click += new System.EventHandler(this.RemvFile_Click);
			this.Upload.ServerClick += new System.EventHandler(this.Upload_ServerClick);
			this.ID = "Form1";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void AddFile_Click(object sender, System.EventArgs e)
		{
            
			if (Page.IsPostBack)
			{
				// Stores the control itself; its PostedFile is what Upload_ServerClick later
				// saves.
				PendingUploads.Add(FindFile);
				this.ListBox1.Items.Add(FindFile.PostedFile.FileName); 
			}
		}

		private void RemvFile_Click(object sender, System.EventArgs e)
		{
			if (ListBox1.Items.Count>0 && ListBox1.SelectedIndex >= 0)
			{
				// The session list is trimmed first, while SelectedIndex still points at the
				// chosen item, because removing the ListBox item can change the selection.
				PendingUploads.RemoveAt(ListBox1.SelectedIndex);
				ListBox1.Items.RemoveAt(ListBox1.SelectedIndex); 
			}
		}

		public void Upload_ServerClick(object sender, System.EventArgs e) 
		{
			// filesUploaded is still zero on entry, so this rejects a click while the visible list
			// is empty.
			if((ListBox1.Items.Count == 0) && (filesUploaded == 0))
			{
				TextBox1.Text = "（エラー）\r\n参照をクリックしファイルを選択し、リストへ追加をクリックしてください。\r\n最後に保存ボタンをクリックしてください。";
				return;
			}
			string nowFiles = "";
			foreach (HtmlInputFile hifTmp in PendingUploads)
			{
				string SaveLocation = PathCS.FullPath(RootPath, VirtualPath);
				try
				{
					string fn = System.IO.Path.GetFileName(hifTmp.PostedFile.FileName);
					// The file name is appended straight onto SaveLocation, so the root check
					// covers the combined path.
					if(!IsUnderRoot(SaveLocation + fn))
					{
						throw new UnauthorizedAccessException("Access to the path is denied.");
					}
					hifTmp.PostedFile.SaveAs(SaveLocation + fn);

					// ファイルサイズの単位を調整する
					long size = hifTmp.PostedFile.ContentLength;
					int index = 0;
					string strSize;
					// Same rounding as the other size displays: divide by 1000 with rounding until
					// the value is at most 1000, with index choosing the unit.
					while( size > 1000){
						size = ( size + 500 ) / 1000;
						index++;
					}

					switch(index){
						case 1:
							strSize = size + " K Byte";
							break;
						case 2:
							strSize = size + " M Byte";
							break;
						case 3:
							strSize = size + " G Byte";
							break;
						case 4:
							strSize = size + " T Byte";
							break;
						default:
							strSize = Convert.ToString(hifTmp.PostedFile.ContentLength) + " Byte";
							break;
					}				

					filesUploaded++;
					nowFiles = nowFiles + fn + " (" + strSize + ")" + "\r\n";
				}
				catch(Exception exc)
				{
					// Each failure overwrites the text, so only the last error stays visible.
					TextBox1.Text = "（エラー） ファイル名 " + SaveLocation + "\r\n" + exc.ToString();
				}
			}
			// The summary appears only if every pending entry was saved. For example, with three
			// pending and one failure, 2 ≠ 3, so the error text remains.
			if(filesUploaded == PendingUploads.Count)
			{
				TextBox1.Text = "保存完了。\r\nメインウィンドウの「最新の情報に更新」ボタンまたは、「閉じる」ボタンをクリックして、保存したファイルを確認してください。\r\n" + filesUploaded + " file(s) uploaded:\r\n" + nowFiles;
			}
			// Both lists are cleared even after a failure, so any failed file has to be added
			// again.
			PendingUploads.Clear();
			ListBox1.Items.Clear();
		}

		private bool IsUnderRoot(string location)
		{
			// Same root-prefix test as on the single-file upload page: a trailing separator, a
			// case-insensitive comparison, and a path strictly longer than the root.
			string root = Path.GetFullPath(RootPath);
			if(!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				root += Path.DirectorySeparatorChar;
			}
			string full = Path.GetFullPath(location);
			return full.Length > root.Length && string.Compare(full, 0, root, 0, root.Length, true) == 0;
		}
	}
}
