/*
 * Resolves the virtual paths the pages pass around into physical file paths, and also offers host
 * lookup and log writing. Pages call CheckTarget on the query target, then CreateNewVirtualPath to
 * apply it to Session["VirtualPath"], then FullPath to join the result onto the root folder. The
 * overloads that take arguments work only on those arguments. The parameterless ones read and
 * update the fields set by the three-argument constructor.
 */
using System;

namespace WFS{

//**********************************************************
	/// <summary>
	/// path の概要の説明です。
	/// </summary>
	public class path1{
		private string RootPath;
		private string VirtualPath;
		private string Target;



//****************************コンストラクタ	***************
		/// <summary>
		/// インスタンスを生成
		/// </summary>
		public path1(){
		}



		public path1(string rootpath, string virtualpath , string target){
			RootPath = rootpath;
			VirtualPath = virtualpath;
			Target = target;
		}
//****************************コンストラクタ	***************



//****************************target	起動引数の不正チェック***************
		/// <summary>
		/// GETで渡されたターゲット値のチェック
		/// </summary>
		public string CheckTarget(){
			if (Target == null){
				Target = "";
			}

			// Any target containing ".." other than exactly "..", such as "../x" or "a..b",
			// becomes empty. A lone ".." is kept so the user can go up one level.
			if(Target != ".." && Target.IndexOf("..") >= 0){
				Target = "";
			}

			return Target;
		}


		/// <summary>
		/// The parameter hides the Target field, so this overload neither reads nor changes
		/// instance state.
		/// </summary>
		public string CheckTarget(string Target){
			if (Target == null){
				Target = "";
			}

			if(Target != ".." && Target.IndexOf("..") >= 0){
				Target = "";
			}

			return Target;
		}
//****************************target	起動引数の不正チェック***************



//***************************Virtual→Root FullPath
		/// <summary>
		/// フルパスを生成
		/// </summary>
		/// <param name="RootPath">ルートフォルダー</param>
		/// <param name="VirtualPath">仮想フォルダ</param>
		public string FullPath(string RootPath , string VirtualPath){

			//もしトップページにいたら
			if ( VirtualPath == "/" ){
				VirtualPath="";
			}else{ //そうでなければ\に置換して、先頭の区切り文字を取り除く
				// Turns "/a/b" into "a\b" on Windows. RootPath must end with a separator, as
				// Global sets it, for the join to form a valid path.
				VirtualPath = VirtualPath.Replace('/' , System.IO.Path.DirectorySeparatorChar).Substring(1);
			}


			//フルパス生成（半角スペース含む）
			string FullPath = RootPath + VirtualPath;
			return FullPath;
		}
//***************************Virtual→Root FullPath


//***************************新しい仮想パスを計算する
		public string CreateNewVirtualPath(){
			if ( VirtualPath == "/" ){
				if ( Target == ".." ){
					Target = "";
					VirtualPath = "/";
				}else{
					VirtualPath = "/";
				}
			}else if ( Target == ".." ){
				Target = "";
				VirtualPath = VirtualPath.Substring(0 , VirtualPath.LastIndexOf( "/" ));
				if ( VirtualPath == "" ){
					VirtualPath = "/";
				}
			}else if ( Target == "" ){
				Target = "";
			}else{
				Target = "/" + Target;
			}

			return VirtualPath + Target;
		}
//***************************新しい仮想パスを計算する


//***************************新しい仮想パスを計算する
		public string CreateNewVirtualPath(string VirtualPath , string Target){
			if ( VirtualPath == "/" ){

				// At the top level, ".." stays at "/", and any other target is appended without an
				// extra slash: "/" + "docs" is "/docs".
				if ( Target == ".." ){
					Target = "";
					VirtualPath = "/";

				}else{
					VirtualPath = "/";

				}

			}else if ( Target == ".." ){
				Target = "";
				// Drops the last segment: "/a/b" becomes "/a", and "/a" becomes "", which is then
				// reset to "/".
				VirtualPath = VirtualPath.Substring(0 , VirtualPath.LastIndexOf( "/" ));

				if ( VirtualPath == "" ){
					VirtualPath = "/";
				}

			}else if ( Target == "" ){
				Target = "";

			}else{
				// Below the top level, a non-empty target is joined with a slash: "/a" and "b"
				// give "/a/b". An empty target leaves the path unchanged.
				Target = "/" + Target;
			}

			return VirtualPath + Target;
		}
//***************************新しい仮想パスを計算する



		/// <summary>
		/// 接続者のホスト名を得る。逆引きできないアドレスは、そのアドレスをホスト名にする
		/// </summary>
		public System.Net.IPHostEntry GetHostByAddress(string address){
			try{
				return System.Net.Dns.GetHostByAddress(address);
			}catch{
				// When the lookup throws, returns an entry whose HostName is the address text
				// itself.
				System.Net.IPHostEntry entry = new System.Net.IPHostEntry();
				entry.HostName = address;
				return entry;
			}
		}



		public void RecLog(string savepath , string str){
			//注意1.ログフォルダのWindowsアクセス権限をUSERから読み書きフルコンＴロールにしておく

			try{	//エラー検出
				//引数：１読み込みファイルの場所、名前、２追記するか否かを指定、３使用文字コード
				System.IO.StreamWriter sw = new System.IO.StreamWriter(savepath,true,System.Text.Encoding.Default);
				sw.WriteLine(str);				// テキストを書き込む
				sw.Close();

			}catch{
			}
		}
	}
}
