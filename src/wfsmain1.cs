/*
 * Builds the folder listing page for the virtual path kept in the session, moving it according to
 * the target query value. Page_Load copies skin settings into the session, prunes old files from
 * the tempzip folder, works out the new virtual path, and falls back to the root when that
 * directory does not exist. CreateDataList then fills three tables. dt1 collects folder rows, dt2
 * stages the header, parent-link and file rows, and dt3 receives all of them in display order
 * before ViewFile binds it to DataGrid1. The conid field numbers the folder and file rows so that
 * link, menu and icon ids line up.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

namespace WFS
{
	/// <summary>
	/// wfsmain1 の概要の説明です。
	/// </summary>
	public class wfsmain1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;

		private string				RootPath;
		private string				Target;
		private string				VirtualPath;

		private ArrayList			Skin;

		private path1				PathCS;

		protected System.Web.UI.WebControls.ImageButton ImageButton1;
		protected System.Web.UI.WebControls.Image	Image1;
		protected System.Web.UI.WebControls.DataGrid DataGrid1;

		/// <summary>
		/// Running row number, reset on each load. Each folder or file row uses it as its link id,
		/// as its menu link id with an m suffix, and as its icon id with an i prefix. It advances
		/// only after a row has been added.
		/// </summary>
		private int					conid;

		private System.Data.DataSet	ds;
		/// <summary>
		/// dt1 holds folder rows and dt2 is a staging table that is emptied after each batch is
		/// copied out. dt3 is the combined table bound to the grid, and dc holds dt1's primary key
		/// column.
		/// </summary>
		private System.Data.DataTable	dt1,dt2,dt3;
		private System.Data.DataColumn[]	dc;	

		private void Page_Load(object sender, System.EventArgs e)
		{

			conid = 0;
			//Skin情報読み込み
			this.Skin		= (ArrayList)Application["Skin"];

			// Skin entries 1 to 9 are copied into Skin1 through Skin9 and entry 0 is not copied,
			// so the Application list needs at least ten entries or these lines throw.
			Session["Skin1"]= this.Skin[1];
			Session["Skin2"]= this.Skin[2];
			Session["Skin3"]= this.Skin[3];
			Session["Skin4"]= this.Skin[4];
			Session["Skin5"]= this.Skin[5];
			Session["Skin6"]= this.Skin[6];
			Session["Skin7"]= this.Skin[7];
			Session["Skin8"]= this.Skin[8];
			Session["Skin9"]= this.Skin[9];
			Session["Banner"]= Application["Banner"];

			// Without a pending copy the paste image is hidden, but its tooltip is still set from
			// Session["Paste"].
			if( Session["CopyPath"]==null )
				Image1.Visible = false;

			Image1.ToolTip = (string)Session["Paste"] + "の貼付け準備完了";

			this.PathCS		= new path1();		//path1クラスインスタンスの作成

			try{
				// Files in tempzip are deleted once they are more than seven hours old, so one
				// created at 09:00 goes on the first load after 16:00. Any error, including a
				// missing folder, is swallowed so the listing still loads.
				DirectoryInfo tempZipFolder	= new DirectoryInfo(Server.MapPath("./tempzip") );
				FileInfo[] myFile				= tempZipFolder.GetFiles();

				for(int i=0;i<myFile.Length;i++){
					if(myFile[i].CreationTime.AddHours(7) < DateTime.Now){
						myFile[i].Delete();
						File.Delete(myFile[i].FullName);
					}
				}
			}catch{}

			//アプリケーション変数からルートパスを読み込む
			this.RootPath		= (string)Application["RootPath"];

			//セッション変数から仮想パスの情報を得る
			this.VirtualPath	= (string)Session["VirtualPath"];

			//確認用仮想パスの情報を格納し、チェックにかける
			if( this.VirtualPath=="" )
				this.VirtualPath = "/";


			//ターゲットを得て文法エラーのチェックを行う
			this.Target			= Request.QueryString["target"];
			// The checked target decides the move. A value containing a slash replaces the virtual
			// path outright and clears the target; any other value is combined by path1 with the
			// session's current virtual path.
			this.Target			= this.PathCS.CheckTarget(this.Target);

			//ターゲットが ふつうのフォルダ名か仮想パスの場合はそのパスに飛ばす
			if( this.Target.IndexOf("/")>=0 ){
				this.VirtualPath	= this.Target;
				this.Target			= "";
			}else{
				//セッションに記録されている仮想パスとターゲットファイルから新たな仮想パスを生成する
				this.VirtualPath	= this.PathCS.CreateNewVirtualPath(this.VirtualPath,this.Target);
			}

			// A path that does not map to an existing directory is reported in TextBox1 and the
			// listing falls back to the root. The virtual path is reset to "/" so the value saved
			// in the session and the parent-link check both see the root.
			if( Directory.Exists(PathCS.FullPath(RootPath,VirtualPath)) ){
				CreateDataList(PathCS.FullPath(RootPath,VirtualPath));
				TextBox1.Text = this.VirtualPath;
			}else{
				TextBox1.Text = this.VirtualPath + " は見つかりませんでした。";
				this.VirtualPath = "/";
				CreateDataList(RootPath);
			}
	
			//新たに生成したパスをセッション変数に格納する
			Session["VirtualPath"]	= VirtualPath;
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Builds the grid source for directory str in a fixed order. The header row goes into dt3
		/// first, then ViewFolder appends the parent link and the sorted folders, and ViewFile
		/// appends the sorted files and binds the grid.
		/// </summary>
		private void CreateDataList(string str){

			ds = new DataSet("FileList");

			dc = new DataColumn[1];

			dt1 = ds.Tables.Add("FolderListTable");
				dc[0] = dt1.Columns.Add("Menu", System.Type.GetType("System.String"));
			// Clone gives dt2 and dt3 this same primary key, so Menu values must differ within
			// each table; the conid embedded in each menu link keeps folder and file rows
			// distinct.
			dt1.PrimaryKey = dc;
			dt1.Columns.Add("Name", System.Type.GetType("System.String"));
			dt1.Columns.Add("RealName", System.Type.GetType("System.String"));
			dt1.Columns.Add("Size", System.Type.GetType("System.String"));
			dt1.Columns.Add("RealSize", System.Type.GetType("System.Int64"));
			dt1.Columns.Add("Date", System.Type.GetType("System.String"));
			dt1.Columns.Add("RealDate", System.Type.GetType("System.DateTime"));

			dt2 = dt1.Clone();
			dt3 = dt1.Clone();

			//ヘッダーカラム用データセット
			DataRowCollection rows = dt2.Rows;
			// Header row whose links reload the page with sorykey set to a DataView sort
			// expression such as "RealName DESC". Sorting uses the Real columns, which hold the
			// raw name, byte count and time rather than the formatted HTML.
			rows.Add(new object[]{
									 "<FONT style=\"FONT-SIZE: " + (string)Session["FontSize"] + "\"><a href=\"./wfsmain1.aspx?sorykey=\">□</a></font>"
									,"<FONT style=\"FONT-SIZE: " + (string)Session["FontSize"] + "\">Name <a href=\"./wfsmain1.aspx?sorykey=RealName ASC \">△</a><a href=\"./wfsmain1.aspx?sorykey=RealName DESC \">▼</a></font>"
									,""
									,"<FONT style=\"FONT-SIZE: " + (string)Session["FontSize"] + "\">Size <a href=\"./wfsmain1.aspx?sorykey=RealSize ASC \">△</a><a href=\"./wfsmain1.aspx?sorykey=RealSize DESC \">▼</a></font>"
									,0
									,"<FONT style=\"FONT-SIZE: " + (string)Session["FontSize"] + "\">DateTime <a href=\"./wfsmain1.aspx?sorykey=RealDate ASC \">△</a><a href=\"./wfsmain1.aspx?sorykey=RealDate DESC \">▼</a></font>"
								 });

			//dataviewにデータセットを登録
			DataView dv = new DataView(dt2);
			// Staged rows are copied into dt3 and dt2 is cleared, so dt2 can be reused for the
			// parent link and then the file rows.
			foreach(DataRowView dr in dv){
				dt3.ImportRow(dr.Row);
			}
			dt2.Clear();

			ViewFolder(str);
			ViewFile(str);
		}

		/// <summary>
		/// Appends the parent link (except at the root) and one row per readable subfolder to dt3,
		/// sorted by sorykey. Returns "" on success and "error" if the directory cannot be listed;
		/// CreateDataList does not read this value.
		/// </summary>
		private string ViewFolder(string str){
			//ディレクトリの内容を表示する
			try{
				//指定したパスのDirectoryInfoオブジェクトを作成
				DirectoryInfo toppath = new DirectoryInfo( str );
				//指定したディレクトリの下にある全てのDirectoryInfo配列を取得
				DirectoryInfo[] dirs = toppath.GetDirectories();

				if( VirtualPath!="/" ){
					//親フォルダーへのリンク行を追加する
					DataRowCollection rows;

					rows = dt2.Rows;
					rows.Add(new object[]{
											 ""
											,"<a href=\"wfsmain1.aspx?target=..\" onMouseover=\"status='親フォルダー';this.style.background='#bbbbbb';return true\" onmouseout=\"this.style.background='';status=''\"><img src=\"img/folder_up16.gif\" width=16 height=16><FONT style=\"FONT-SIZE: " + (string)Session["FontSize"] + "\">親フォルダー</font></a>"
											,""
											,""
											,0
											,""
									 });


					DataView dvUp = new DataView(dt2);
					foreach(DataRowView dr in dvUp){
						dt3.ImportRow(dr.Row);
					}
					dt2.Clear();
				}


				// Each folder has its own try, so one unreadable folder is skipped without
				// stopping the rest, and conid does not advance for it.
				foreach(DirectoryInfo dir in dirs){
					try{															//フォルダに権限が無い場合は無視

					DateTime dt = DateTime.Now;

					string newMes = "";

					// A folder is marked new when any file directly inside it was written within
					// the last seven days. The loop stops at the first such file, and subfolders
					// are not examined.
					foreach( FileInfo files in dir.GetFiles() ){

						if( DateTime.Compare(files.LastWriteTime,dt.AddDays(-7))>0 ){
							newMes = "<img src=\"img/new.gif\" border=0 width=16 heigth=16>";
							break;
						}

					}


					// Folder rows go to dt1 rather than dt2 so they are sorted separately and
					// always precede the files. RealSize is 0 for every folder, so a size sort
					// does not order folders among themselves.
					DataRowCollection rows = dt1.Rows;
						rows.Add(new object[]{
												 "<a href=\"wfsmenu1.aspx?type=folder&target=" + HttpUtility.UrlEncode(dir.Name) + "\" id=\"" + conid + "m\"><img src=\"img/foldermenu.gif\" border=0></a>"
												,"<a href=\"wfsmain1.aspx?target=" + HttpUtility.UrlEncode(dir.Name) + "\" ftype=\"folder\" id=\"" + conid + "\" data=\"" + HttpUtility.HtmlEncode(dir.Name) + "\" onMouseover=\"status='" + wfstree1.EncodeStatusText(dir.Name) + "';this.style.background='#bbbbbb';return true\" onmouseout=\"this.style.background='';status=''\" style=\"FONT-SIZE: " + (string)Session["FontSize"] + "\"><img src=\"img/folder16.gif\" id=\"i" + conid.ToString() + "\">" + HttpUtility.HtmlEncode(dir.Name) + "</a>" + newMes
												,dir.Name
												,"<FONT style=\"FONT-SIZE: " + (string)Session["FontSize"] + "\">&nbsp;</font>"
												,0
												,"<FONT style=\"FONT-SIZE: " + (string)Session["FontSize"] + "\">" + dir.LastWriteTime + "</font>"
												,dir.LastWriteTime
										 });

					conid++;
				}catch{}
				}

				DataView dv = new DataView(dt1);
				// The sorykey query value is used as the sort expression exactly as given; an
				// empty key applies no sort.
				dv.Sort = Request.QueryString["sorykey"];

				foreach(DataRowView dr in dv){
					dt3.ImportRow(dr.Row);
				}


				return "";
			}catch(Exception){
				return "error";
			}
		}

		/// <summary>
		/// Adds one row per file in str to dt2, sorts them by sorykey into dt3 after the folder
		/// rows, then binds dt3 to DataGrid1. Binding happens only here, so ViewFile must run last,
		/// and an exception before binding leaves the grid unbound.
		/// </summary>
		private string ViewFile(string str){
			//ディレクトリの内容を表示する
			try{

				//指定したパスのDirectoryInfoオブジェクトを作成
				DirectoryInfo toppath = new DirectoryInfo( str );
				//指定したディレクトリの下にある全てのFileInfo配列を取得
				FileInfo[] files = toppath.GetFiles();

				DateTime dt = DateTime.Now;
				string newMes;

				// Each file has its own try, so a file that fails is left out and conid does not
				// advance for it.
				for(int i=0;i<files.Length;i++){
						try{															/* 無視 */

						newMes = "";
						if( DateTime.Compare(files[i].LastWriteTime,dt.AddDays(-7))>0 ){
							newMes = "<img src=\"img/new.gif\" border=0 width=16 heigth=16>";
						}


						//バイト型で得られたデータを見やすく formatting を行う
						int Order	= 0;
						long Longer = files[i].Length;
						string strOut;

						// The size is divided by 1000 with rounding until it is 1000 or less,
						// counting the steps in Order. For example, 1,500,000 bytes becomes 1500
						// and then (1500+500)/1000 = 2 at Order 2, shown as 2MB; 1000 bytes or
						// fewer stays at Order 0.
						while(Longer>1000){
							Longer = (Longer + 500) / 1000;
							Order++;
						}

						switch(Order){
							case 1:
								strOut = Longer + "KB";
								break;
							case 2:
								strOut = Longer + "MB";
								break;
							case 3:
								strOut = Longer + "GB";
								break;
							case 4:
								strOut = Longer + "TB";
								break;
							// Order 0, and any Order above 4, prints the exact byte count instead.
							default:
								strOut = Convert.ToString(files[i].Length) + " B" ;
								break;
						}

						DataRowCollection rows = dt2.Rows;
						// ResponseIcon is called while building this row, before conid advances,
						// so its icon id matches the row's link id.
						rows.Add(new object[]{
												 "<a href=\"wfsmenu1.aspx?type=file&target=" + HttpUtility.UrlEncode(files[i].Name) + "\" id=" + conid + "m><img src=\"img/filemenu.gif\" border=0></a>"
												,"<a id=" + conid + " ftype=\"file\" data=\"" + HttpUtility.HtmlEncode(files[i].Name) + "\" href=\"download1.aspx?target=" + HttpUtility.UrlEncode(files[i].Name) + "\" onMouseover=\"status='" + wfstree1.EncodeStatusText(files[i].Name) + "';this.style.background='#bbbbbb';return true\" onmouseout=\"this.style.background='';status=''\" style=\"FONT-SIZE: " + (string)Session["FontSize"] + "\">" + ResponseIcon(files[i].Extension) + HttpUtility.HtmlEncode(files[i].Name) + "</a>" + newMes
												,files[i].Name
												,"<FONT style=\"FONT-SIZE: " + (string)Session["FontSize"] + "\">" + strOut + "</font>"
												,files[i].Length
												,"<FONT style=\"FONT-SIZE: " + (string)Session["FontSize"] + "\">" + files[i].LastWriteTime + "</font>"
												,files[i].LastWriteTime
										 });

						conid++;
						}catch{}


				}

				// dt2 holds only file rows at this point, because the header and parent rows were
				// moved out and cleared earlier.
				DataView dv = new DataView(dt2);
				dv.Sort = Request.QueryString["sorykey"];

				foreach(DataRowView dr in dv){
					dt3.ImportRow(dr.Row);
				}



				DataGrid1.DataSource = dt3;
				DataGrid1.DataBind();


				return "";
			}catch(Exception){
				return "error";
			}
		}


		/// <summary>
		/// Returns an icon img tag for a file extension, dot included, compared in lower case.
		/// Extensions not listed, including an empty one, get the generic icon. The id uses the
		/// current conid, so this must be called before conid is advanced.
		/// </summary>
		private string ResponseIcon(string str){
			string result	=	"";

			//レスポンスが必要な拡張子へのレスポンス
			switch( str.ToLower() ){
				case	".asa":
				case	".asax":
					result	=	"<img id=\"i" + conid.ToString() + "\" src=\"img/asa.gif\" border=0>";
					break;
				case	".asp":
				case	".aspx":
					result	=	"<img id=\"i" + conid.ToString() + "\" src=\"img/asp.gif\" border=0>";
					break;
				case	".avi":
				case	".mpg":
				case	".wmv":
				case	".wma":
					result	=	"<img id=\"i" + conid.ToString() + "\" src=\"img/avi.gif\" border=0>";
					break;
				case	".bmp":
					result	=	"<img id=\"i" + conid.ToString() + "\" src=\"img/bmp.gif\" border=0>";
					break;
				case	".doc":
					result	=	"<img id=\"i" + conid.ToString() + "\" src=\"img/doc.gif\" border=0>";
					break;
				case	".exe":
					result	=	"<img id=\"i" + conid.ToString() + "\" src=\"img/exe.gif\" border=0>";
					break;
				case	".gif":
				case	".png":
					result	=	"<img id=\"i" + conid.ToString() + "\" src=\"img/gif.gif\" border=0>";
					break;
				case	".htm":
				case	".html":
					result	=	"<img id=\"i" + conid.ToString() + "\" src=\"img/htm.gif\" border=0>";
					break;
				case	".jpeg":
				case	".jpg":
					result	=	"<img id=\"i" + conid.ToString() + "\" src=\"img/jpg.gif\" border=0>";
					break;
				case	".lzh":
					result	=	"<img id=\"i" + conid.ToString() + "\" src=\"img/lzh.gif\" border=0>";
					break;
				case	".mdb":
					result	=	"<img id=\"i" + conid.ToString() + "\" src=\"img/mdb.gif\" border=0>";
					break;
				case	".msi":
					result	=	"<img id=\"i" + conid.ToString() + "\" src=\"img/msi.gif\" border=0>";
					break;
				case	".txt":
					result	=	"<img id=\"i" + conid.ToString() + "\" src=\"img/txt.gif\" border=0>";
					break;
				case	".xls":
					result	=	"<img id=\"i" + conid.ToString() + "\" src=\"img/xls.gif\" border=0>";
					break;
				case	".zip":
					result	=	"<img id=\"i" + conid.ToString() + "\" src=\"img/zip16.gif\" border=0>";
					break;
				default:
					result	=	"<img id=\"i" + conid.ToString() + "\" src=\"img/else.gif\" border=0>";
					break;
			}

			return result;
		}

		
	}
}
