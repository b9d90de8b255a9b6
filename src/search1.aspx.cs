/*
 * Sends the search text to searchmain1.aspx as a URL-encoded target value, either from the button
 * or when the text box reports a change on postback. Server.Transfer ends the current request, so
 * if both events fire in one postback, only the change handler runs, since it is raised first.
 */
namespace WFS{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		search の概要の説明です
	/// </summary>
	public class search1 : System.Web.UI.Page{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.TextBox TextBox1;

		private void Page_Load(object sender, System.EventArgs e){
		}

		#region Web フォーム デザイナで生成されたコード
		override protected void OnInit(EventArgs e){
			//
			// CODEGEN: この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		デザイナ サポートに必要なメソッドです。このメソッドの内容を
		///		コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent(){    
			this.TextBox1.TextChanged += new System.EventHandler(this.TextBox1_Change);
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//クリックされた時の処理
		private void Button1_Click(object sender, System.EventArgs e){
			// UrlEncode stops characters such as '&' or '=' in the search text from splitting the
			// query string.
			Server.Transfer("searchmain1.aspx?target="+ HttpUtility.UrlEncode(TextBox1.Text));
		}

		//Enterが押された時の処理
		private void TextBox1_Change(object sender, System.EventArgs e){
			Server.Transfer("searchmain1.aspx?target="+ HttpUtility.UrlEncode(TextBox1.Text));
		}
	}
}
