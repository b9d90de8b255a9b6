/*
 * Shows a details page for one file under the shared root and sends it to the client either as it
 * is or zipped, throttled to the session's byte rate. Page_Load resolves the file from
 * Application["RootPath"], Session["VirtualPath"] and the target query value through path1. It
 * hides the compressed-download button when the zip DLLs are missing or the file is already an
 * archive. On first display it fills TextBox2 with size, attributes and times. Because Load runs
 * before postback click events, the click handlers reuse the RootPath, VirtualPath and PathCS
 * fields it sets, while Session["VirtualPath"] itself is left unchanged.
 */
namespace WFS
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.IO;
	using System.Threading;

	/// <summary>
	///		ArcDownload の概要の説明です
	/// </summary>
	public class ArcDownload1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.ImageButton ImageButton1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		private string RootPath;
		private string Target;
		private string VirtualPath;
		private string Type;
		private path1 PathCS;
		protected System.Web.UI.WebControls.ImageButton ImageButton2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.ImageButton ImageButton3;

		private void Page_Load(object sender, System.EventArgs e)
		{
			RootPath = (string)Application["RootPath"];
			VirtualPath = (string)Session["VirtualPath"];
			Target = Request.QueryString["target"];
			PathCS = new path1(RootPath,VirtualPath,Target);

			//Type=folder or file
			Type = Request.QueryString["type"];

			//ターゲットパスが不正だった場合はカットする
			Target = PathCS.CheckTarget(Target);
			// Path of the file shown: session "/docs" with target "a.txt" gives "/docs/a.txt".
			// Only this page's field changes, not the session value.
			VirtualPath = PathCS.CreateNewVirtualPath(VirtualPath,Target);

			TextBox1.Text= VirtualPath;

			string windir=Environment.GetEnvironmentVariable("windir");	//サーバーのWindowsディレクトリパス
			// Compression needs both DLLs in the Windows system32 folder. If either is missing,
			// the compressed download button is hidden.
			FileInfo file1 = new FileInfo( windir + @"\system32\zip32j.dll" );
			FileInfo file2 = new FileInfo( windir + @"\system32\zip32.dll" );

			if(file1.Exists == false||file2.Exists == false){
				ImageButton3.Visible=false;
			}

			FileInfo info = new FileInfo(	PathCS.FullPath(RootPath,VirtualPath) );
			string ext = info.Extension.ToLower();

			//圧縮ファイルはさらに圧縮できない
			if ( ext == ".zip" || ext == ".lzh" || ext == ".tar" ){
				ImageButton3.Visible=false;
			}


			//ポストバック対策
			if (this.Page.IsPostBack) { return; }


			//リロードでは以下の処理は実施させない
			//ファイル情報をTextBoxに
			long length = info.Length;
			int unit=0;

			// Each step rounds to the nearest unit. 1500 bytes gives (1500+500)/1000 = 2 with unit
			// 1, shown as "2K Byte". 1,234,567 gives 1235, then (1235+500)/1000 = 1 with unit 2,
			// shown as "1M Byte". Exactly 1000 stays in bytes.
			while(length>1000){
				length = (length+500) / 1000;
				unit++;
			}
			string displayLength="";
			switch (unit){
				case 1:displayLength=length + "K Byte";break;
				case 2:displayLength=length + "M Byte";break;
				case 3:displayLength=length + "G Byte";break;
				case 4:displayLength=length + "T Byte";break;
				// For 1000 bytes or fewer, or a size past the T unit, the raw byte count from
				// info.Length is shown instead of the rounded value.
				default:displayLength=System.Convert.ToString(info.Length) + " Byte";break;
			}



			TextBox2.Text = "ファイル名   : " + TextBox1.Text + "\r\n";
			TextBox2.Text = TextBox2.Text + "容  量       : " + displayLength + "\r\n";
			TextBox2.Text = TextBox2.Text + "属  性       : " + info.Attributes + "\r\n";
			TextBox2.Text = TextBox2.Text + "登 録 日 時  : " + info.CreationTime + "\r\n";
			TextBox2.Text = TextBox2.Text + "最終アクセス : " + info.LastAccessTime + "\r\n";
			TextBox2.Text = TextBox2.Text + "最終保存日時 : " + info.LastWriteTime + "\r\n";

			TextBox2.Text = TextBox2.Text + "\r\n";
			TextBox2.Text = TextBox2.Text + "ダウンロードについて\r\n";
			TextBox2.Text = TextBox2.Text + "ダウンロードには通常と圧縮の2種類があります。\r\n\r\n";
			TextBox2.Text = TextBox2.Text + "圧縮ダウンロードはダウンロード前にファイル圧縮作業の時間が必要になります。\r\n";
			TextBox2.Text = TextBox2.Text + "圧縮に要する時間はサーバの利用状況、サーバ性能に依存します。\r\n";
			TextBox2.Text = TextBox2.Text + "他のユーザーが圧縮機能を利用中の場合と、圧縮機能使用不可設定の時には、圧縮ダウンロード機能を利用できません。\r\n";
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
		private void InitializeComponent()
		{    
			this.ImageButton1.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton1_Click);
			this.ImageButton2.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton2_Click);
			this.ImageButton3.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton3_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		//キャンセルボタン
		private void ImageButton1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Cancel goes back to the main page with an empty target, so the current folder stays
			// as it is.
			Server.Transfer("wfsmain1.aspx?target=");
		}


		// 通常ダウンロードボタン
		private void ImageButton2_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			//読込ファイルのFileInfo
			FileInfo sourceFileinfo = new FileInfo(PathCS.FullPath(RootPath,VirtualPath));
			Response.Clear();
			// Output is unbuffered so each chunk reaches the client as soon as it is written,
			// which is what lets the per-second pacing below limit the rate.
			Response.BufferOutput = false;
			Response.AddHeader("content-disposition", "attachment; filename=" + System.Web.HttpUtility.UrlEncode(sourceFileinfo.Name));

			long fileLength = sourceFileinfo.Length;
			// Session["DownSpeed"] holds bytes per second, set at session start, and serves as the
			// chunk size. It is stored as an int and widened to long here.
			long bytesize = (int)Session["DownSpeed"];
			long getsize = bytesize;

			DateTime datetimeMark = DateTime.Now;	//通信制限用--現在の時刻

			// The loop runs fileLength/bytesize + 1 times. A 2500-byte file at 1000 B/s sends
			// 1000, 1000 and 500 bytes at offsets 0, 1000 and 2000. It stops early once the client
			// disconnects.
			for (long index = 0; index <= fileLength/bytesize && Response.IsClientConnected; index++)
			{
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
				// Write errors are swallowed and the loop goes on; after a disconnect,
				// IsClientConnected ends it.
				try{	//最終データ読込中に切断した場合エラー
					Response.WriteFile(sourceFileinfo.FullName, index*bytesize, getsize); // getsize Byte 出力
				}catch{}
			}
			// Ends the response so that no page markup is appended after the file bytes.
			Response.End();
		}

		//圧縮ダウンロード
		private void ImageButton3_Click(object sender, System.Web.UI.ImageClickEventArgs e){

			// Temporary archives are written to a tempzip folder beside the page, which is created
			// on first use.
			if(!System.IO.Directory.Exists(Server.MapPath("./tempzip"))){	//tempzipフォルダがなかったら作る
				System.IO.Directory.CreateDirectory(Server.MapPath("./tempzip"));
			}


			try{
				// Only the name is used, for the download header: it is the source path with its
				// extension replaced, e.g. report.xls becomes report.zip.
				string zipfilename = System.IO.Path.ChangeExtension(PathCS.FullPath(RootPath , VirtualPath), ".zip");	//拡張子置き換えファイル名

				//読込ファイルのFileInfo
				FileInfo fileinfo = new FileInfo(zipfilename);

				// A GUID name keeps concurrent compressed downloads from overwriting each other's
				// archive.
				string zipname = Server.MapPath("./tempzip/") + Guid.NewGuid().ToString() + ".zip";	//tempのファイル名（ダウンロードごとに別の名前）

				ZipUtility.ZipArchive(zipname , PathCS.FullPath(RootPath , VirtualPath));

				//tempZipファイルのFileInfo
				FileInfo sourceFileinfo = new FileInfo(zipname);

				// If no archive file was produced, the user gets a plain message listing the
				// characters not allowed in file names.
				if(sourceFileinfo.Exists){
					Response.Clear();
					Response.BufferOutput = false;
					Response.ContentType = "application/x-zip-compressed";
					// UrlEncode turns spaces into '+', and the Replace restores them in the
					// suggested file name.
					Response.AddHeader("content-disposition", "attachment; filename="+ System.Web.HttpUtility.UrlEncode(fileinfo.Name).Replace("+"," "));

					long fileLength = sourceFileinfo.Length;
					long bytesize = (int)Session["DownSpeed"];
					long getsize = bytesize;

					DateTime datetimeMark = DateTime.Now;	//通信制限用--現在の時刻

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
						Response.WriteFile(sourceFileinfo.FullName, index*bytesize, getsize); // getsize Byte 出力
					}
					// Reached after the loop finishes or the client disconnects; the temporary
					// archive is deleted at that point.
					sourceFileinfo.Delete();	//送り終えたtempファイルは消す
				}else{
					Response.Write("目的のファイルは利用できないファイル名です。<br>管理者へお問い合わせください。<br>");
					Response.Write("使用禁止文字<br>\\/:*?\"<>+");
				}
				Response.End();
			}catch(ApplicationException x){
				TextBox2.Text = x.Message;	//ダウンロード違反の場合はエラーメッセージをだす
			}
		}
	}
}
