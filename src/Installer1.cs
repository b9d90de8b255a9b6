namespace WFS
{
	using System.ComponentModel;
	using System.Collections;
	using System.Configuration.Install;
	using System.Windows.Forms;
	using SerialForm;

	/// <summary>
	/// Summary description for Installer1.
	/// </summary>
	[RunInstaller(true)]
	public class Installer1 : System.Configuration.Install.Installer
	{
		private System.ComponentModel.Container components = null;

		public Installer1()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ){
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Both dialogs must return a non-zero InstallFlag before base.Install runs. A zero from
		/// either throws InstallException, which stops the install.
		/// </summary>
		public override void Install(IDictionary stateSaver)
		{
			//Custom InstallUIを使うとこのメソッドは呼ばれない
			//シリアル入力ダイアログ表示
			SerialForm.Form1 f = new SerialForm.Form1();
			f.ShowDialog();

			//ユーザーがOKボタンをクリックしてるか調べる
			if(f.InstallFlag==0)
				throw new System.Configuration.Install.InstallException("インストールを中断します。");

			//フォルダ選択ダイアログ(自作)を表示
			string path = this.Context.Parameters["path"];
			// The "path" parameter from the install context seeds the folder dialog.
			Form2 f2 = new Form2(path);
			f2.ShowDialog();

			//ユーザーがOKボタンをクリックしてるか調べる
			if(f2.InstallFlag==0)
				throw new System.Configuration.Install.InstallException("インストールを中断します。");


				// 親クラスのInstallメソッドを実行
			base.Install(stateSaver);
		}


		public override void Commit(System.Collections.IDictionary savedState) {
			base.Commit (savedState);
			// Each message box is shown only after the base step has finished.
			MessageBox.Show("Commit");
		}


		public override void Rollback(System.Collections.IDictionary savedState) {
			base.Rollback (savedState);
			MessageBox.Show("Rollback");
		}


		public override void Uninstall(System.Collections.IDictionary savedState) {
			base.Uninstall (savedState);
			MessageBox.Show("Uninstall");
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
