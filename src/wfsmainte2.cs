using System;
using System.Collections;
using System.Text;
using System.Web;
using System.IO;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Permissions;
using System.Text.RegularExpressions;

namespace WFS
{
	/// <summary>
	/// wfsmainte2 の概要の説明です。
	/// </summary>
	public class wfsmainte2 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.DropDownList DropDownList2;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox_View;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.DropDownList DropDownList3;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.ImageButton ImageButton1;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Button Button3;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.DropDownList DropDownList4;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.DropDownList DropDownList5;
		protected System.Web.UI.WebControls.DropDownList DropDownList6;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// On postback the controls keep their posted values, so the method returns before
			// re-reading the file. Response.End stops the request when the session never passed
			// wfsmainte1.
			if( IsPostBack ){
				if( Session["Pass"] == null ){	//パスワードを確認していないセッション
					Response.End();
				}
				// Load runs before the click handlers, so characters such as \ / : * ? " < > |
				// plus comma and semicolon become underscores before Button1 saves TextBox2.
				TextBox2.Text = Regex.Replace(TextBox2.Text, @"[\\/:,;*?""<>|]", "_");
				return;
			}
			//設定ファイル読み込み
			StreamReader mysr = new StreamReader(Server.MapPath("./") + "wfs.cfg",Encoding.Default);

			//StreamReaderで読み込んだテキストを取得
			string strCFG = "";

			ArrayList al = new ArrayList();

			while(strCFG != null){
				strCFG = mysr.ReadLine();

				if( strCFG!=null ){
					//読み込んだ行をリストに追加
					al.Add(strCFG);
				}
			}
			mysr.Close();

			// A password in the file that differs from the session value, or a session without
			// one, ends the request before any setting is shown.
			if((string)al[0] != (string)Session["Pass"]){
				Response.End();
			}

			// A file with fewer lines throws at the first missing index, and the catch leaves that
			// control and all later ones at their defaults.
			try
			{
				TextBox1.Text	= (string)al[0];
				TextBox2.Text	= (string)al[2];
				TextBox3.Text	= (string)al[4];
				TextBox5.Text	= (string)al[5];
				DropDownList4.SelectedValue	= (string)al[6];
				DropDownList5.SelectedValue	= (string)al[7];
				DropDownList6.SelectedValue	= (string)al[8];
			}
			catch
			{
			}
			if((string)al[0] != (string)Session["Pass"]){
				Response.End();
			}

			try
			{
				DirectoryInfo toppath = new DirectoryInfo( Server.MapPath("./skin/") );

				FileInfo[] files = toppath.GetFiles();
			
				//ドロップダウンリストへ追加
				//ファイルの数だけforで回る
				for(int i=0;i<files.Length;i++){
					DropDownList1.Items.Add(files[i].Name);
					if( files[i].Name==(string)al[1] )
						DropDownList1.SelectedIndex	= i;
				}


				toppath = new DirectoryInfo( Server.MapPath("./background/") );

				FileInfo[] files2 = toppath.GetFiles();

				//ドロップダウンリストへ追加
				//ファイルの数だけforで回る

				for(int i=0;i<files2.Length;i++){
					DropDownList2.Items.Add(files2[i].Name);
					if( files2[i].Name==(string)al[3] )
						DropDownList2.SelectedIndex	= i;
				}

				toppath = new DirectoryInfo( Server.MapPath("./log/") );

				FileInfo[] files3 = toppath.GetFiles();

				//ドロップダウンリストへ追加
				//ファイルの数だけforで回る

				for(int i=0;i<files3.Length;i++){
					// Each log file is selected in turn, so the last one listed ends up selected.
					DropDownList3.Items.Add(files3[i].Name);
					DropDownList3.SelectedIndex	= i;
				}

			}catch{}
		}

		#region Web フォーム デザイナで生成されたコード
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: この呼び出しは ASP.NET Web フォーム デザイナで必要です。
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.ImageButton1.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton1_Click);
			this.Button3.Click += new System.EventHandler(this.Button3_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{ 
			// Lines are written in the same positions Page_Load reads them, followed by blank
			// lines, so adding or moving a setting means changing both places.
			String strCFG = TextBox1.Text + "\r\n" + DropDownList1.SelectedItem.Text + "\r\n" + TextBox2.Text + "\r\n"
				+ DropDownList2.SelectedItem.Text + "\r\n" + TextBox3.Text + "\r\n" + TextBox5.Text + "\r\n" 
				+ DropDownList4.SelectedItem.Value + "\r\n" + DropDownList5.SelectedItem.Value + "\r\n" + DropDownList6.SelectedItem.Value + "\r\n" + "\r\n" 
				+ "\r\n" + "\r\n" + "\r\n" + "\r\n";

			//アクセス権限宣言
			FileIOPermission myFP;
			myFP = new FileIOPermission(FileIOPermissionAccess.Read | FileIOPermissionAccess.Write , Server.MapPath("./wfs.cfg"));
			
			//書き込み専用のファイルを作成
			//ここでエンコードを指定しないとローカライズ非対応ブラウザで文字化けが起こるので注意
			System.Text.Encoding enc = System.Text.Encoding.GetEncoding(932) ;
			// The file is overwritten rather than appended to, using code page 932.
			StreamWriter sw = new StreamWriter(Server.MapPath("./") + "wfs.cfg" , false , enc );
			
			//文字列を書き込む
			sw.Write(strCFG);
			
			//最後に閉じる作業も行いたいのでメソッドに記述
			sw.Close();

			TextBox_View.Text	= "設定を保存しました。\r\n新しい設定には、利用者が居ない時に設定が変更されます。\r\nすぐに新しい設定を適用する場合は、システムの再起動を行ってください。\r\n";

		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			// The count is shown first, so if the selected log cannot be read the catch leaves
			// only the count.
			this.TextBox_View.Text	= "現在の利用者数 : " + (int)Application["Connection"] + "\r\n";

			try{
			//ログファイル読み込み
			System.Text.Encoding enc = System.Text.Encoding.GetEncoding(932) ;

			StreamReader mysr = new StreamReader(Server.MapPath("./log/") + DropDownList3.SelectedItem.Text , enc);

			//StreamReaderで読み込んだテキストをすべて取得

			TextBox_View.Text = TextBox_View.Text + mysr.ReadToEnd();

			mysr.Close();
			}catch{}
		}

		private void ImageButton1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Returns to the listing page with an empty target.
			Server.Transfer("./wfsmain1.aspx?target=");
		}

		private void Button3_Click(object sender, System.EventArgs e)
		{
			Server.Transfer("./wfsmainte3.aspx");
		}

	}
}
