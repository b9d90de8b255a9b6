/*
 * Turns the act and type query values from a context menu into a Session["Command"] string and
 * hands the request on with Server.Transfer. Download goes to ArcDownload1.aspx and every other
 * known act goes to wfsmenu2.aspx. Server.Transfer keeps the same query string, so the receiving
 * page resolves the same target again from Session["VirtualPath"]. An unknown or missing act just
 * renders this page.
 */
namespace WFS
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		context の概要の説明です
	/// </summary>
	public class context1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		private path1 PathCS;
		private string RootPath;
		private string Target;
		private string VirtualPath;
		private string Type;
		private string Act;

		private void Page_Load(object sender, System.EventArgs e)
		{

			RootPath = (string)Application["RootPath"];
			VirtualPath = (string)Session["VirtualPath"];
			Target = Request.QueryString["target"];

			//Type=folder or file
			Type = Request.QueryString["type"];

			//DELETE or CREATE or CUT or COPY or PASTE or NAME
			Act = Request.QueryString["act"];


			PathCS = new path1(RootPath , VirtualPath , Target);

			//ターゲットパスが不正だった場合はカットする
			Target = PathCS.CheckTarget(Target);
			VirtualPath = PathCS.CreateNewVirtualPath(VirtualPath , Target);


			// Matching is case-sensitive; act=Delete&type=file, for example, stores "DeleteFile".
			switch(Act){
				//新規フォルダを作成する
				case "Create":
					Create();
					break;
				case "Delete":
					Delete();
					break;
				case "Cut":
					Cut();
					break;
				case "Copy":
					Copy();
					break;
				case "Paste":
					Paste();
					break;
				case "Name":
					Name();
					break;
				case "Download":
					Download();
					break;
				default:
					//１回目は何もせず画面表示
					break;
			}

		}

		//アクション命令
		private void Create(){

			// Only folders get a command. For any other type, the earlier Session["Command"] value
			// is left as it was.
			if(Type == "folder"){ Session["Command"] = "CreateFolder"; }
			Server.Transfer("wfsmenu2.aspx");
		}


		private void Delete(){

			if(Type == "folder"){
				Session["Command"] = "DeleteFolder";
			}else{
				Session["Command"] = "DeleteFile";
			}
			Server.Transfer("wfsmenu2.aspx");
		}
		private void Cut(){

			if(Type=="folder"){
				Session["Command"] = "CutFolder";
				// Cut and Copy record "folder" or "file" in FFCCFlag so that a later Paste knows
				// which kind of item it is handling.
				Session["FFCCFlag"] = "folder"; //貼り付け時にフォルダかファイルかの判定に使用
			}else{
				Session["Command"] = "CutFile";
				Session["FFCCFlag"] = "file";	//貼り付け時にフォルダかファイルかの判定に使用
			}
			Server.Transfer("wfsmenu2.aspx");
		}
		private void Copy(){

			if(Type=="folder"){
				Session["Command"] = "CopyFolder";
				Session["FFCCFlag"] = "folder"; 	//貼り付け時にフォルダかファイルかの判定に使用
			}else{
				Session["Command"] = "CopyFile";
				Session["FFCCFlag"] = "file";	//貼り付け時にフォルダかファイルかの判定に使用
			}
			Server.Transfer("wfsmenu2.aspx");
		}
		private void Paste(){
			// Paste sets only the command and relies on the FFCCFlag left by an earlier Cut or
			// Copy in the same session.
			Session["Command"] = "Paste";
			Server.Transfer("wfsmenu2.aspx");
		}
		private void Name(){

			if(Type == "folder"){
				Session["Command"] = "NameFolder";
			}else{
				Session["Command"] = "NameFile";
			}
			Server.Transfer("wfsmenu2.aspx");
		}

		private void Download(){
			Session["Command"] = "Download";
			// The transferred page receives the same target and type query values.
			Server.Transfer("ArcDownload1.aspx");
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
