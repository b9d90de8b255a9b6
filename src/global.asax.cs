/*
 * Sets up application and session state from the wfs.cfg settings file, checks the license key
 * file and counts active sessions. Application_Start runs KeyCheck, then writes a default wfs.cfg
 * if none exists. It then publishes the banner, background, webmaster, uploader and skin lines,
 * and builds Application["RootPath"] with the trailing separator that path1.FullPath relies on.
 * Session_Start rereads wfs.cfg for each session to set the download speed, root URL, font and
 * starting virtual path "/", and Session_End reverses the connection count. Both start handlers
 * hold Application.Lock while they update shared values.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.IO;

using System.Security.Cryptography;
using System.Text;

namespace WFS{
	/// <summary>
	/// Global の概要の説明です。
	/// </summary>
	public class Global : System.Web.HttpApplication{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Global(){
			InitializeComponent();
		}

		protected void Application_Start(Object sender, EventArgs e){

			//以下の処理を行っている間、他のアプリケーションがContext.Applicationにアクセスして、値を変更できないようにロック
			Application.Lock();


			//ライセンスキーの確認
			KeyCheck();

			//初回起動時の設定保存
			if (!System.IO.File.Exists(Server.MapPath("./") + "wfs.cfg")){

				// Default settings, one per line, read back by index: [1] skin file, [2] root
				// folder name, [3] background, [4] banner, [5] webmaster, [6] download bytes per
				// second, [7] font size, [8] uploader page.
				string zerocode="test\r\nnormal.txt\r\nTop\r\nempty.gif\r\n\r\n\r\n1000\r\n10pt\r\nupload1.aspx\r\n\r\n\r\n\r\n\r\n\r\n";
				StreamWriter sw=new StreamWriter(Server.MapPath("./")+"wfs.cfg",false);
				sw.Write(zerocode);
				sw.Close();
			}





			//設定ファイル整理
			System.IO.StreamReader sr=new System.IO.StreamReader(Server.MapPath("./")+"wfs.cfg",System.Text.Encoding.Default);
			// Collects lines until ReadLine returns null at end of file. The index lookups below
			// throw if the file has too few lines.
			string read="";
			ArrayList al = new ArrayList();
			while(read!=null){
				read=sr.ReadLine();
				if(read!=null){						//最終行のNUL文字はいれずに引数取り込み
					al.Add(read);
				}
			}
			sr.Close();
		//	[0]='test'						//wfs.cfg起動チェック用ダミーデータ
			Application["Banner"] =al[4];		//最上部バナーファイル名
			Application["BG"] =al[3];			//非圧縮時の背景画像指定
			Application["Webmaster"] = al[5];	//Webmasterメールアドレス
			Application["Uploader"] =al[8];		//マルチアップローダー＆BBSで使用する使用するアップローダー名（他アップローダーの利用は未サポート）


			

			//スキン設定テキスト読込--------------------------------
			sr=new System.IO.StreamReader(Server.MapPath("./skin/")+(string)al[1],System.Text.Encoding.Default);
			read="";
			ArrayList sk=new ArrayList();
			while(read!=null){
				read=sr.ReadLine();
				if(read!=null){						//最終行のNUL文字はいれずに引数取り込み
					sk.Add(read);
				}
			}
			sr.Close();
			Application["Skin"]=sk;






			string rootFolderName=(string)al[2];	//ディレクトリ名
			string absolutePath = Server.MapPath("./"+rootFolderName);		//ベースディレクトリの絶対パス
			//ディレクトリが存在し、親の絶対パスの最終行が"\"じゃない->パスの最終行に"\"を加算
			if(System.IO.Directory.Exists(absolutePath) &&
				(absolutePath.LastIndexOf(System.IO.Path.DirectorySeparatorChar)>0 &&
				absolutePath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) != absolutePath.Length - 1) ){
				absolutePath = absolutePath + System.IO.Path.DirectorySeparatorChar;
			}

			try{
				// A failure to create the folder becomes an ApplicationException that names the
				// folder and asks for access rights.
				if( !System.IO.Directory.Exists(absolutePath) ){System.IO.Directory.CreateDirectory(absolutePath);}
			}catch{
				throw new ApplicationException(rootFolderName + "フォルダを作成できません。アクセス権を設定してください。");
			}


			//ログフォルダ作成
			try{
				if(!System.IO.Directory.Exists(Server.MapPath("./log"))){
					System.IO.Directory.CreateDirectory(Server.MapPath("./log"));
				}
			}catch{
				throw new ApplicationException("/logフォルダを作成できません。アクセス権を設定してください。");
			}


			//ベースパス文字列の末尾チェック
			if(System.IO.Directory.Exists(absolutePath)){
				if(absolutePath.LastIndexOf(System.IO.Path.DirectorySeparatorChar)>0 &&
					absolutePath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) != absolutePath.Length - 1){
					absolutePath = absolutePath + System.IO.Path.DirectorySeparatorChar;
				}
			}else{
				throw new ApplicationException("設定エラー！wfs.cfgファイルを削除してください。");
			}


			// The session count starts at zero. Session_Start and Session_End adjust it under the
			// application lock.
			Application["Connection"] = 0;
			Application["RootPath"] = absolutePath;
			Application.UnLock();
		}


		
		protected void Session_Start(Object sender, EventArgs e){

			try{
				//以下の処理を行っている間、他のアプリケーションがContext.Applicationにアクセスして、値を変更できないようにロック
				Application.Lock();



				//設定ファイル整理
				System.IO.StreamReader sr=new System.IO.StreamReader(Server.MapPath("./")+"wfs.cfg",System.Text.Encoding.Default);
				string read="";
				ArrayList al = new ArrayList();
				while(read!=null){
					read=sr.ReadLine();
					if(read!=null){						//最終行のNUL文字はいれずに引数取り込み
						al.Add(read);
					}
				}
				sr.Close();
				Application["Banner"]=al[4];		//最上部バナーファイル名
				Application["Webmaster"] = al[5];	//Webmasterメールアドレス

				Session["RootURL"] =("./"+al[2]);	//ディレクトリ名
				// Bytes per second, used as the chunk size by the download pages. The switch below
				// only chooses a display label.
				Session["DownSpeed"] = Convert.ToInt32(al[6]);	//ダウンロード速度(Byte/s)


				switch(Convert.ToInt32(al[6])){ 
					case 1000:
						Session["DownSpeedText"] ="速度制限：1KByte/s";
						break;
					case 5000:
						Session["DownSpeedText"] ="速度制限：5KByte/s";
						break;
					case 10000:
						Session["DownSpeedText"] ="速度制限：10KByte/s";
						break;
					case 50000:
						Session["DownSpeedText"] ="速度制限：50KByte/s";
						break;
					case 100000:
						Session["DownSpeedText"] ="速度制限：100KByte/s";
						break;
					case 250000:
						Session["DownSpeedText"] ="速度制限：250KByte/s";
						break;
					case 500000:
						Session["DownSpeedText"] ="速度制限：500KByte/s";
						break;
					case 750000:
						Session["DownSpeedText"] ="速度制限：750KByte/s";
						break;
					case 1000000:
						Session["DownSpeedText"] ="速度制限：1MByte/s";
						break;
					case 2500000:
						Session["DownSpeedText"] ="速度制限：2.5MByte/s";
						break;
					case 5000000:
						Session["DownSpeedText"] ="速度制限：5MByte/s";
						break;
					case 7500000:
						Session["DownSpeedText"] ="速度制限：7.5MKByte/s";
						break;
					case 10000000:
						Session["DownSpeedText"] ="速度制限：10MByte/s";
						break;
					case 25000000:
						Session["DownSpeedText"] ="速度制限：25MByte/s";
						break;
					case 50000000:
						Session["DownSpeedText"] ="速度制限：50MByte/s";
						break;
					// 64000000 gives an empty label, and any value not listed gives "?Byte/s".
					case 64000000:
						Session["DownSpeedText"] ="";
						break;
					default:
						Session["DownSpeedText"] ="?Byte/s";
						break;
				}

				Session["FontSize"] = al[7];	//サイズ指定
				Session["BG"] = al[3];			//背景指定：初期値で使用する


				//ユーザー数追加
				Application["Connection"]=((int) Application["Connection"]) + 1;

				//共通設定
				Session["VirtualPath"] = "/";
				Session["VirtualTreePath"] = "/";
				// Sessions expire after five idle minutes, and that expiry is when Session_End
				// lowers the count.
				Session.Timeout=5;	//セッションタイムアウトを５分に指定


				Application.UnLock();	//ロック解除
			}catch{
				// Any failure here, such as a missing wfs.cfg or a non-numeric speed, is reported
				// as the same configuration error.
				throw new ApplicationException("設定エラー！管理者は設定を確認してください。");

			}
		}

		protected void Application_BeginRequest(Object sender, EventArgs e){
		}

		protected void Application_EndRequest(Object sender, EventArgs e){

		}

		protected void Application_AuthenticateRequest(Object sender, EventArgs e){

		}

		protected void Application_Error(Object sender, EventArgs e){

		} 

		protected void Session_End(Object sender, EventArgs e){
			Application.Lock();


			//ユーザー数減算
			Application["Connection"]=((int) Application["Connection"]) -1;


			Application.UnLock();
		}
		protected void Application_End(Object sender, EventArgs e){
		}

		/// <summary>
		/// Validates password.ke, creating a trial file if it is absent. The first line is the key
		/// text and the second is the code expected from it. On a mismatch the application is
		/// marked "Test version" and refuses to start once the machine has been up more than
		/// 21600000 ms, which is six hours.
		/// </summary>
		private void KeyCheck(){

			//キーが初回起動時にテストキーを生成
			if (!System.IO.File.Exists(Server.MapPath("./") + "password.ke")){
				string zerocode="Test version\r\n3時間制限付き\r\n\r\n\r\n\r\n\r\n";
				StreamWriter sw=new StreamWriter(Server.MapPath("./").ToString()+"password.ke",false);
				sw.Write(zerocode);
				sw.Close();
			}

			//キーを読み込み
			System.IO.StreamReader sr=new System.IO.StreamReader(Server.MapPath("./") + "password.ke",System.Text.Encoding.Default);
			string read="";
			ArrayList al = new ArrayList();
			while(read!=null){
				read=sr.ReadLine();
				if(read!=null){						//最終行のNUL文字はいれずに引数取り込み
					al.Add(read);
				}
			}
			sr.Close();

			int len;	//文字キーの長さ取得用
			string test	= "web file server";	//生成済みサンプル文字列
			string key1 = (string)al[0];		//キーの文字データ
			string key2 = (string)al[1];		//キーの暗号データ

			Application["test"]=key1;


			//キー文字を指定文字長に形成
			if(key1.Length > test.Length){
				key1 = key1.Substring(0, test.Length);	//指定文字数で切り替える
			}


			char[] ch;
			char[] te;

			//バッフアに暗号キーをセット
			len = (int)test.Length;
			// "@".PadRight(len,'@') yields 15 '@' characters. A shorter key is therefore padded
			// with '@', and both arrays have at least 15 entries.
			ch = (key1	+ "@".PadRight(len, '@')).ToCharArray();	//暗号キーの文字数合わせ
			te = (test	+ "@".PadRight(len, '@')).ToCharArray();	//正規暗号文字数


			//暗号キー生成計算
			long tes=0;
			for (int i=0; len>i; i++){
				// The first part of the code is the sum of the character XORs over the 15
				// positions.
				tes = tes  + Convert.ToInt64(ch[i]^te[i]);
			}


			//暗号キー文字数生成計算
			string remote="";
			for (int i=0; len>i; i++){
				// Operator precedence makes this ch[i] ^ (te[i] + i). Each result is appended as
				// decimal digits.
				remote=remote+Convert.ToString(ch[i]^te[i]+i);	//キーの文字数
			}


			// The code is the numeric sum followed by the digit string. The second line of
			// password.ke must match it exactly.
			string connect = tes + remote;			//本体暗号キー＋暗号キーの文字数

			//暗号文字が正規でない
			if(key2 != connect){
				Application["test"]="Test version";

				//６時間越えたら稼動できない
				if(Environment.TickCount>21600000) throw new ApplicationException("試用版は、システム起動後6時間以内の利用に限ります。引き続き試用する時はシステムを再起動してください。ライセンスキーを購入し登録頂くと時間制限が解除されます。") ; 
			}
		}

		#region Web フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent(){    
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
