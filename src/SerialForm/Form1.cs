/*
 * Shows a fixed-size dialog that asks for a serial number. InstallFlag is set to 1 only by the OK
 * button, so a caller can tell OK apart from Cancel, Escape or the close box after the form has
 * closed.
 */
namespace SerialForm
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// インストール時のシリアル番号入力ダイアログです。
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Protected, so Form2 can reuse the label and text box with its own wording.
		/// </summary>
		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.ComponentModel.Container components = null;

		//OKボタンがクリックされた時だけ1
		public int InstallFlag = 0;

		public Form1()
		{
			// Windows フォーム デザイナ サポートに必要です。
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ){
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(320, 16);
			this.label1.Text = "シリアル番号を入力してください。";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(16, 40);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(320, 19);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(176, 72);
			this.button1.Name = "button1";
			this.button1.Text = "OK";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.Location = new System.Drawing.Point(260, 72);
			this.button2.Name = "button2";
			this.button2.Text = "Cancel";
			// 
			// Form1
			// 
			this.AcceptButton = this.button1;
			this.CancelButton = this.button2;
			this.ClientSize = new System.Drawing.Size(352, 108);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.button2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "Form1";
			this.Text = "WFS Setup - Serial Number";
			this.ResumeLayout(false);
		}
		#endregion

		//OKボタン
		private void button1_Click(object sender, System.EventArgs e)
		{
			// Set before Close, so a caller that reads InstallFlag after the dialog returns sees
			// the OK.
			InstallFlag = 1;
			this.Close();
		}
	}
}
