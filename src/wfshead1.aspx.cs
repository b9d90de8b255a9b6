/*
 * Toolbar page with three wired image buttons for moving around the folder views. Reload sends the
 * request to the menu page with an empty folder target, the parent button to the main page with
 * target "..", and the root button resets the session path. Page_Load does nothing.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WFS
{
	public class wfshead1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.ImageButton ImageButton1;
		protected System.Web.UI.WebControls.ImageButton ImageButton3;
		protected System.Web.UI.WebControls.ImageButton ImageButton5;

		private void Page_Load(object sender, System.EventArgs e)
		{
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
			this.ImageButton1.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton1_Click);
			this.ImageButton3.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton3_Click);
			this.ImageButton5.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton5_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Server.Transfer runs the other page within this same request, so the browser's address
		/// stays unchanged.
		/// </summary>
		private void ImageButton1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// リロードボタン
			Server.Transfer("wfsmenu1.aspx?type=folder&target=");
		}

		private void ImageButton3_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// 親フォルダへ
			Server.Transfer("wfsmain1.aspx?target=..");
		}

		/// <summary>
		/// The session path is set to "/" before the redirect, so wfsmain1.aspx, loaded by a new
		/// browser request, starts at the root.
		/// </summary>
		private void ImageButton5_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// ルートフォルダへ
			Session["VirtualPath"] = "/";
			Response.Redirect("wfsmain1.aspx"); 
		}

		private void ImageButton2_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// ファイルを送る
			Server.Transfer("upload2.aspx"); 
		}
	}
}
