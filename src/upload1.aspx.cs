/*
 * Single-file upload page: it saves the posted file into the directory reached from the session's
 * virtual path and the target query value, reports the file's size and the client's address, and
 * writes a log line. Page_Load builds PathCS and the combined VirtualPath on every request.
 * ASP.NET raises Load before postback events, so Button1_Click sees that combined path and appends
 * the file name to it. IsUnderRoot checks the final location before anything is written.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Net;

namespace WFS
{
	public class upload1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.HtmlControls.HtmlInputFile File1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		private path1 PathCS;
		private string RootPath;
		private string Target;
		private string VirtualPath;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			RootPath = (string)Application["RootPath"];
			VirtualPath = (string)Session["VirtualPath"];
			Target = Request.QueryString["target"];
			PathCS = new path1(RootPath, VirtualPath, Target);
			// From here on VirtualPath holds the session path joined with the target; the session
			// value itself is not changed.
			VirtualPath = PathCS.CreateNewVirtualPath(VirtualPath, Target);

			// The host lookup runs on every request, and its HostName appears in both the status
			// text and the upload log line.
			IPHostEntry iphe = PathCS.GetHostByAddress(Request.UserHostAddress);

			TextBox1.Text = VirtualPath;
			if(this.Page.IsPostBack)
			{
				TextBox2.Text = "User IP : " + Request.UserHostAddress + "\n\rUser host : " + iphe.HostName + "\n\rUser Agent : " + Request.UserAgent + "\n\r";
			}
			else
			{
				TextBox2.Text = "User IP : " + Request.UserHostAddress + "\n\rUser host : " + iphe.HostName + "\n\rUser Agent : " + Request.UserAgent + "\n\r";
			}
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			// File1 がファイルを含んでいるときだけ保存操作を行います。
			// ファイルを含んでいない場合はスキップします。
			if ((File1.PostedFile != null) && (File1.PostedFile.ContentLength > 0))
			{
				// ファイルを保存。
				string fn = System.IO.Path.GetFileName(File1.PostedFile.FileName);
				// GetFileName on the line above drops any client-side directory part, so only the
				// bare name is joined to the path.
				VirtualPath = PathCS.CreateNewVirtualPath(VirtualPath, fn);
				string SaveLocation = PathCS.FullPath(RootPath, VirtualPath);
				try
				{
					// A rejected location goes to the same catch as a failed save, so the user
					// sees "Error: Access to the path is denied." and nothing is saved or logged.
					if(!IsUnderRoot(SaveLocation))
					{
						throw new UnauthorizedAccessException("Access to the path is denied.");
					}
					File1.PostedFile.SaveAs(SaveLocation);

					// ファイルサイズの単位を調整する
					long size = File1.PostedFile.ContentLength;
					int index = 0;
					string strSize;
					// Same rounding rule as the size display elsewhere. For example, 999,999 bytes
					// becomes (999,999+500)/1000 = 1000; that is not above 1000, so the loop stops
					// and the text is "1000 K Byte".
					while( size > 1000){
						size = ( size + 500 ) / 1000;
						index++;
					}

					switch(index){
						case 1:
							strSize = size + " K Byte";
							break;
						case 2:
							strSize = size + " M Byte";
							break;
						case 3:
							strSize = size + " G Byte";
							break;
						case 4:
							strSize = size + " T Byte";
							break;
						default:
							strSize = Convert.ToString(File1.PostedFile.ContentLength) + " Byte";
							break;
					}				

					TextBox2.Text = "アップロード完了。\r\n" + fn + " (　" + strSize + "　) がアップロードされました\r\nメインウィンドウの「最新の情報に更新」ボタンまたは、「閉じる」ボタンをクリックして、アップロードしたファイルを確認してください。\r\n";
					IPHostEntry iphe = PathCS.GetHostByAddress(Request.UserHostAddress);
					DateTime Dt_Now = DateTime.Now;
					// The log file is named by year and month, so there is one file per month
					// under ./log/.
					string nowDateString = Dt_Now.ToString("yyyyMM", System.Globalization.CultureInfo.InvariantCulture);
					// The TimeOfDay text begins with hh:mm:ss, so its first eight characters give
					// the time without fractional seconds.
					PathCS.RecLog(Server.MapPath("./log/") + nowDateString + ".log" , ":" + Dt_Now.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture) + " " + Dt_Now.TimeOfDay.ToString().Substring(0,8) + " :UP :IP " + Request.UserHostAddress + " :UserHost " + iphe.HostName + " :" + PathCS.FullPath(RootPath, VirtualPath));
				}
				catch(Exception exc)
				{
					Response.Write("Error: " + exc.Message);
				}
			}
			else
			{
				// The hint is placed before the client details that Page_Load already wrote.
				TextBox2.Text = "参照ボタンをクリックして、アップロードするファイルを選んでください。\n\r" + TextBox2.Text;
			}
		}

		private bool IsUnderRoot(string location)
		{
			// Appending a separator to the root keeps a sibling such as the root name plus extra
			// characters from passing the prefix test. The comparison ignores case, and the path
			// must be strictly longer than the root, so the root itself is rejected.
			string root = Path.GetFullPath(RootPath);
			if(!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				root += Path.DirectorySeparatorChar;
			}
			string full = Path.GetFullPath(location);
			return full.Length > root.Length && string.Compare(full, 0, root, 0, root.Length, true) == 0;
		}
	
	}
}
