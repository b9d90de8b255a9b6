/*
 * Records each visit to the entry page as one line in a monthly log under log/, with the client
 * IP, the reverse-resolved host name and the user agent.
 */
namespace WFS {
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Net;			//IP->ホスト取得
	using System.Diagnostics;	//ログ
	using System.IO;			//ログ

	/// <summary>
	///		index1 の概要の説明です
	/// </summary>
	public class index1 : System.Web.UI.Page {
		private path1 PathCS;
		private void Page_Load(object sender, System.EventArgs e) {
			PathCS = new path1();

			//接続者の情報取得
			IPHostEntry	result   = PathCS.GetHostByAddress(Request.UserHostAddress);
			DateTime dt = System.DateTime.Now;

			//ログファイル名生成
			string logFileName, data;
			// Invariant culture keeps the yyyyMM file name independent of the server culture's
			// calendar.
			logFileName = dt.ToString("yyyyMM", System.Globalization.CultureInfo.InvariantCulture);	//yyyymmフォーマット

			//データ生成
			data = ":Login :IP " + Request.UserHostAddress + " :UserHost " + result.HostName + " :UserAgent " + Request.UserAgent;

			//ログ出力
			PathCS.RecLog(Server.MapPath("./log/") + logFileName + ".log",":"+dt.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture)+" "+ dt.TimeOfDay.ToString().Substring(0,8) + " " + data);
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
