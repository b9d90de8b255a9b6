/*
 * Shows and registers a license for this installation. Page_Load first checks that the first line
 * of wfs.cfg matches Session["Pass"] and stops the response if it does not. It then checks an
 * address and key pair, taken from password.ke on first load or from the two text boxes on
 * postback. It recomputes a key from the address and the fixed text in kT and compares it with the
 * pair's key. Button1_Click repeats the same computation and, on a match, saves the pair back to
 * password.ke.
 */
using System;
using System.IO;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;

namespace WFS
{
	public class wfsmainte3 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Label Label4;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//セッションチェック
			
			StreamReader objIn;
			objIn = new StreamReader(Server.MapPath("./")+"wfs.cfg",Encoding.Default);
			
			string s="";
			ArrayList aryData =new ArrayList();
			while (s!=null)
			{
				s = objIn.ReadLine();
				if (s!=null)
				{
					aryData.Add(s);
				}
			}
			objIn.Close();
			
			// The first line of wfs.cfg must equal Session["Pass"]; on a mismatch the message is
			// written and Response.End stops the page. An empty file leaves aryData with no
			// element 0, so this line throws.
			if ((string)aryData[0]!=(string)Session["Pass"])
			{
				Response.Write("タイムオーバー(認証時間切れ)<br>再度「管理者認証」画面で認証をしてください。<br>");
				Response.End();
			}
			

			///////////////////////////////////////////

			//パスワードファイルの読み込み
			ArrayList aryName =new ArrayList();
			StreamReader objInk;
			string ss;
			//パスワードファイルの読み込み
			if (this.Page.IsPostBack==true)
			{
				aryName.Add(TextBox1.Text);
				aryName.Add(TextBox2.Text);
			}
			else
			{
				objInk = new StreamReader(Server.MapPath("./")+"password.ke",Encoding.Default);
				ss="";
				while (ss!=null)
				{
					ss = objInk.ReadLine();
					if (ss!=null)
					{
						aryName.Add(ss);
					}
				}
				objInk.Close();
			}
			
			
			//キイテキストをキーに 判別文字を作成
			int fX;
			string kT = "web file server";
			string s1=(string)aryName[0];
			string s2=(string)aryName[1];
			string sybetsu=(string)aryName[0];
			
			//変数s1の長さを調整
			if ((s1.Length )>kT.Length)
			{
				s1=s1.Substring(0, kT.Length );
			}

			
			fX = kT.Length ;
			char[] cMemo1 = s1.PadRight(fX,'@').ToCharArray();
			char[]cMemo2=kT.PadRight(fX,'@').ToCharArray();
      
			long leng=0;
			int k;
			// XOR演算
			for(k=0;k<fX ;k++){		
				// leng adds up, over all 15 positions, the XOR of the two character codes at each
				// position.
				leng+=Convert.ToInt64(cMemo1[k]^cMemo2[k]);
			}
				
      
      
			//判定文字を作成
			string key="";
			for(k=0;k<fX ;k++){
				// Because + binds tighter than ^, each position contributes the decimal text of
				// cMemo1[k] XOR (cMemo2[k] + k). The 15 pieces are joined with no separator.
				key+=Convert.ToString(cMemo1[k]^cMemo2[k]+k);
			}

			// The expected key is the XOR sum followed by the digit string. s2 must equal it
			// exactly.
			string tubuyaki=leng.ToString()+key;
      
			// On a match both boxes are locked and the register button is hidden. On a mismatch
			// they stay editable and the trial message is shown.
			if (tubuyaki==s2 )
			{

				TextBox1.Text=sybetsu;
				TextBox1.BackColor=System.Drawing.Color.SlateGray;
				TextBox1.ReadOnly = true;
				TextBox2.Text=s2;
				TextBox2.BackColor=System.Drawing.Color.SlateGray;
				TextBox2.ReadOnly = true;
				Button1.Visible = false;
				Label2.Text = "以下の、メールアドレス・ライセンスキーにて登録されています。";
			}
			else
			{
				
				 
				TextBox1.Text=sybetsu;
				TextBox1.ReadOnly = false;
				TextBox2.Text=s2;
				TextBox2.ReadOnly = false;
				Button1.Visible = true;
				Label2.Text = "（試用版として稼動中）メールアドレス・ライセンスキーが未登録です。";
			}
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
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Builds the expected key again from the typed address, in the same way as Page_Load. On a
		/// match it writes the address, the key and a blank line to password.ke, which is what
		/// Page_Load reads on the next first load.
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e)
		{
	//       パスワード判定準備	
			{
				//パスワードファイルの読み込み
				StreamReader objInk;
				objInk = new StreamReader(Server.MapPath("./")+"password.ke",Encoding.Default);
				string ss="";
				ArrayList aryName =new ArrayList();
				while (ss!=null)
				{
					ss = objInk.ReadLine();
					if (ss!=null)
					{
						aryName.Add(ss);
					}
				}
				objInk.Close();
				
				
				//キイテキストをキーに 判別文字を作成
				int fX;
				string kT = "web file server";
				string s1=TextBox1.Text;
				string s2=TextBox2.Text;
				string sybetsu=TextBox1.Text;
				
				//変数s1の長さを調整
				if ((s1.Length )>kT.Length)
				{
					s1=s1.Substring(0, kT.Length );
				}

				
				fX = kT.Length ;
				char[] cMemo1 = s1.PadRight(fX,'@').ToCharArray();
				char[]cMemo2=kT.PadRight(fX,'@').ToCharArray();
      
				long leng=0;
				int b;
				// XOR演算
				for(b=0;b<fX ;b++){		
					leng+=Convert.ToInt64(cMemo1[b]^cMemo2[b]);
				}
				
      
      
				//判定文字を作成
				string key="";
				for(b=0;b<fX ;b++){
					key+=Convert.ToString(cMemo1[b]^cMemo2[b]+b);
				}
				string tubuyaki=leng.ToString()+key;


				//		パスワード判定
				if (tubuyaki==s2 )
				{

				
					string s;
				//パスワードファイルへ書き込み

					s= TextBox1.Text +"\r\n" + //メールアドレスです。
						TextBox2.Text +"\r\n" + //ライセンスキーです。
						"\r\n";

					try
					{
						StreamWriter objOut;
						// Passing false replaces the file's content instead of appending to it.
						// Any failure while writing lands in the catch below and leaves the boxes
						// editable.
						objOut = new StreamWriter(Server.MapPath("./")+"password.ke", false);
						objOut.Write(s);
						objOut.Close();
						Label2.Text = "登録完了。ライセンスキーの再発行は保障できません。大切に保管してください。システムの再起動をしてください。";
						TextBox1.Text=sybetsu;
						TextBox1.ReadOnly = true;
						TextBox1.BackColor=System.Drawing.Color.SlateGray;
						TextBox2.Text=tubuyaki;
						TextBox2.ReadOnly = true;
						TextBox2.BackColor=System.Drawing.Color.SlateGray;
						Button1.Visible = false;
					}
					catch
					{
						Label2.Text = "登録エラー。作者にお問い合わせください。";
					}

				}
				else
					Label2.Text = "メールアドレスまたは、ライセンスキーがちがい、登録できません。";

			}
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
           // Returns to the wfsmainte2.aspx page.
           Server.Transfer("./wfsmainte2.aspx");

		}
	}
}
