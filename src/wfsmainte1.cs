/*
 * Asks for the administrator password and compares it with the first line of wfs.cfg. On a match
 * it stores the entry in Session["Pass"] and redirects to wfsmainte2, which checks that session
 * value again.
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
	/// <summary>
	/// wfsmainte1 の概要の説明です。
	/// </summary>
	public class wfsmainte1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Button Button1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The prompt shows the client's address, the host name from path1's lookup of that
			// address, and the user agent.
			IPHostEntry hostname = new path1().GetHostByAddress(Request.UserHostAddress);

			TextBox2.Text	= "管理者用設定画面へ移行するために、管理者用パスワードを入力してください。\r\n" + Request.UserHostAddress + "\r\n" + hostname.HostName + "\r\n" + Request.UserAgent + "\r\n";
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{ 
			//設定ファイル読み込み

			StreamReader mysr = new StreamReader(MapPath("./") + "wfs.cfg");

			//StreamReaderで読み込んだテキストを取得
			string strCFG = "";

			ArrayList al =new ArrayList();

			// Every line of wfs.cfg is read, but only the first is compared. A wrong entry simply
			// redisplays the page, and an empty file makes al[0] throw.
			while(strCFG != null){
				strCFG = mysr.ReadLine();

				if( strCFG!=null ){
					//読み込んだ行をリストに追加
					al.Add(strCFG);
				}
			}
			mysr.Close();
			if((string)al[0]==TextBox1.Text){
				Session["Pass"]	= TextBox1.Text;
				Response.Redirect("wfsmainte2.aspx");
			}
		}
	}
}
