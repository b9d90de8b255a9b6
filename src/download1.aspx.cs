/*
 * Streams the requested file as an attachment directly from Page_Load, pacing output to
 * Session["DownSpeed"] bytes per second. The file is resolved the same way as on the other pages,
 * from Application["RootPath"], Session["VirtualPath"] and the target query value. A path that is
 * not an existing file gets a short message instead.
 */
namespace WFS
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.IO;		//FileInfo用

	/// <summary>
	///		download の概要の説明です
	/// </summary>
	public class download1 : System.Web.UI.Page{
		private string RootPath;
		private string Target;
		private string VirtualPath;
		private string Type;
		private path1 PathCS;

		private void Page_Load(object sender, System.EventArgs e){
			RootPath = (string)Application["RootPath"];
			VirtualPath = (string)Session["VirtualPath"];
			Target = Request.QueryString["target"];
			PathCS = new path1(RootPath , VirtualPath , Target);

			Type = Request.QueryString["type"];	//Type=folder or file

			//ターゲットパスが不正だった場合はカットする
			Target = PathCS.CheckTarget(Target);
			VirtualPath = PathCS.CreateNewVirtualPath(VirtualPath , Target);

			//読込ファイルのFileInfo
			FileInfo sourceFileinfo = new FileInfo(PathCS.FullPath(RootPath , VirtualPath));

			//Fileのあるパスを指定しているかどうか
			if(sourceFileinfo.Exists){
				Response.Clear();
				Response.BufferOutput = false;
				Response.AddHeader("content-disposition", "attachment; filename="+ System.Web.HttpUtility.UrlEncode(sourceFileinfo.Name).Replace("+"," "));

				long fileLength = sourceFileinfo.Length;
				long bytesize = (int)Session["DownSpeed"];
				long getsize = bytesize;

				DateTime datetimeMark = DateTime.Now;	//通信制限用--現在の時刻

				// Uses the same pacing as ArcDownload1: one chunk of up to bytesize bytes per
				// second, over fileLength/bytesize + 1 iterations.
				for (long index = 0; index <= fileLength/bytesize && Response.IsClientConnected; index++){
					// 1秒に1回フロックする
					if(datetimeMark.AddSeconds(1) <= DateTime.Now){
						datetimeMark = DateTime.Now;
					}else{
						System.Threading.Thread.Sleep(1000);
						datetimeMark = DateTime.Now;
					}

					if((fileLength - bytesize*index) < bytesize){
						getsize = fileLength - bytesize*index;
					}else{
						getsize = bytesize;
					}
					try{	//最終データ読込中に切断した場合エラー
						Response.WriteFile(sourceFileinfo.FullName, index*bytesize, getsize); // getsize Byte 出力
					}catch{
						break;
					}
				}
			}else{
				Response.Write("目的のファイルは利用できないファイル名です。<br>管理者へお問い合わせください。<br>");
				Response.Write("使用禁止文字<br>\\/:*?\"<>+");
			}

			Response.End();	//これをしないと変なところにリンクしてしまいます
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
		///		デザイナ サポートに必要なメソッドです。このメソッドの内容を
		///		コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent(){    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
